/*
 * Unit tests of the host-side request builders, the exception helpers and simple wrapper types.
 * The request tests chain setters that change a request in place, then check the derived flags
 * HasRequestedData and PermissionsRequired, how named ACLs being possible affects permissions, and
 * how clone and empty copies carry usages. The exception tests check that conversion to an
 * app-domain-safe form keeps type names, that converting twice returns the same instance, and that
 * one non-serializable inner exception marks a whole chain. The remaining tests round-trip a
 * serializable stack trace through BinaryFormatter and check that wrapper constructors keep their
 * arguments.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CyviRel.Extensibility.Common.Exceptions;
using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.Hosting.Common;
using CyviRel.Extensibility.Hosting.Common.Exceptions;
using CyviRel.Extensibility.Hosting.ExternalRepositories;
using Xunit;

namespace Tests
{
    public class HostingTests
    {
        /// <summary>
        /// The two declarations differ only in named ACL usage; the Possible one is used to show
        /// permissions being forced off.
        /// </summary>
        private static readonly RepositoryConnectorDeclaration NoNamedAcls = new RepositoryConnectorDeclaration("Test", new AclOptions(NamedAclUsage.NotUsed));
        private static readonly RepositoryConnectorDeclaration NamedAcls = new RepositoryConnectorDeclaration("Test", new AclOptions(NamedAclUsage.Possible));

        /// <summary>
        /// The object request's mapped properties are "title" and "city"; later tests expect them
        /// back as the defaults and in empty copies.
        /// </summary>
        private static HostObjectVersionDataRequest ObjectRequest(RepositoryConnectorDeclaration declaration) =>
            new HostObjectVersionDataRequest(declaration, new ReadOnlyCollection<string>(new[] { "doc" }), new ReadOnlyCollection<string>(new[] { "title", "city" }));

        [Fact]
        public void FolderDataRequestTracksRequestedDataAndPermissions()
        {
            var request = new HostFolderDataRequest(NoNamedAcls)
                .SetFolderInfoRequest(RequestPartUsage.Requested)
                .SetObjectDataRequest(RequestPartUsage.Requested, ObjectRequest(NoNamedAcls).SetPermissionsRequest(RequestPartUsage.Requested));

            // HasRequestedData is true because folder info is requested. PermissionsRequired is
            // true because the nested object request asks for permissions, even though the folder
            // itself does not.
            Assert.True(request.HasRequestedData);
            Assert.True(request.PermissionsRequired);
            Assert.Same(request.ObjectData.Request, request.HostObjectDataRequest);
        }

        [Fact]
        public void ClearingOnePartKeepsHasRequestedDataWhileAnotherIsRequested()
        {
            // Permissions are requested and then cleared. Folder info is still requested, so
            // HasRequestedData stays true; the flag is recomputed from all parts rather than set
            // by the last setter call.
            var request = new HostFolderDataRequest(NoNamedAcls)
                .SetFolderInfoRequest(RequestPartUsage.Requested)
                .SetPermissionsRequest(RequestPartUsage.Requested)
                .SetPermissionsRequest(RequestPartUsage.NotPresent);
            Assert.True(request.HasRequestedData);
            Assert.False(request.PermissionsRequired);

            request.SetFolderInfoRequest(RequestPartUsage.NotPresent);
            Assert.False(request.HasRequestedData);

            // The same rule holds for object requests: clearing location leaves indexing info
            // requested, and only clearing both makes HasRequestedData false.
            var objectRequest = ObjectRequest(NoNamedAcls).SetLocationRequest(RequestPartUsage.Requested).SetIndexingInfoRequest(RequestPartUsage.Requested);
            objectRequest.SetLocationRequest(RequestPartUsage.NotPresent);
            Assert.True(objectRequest.HasRequestedData);
            objectRequest.SetIndexingInfoRequest(RequestPartUsage.NotPresent);
            Assert.False(objectRequest.HasRequestedData);
        }

        [Fact]
        public void NamedAclsPossibleForcesPermissionsOff()
        {
            // With named ACLs possible, a permissions request is stored as NotPresent, so neither
            // request has anything requested and PermissionsRequired is false.
            var folder = new HostFolderDataRequest(NamedAcls).SetPermissionsRequest(RequestPartUsage.Requested);
            var objectRequest = ObjectRequest(NamedAcls).SetPermissionsRequest(RequestPartUsage.Requested);

            Assert.Equal(RequestPartUsage.NotPresent, folder.Permissions.Usage);
            Assert.False(folder.HasRequestedData);
            Assert.False(objectRequest.PermissionsRequired);
            Assert.False(objectRequest.HasRequestedData);
        }

        [Fact]
        public void CloneKeepsUsagesWhileEmptyCopyKeepsOnlyTheObjectDataUsage()
        {
            var source = new HostFolderDataRequest(NoNamedAcls)
                .SetFolderInfoRequest(RequestPartUsage.Requested)
                .SetPermissionsRequest(RequestPartUsage.Optional)
                .SetObjectDataRequest(RequestPartUsage.Requested, ObjectRequest(NoNamedAcls)
                    .SetPropertiesRequest(RequestPartUsage.Requested, new[] { "title" })
                    .SetLocationRequest(RequestPartUsage.Optional)
                    .SetIndexingInfoRequest(RequestPartUsage.Requested));

            // The clone copies every usage and gives the nested object request a new instance,
            // with its property list and its usages kept.
            var clone = HostFolderDataRequest.CreateClone(source);
            Assert.Equal(RequestPartUsage.Requested, clone.FolderInfo.Usage);
            Assert.Equal(RequestPartUsage.Optional, clone.Permissions.Usage);
            Assert.NotSame(source.HostObjectDataRequest, clone.HostObjectDataRequest);
            Assert.Equal(new[] { "title" }, clone.HostObjectDataRequest.Properties.RequestedProperties);
            Assert.Equal(RequestPartUsage.Optional, clone.HostObjectDataRequest.Location.Usage);
            Assert.Equal(RequestPartUsage.Requested, clone.HostObjectDataRequest.IndexingInfo.Usage);

            // CopyAsEmpty resets the folder's own parts to NotPresent but keeps the object-data
            // usage. Its nested request has nothing requested yet keeps the mapped properties. A
            // null source gives null.
            var empty = HostFolderDataRequest.CreateEmpty(source, HostFolderDataRequest.ObjectDataRequestCopyBehaviour.CopyAsEmpty);
            Assert.Equal(RequestPartUsage.NotPresent, empty.FolderInfo.Usage);
            Assert.Equal(RequestPartUsage.Requested, empty.ObjectData.Usage);
            Assert.False(empty.HostObjectDataRequest.HasRequestedData);
            Assert.Equal(new[] { "title", "city" }, empty.HostObjectDataRequest.Properties.MappedProperties);
            Assert.Null(HostFolderDataRequest.CreateEmpty(null, HostFolderDataRequest.ObjectDataRequestCopyBehaviour.DoNotCopy));
        }

        [Fact]
        public void ObjectDataWithoutARequestIsRefusedUnlessNotPresent()
        {
            var request = new HostFolderDataRequest(NoNamedAcls);
            // A null object request is refused when data is requested, but accepted together with
            // NotPresent.
            Assert.Throws<ArgumentNullException>(() => request.SetObjectDataRequest(RequestPartUsage.Requested, null));
            request.SetObjectDataRequest(RequestPartUsage.NotPresent, null);
            Assert.False(request.HasRequestedData);
        }

        [Fact]
        public void PropertiesRequestWithoutNamesRequestsEveryMappedProperty()
        {
            // Requesting properties without names makes every mapped property requested, here
            // "title" and "city".
            var request = ObjectRequest(NoNamedAcls).SetPropertiesRequest(RequestPartUsage.Requested);
            Assert.Equal(new[] { "title", "city" }, request.Properties.RequestedProperties);
        }

        [Fact]
        public void OtherRequestsStoreTheirUsagesAndLimit()
        {
            // One result limit sets both the folder and the object maximum.
            var contents = new HostFolderContentsRequest(NoNamedAcls).SetResultLimit(25);
            var user = new HostUserDataRequest().SetUserInfo(RequestPartUsage.Requested).SetGroupMemberships(RequestPartUsage.Optional);
            var group = new HostUserGroupDataRequest(NoNamedAcls).SetUserGroupMembersRequest(RequestPartUsage.Requested).SetAssociationProperties(RequestPartUsage.Optional);

            Assert.Equal(25, contents.MaxFolderResultsCount);
            Assert.Equal(25, contents.MaxObjectResultsCount);
            Assert.Equal(RequestPartUsage.Optional, user.Memberships.Usage);
            // Parts that are never set stay NotPresent.
            Assert.Equal(RequestPartUsage.NotPresent, user.AssociationProperties.Usage);
            Assert.Equal(RequestPartUsage.Requested, group.Members.Usage);
            Assert.Equal(RequestPartUsage.NotPresent, group.UserGroupInfo.Usage);
        }

        /// <summary>
        /// Marked serializable, unlike PlainFault below, so the chains can mix the two and test
        /// HasNonSerializableException.
        /// </summary>
        [Serializable]
        private class SerializableFault : Exception
        {
            public SerializableFault(string message, Exception inner) : base(message, inner) { }
        }

        private class PlainFault : Exception
        {
            public PlainFault(string message) : base(message) { }
        }

        /// <summary>
        /// Throwing and catching gives the exception a stack trace that contains this method, which
        /// the ToString check relies on.
        /// </summary>
        private static Exception Thrown(Func<Exception> create)
        {
            try { throw create(); }
            catch (Exception ex) { return ex; }
        }

        [Fact]
        public void ConvertedExceptionChainKeepsOriginalTypeNames()
        {
            var original = Thrown(() => new InvalidOperationException("outer", new PlainFault("inner")));

            // Converting an already converted exception returns it unchanged. A converted
            // exception reports its original type name without calling the callback, while an
            // unconverted one takes its name from the callback. After conversion the chain counts
            // as serializable, even though it held a PlainFault.
            var converted = HostExceptionHelper.ConvertToAppDomainSafeException(original);
            Assert.Same(converted, HostExceptionHelper.ConvertToAppDomainSafeException(converted));
            Assert.Equal(typeof(InvalidOperationException).FullName, HostExceptionHelper.GetExceptionTypeName(converted, e => "callback"));
            Assert.Equal("callback", HostExceptionHelper.GetExceptionTypeName(original, e => "callback"));
            Assert.False(HostExceptionHelper.HasNonSerializableException(converted));

            var text = HostExceptionHelper.ToString(converted, e => e.GetType().Name);
            // The text follows the usual exception layout, with "--->" before the inner exception.
            // The inner part shows PlainFault's full name although the callback returns short
            // names, so a converted chain uses its stored names.
            Assert.StartsWith("System.InvalidOperationException: outer ---> " + typeof(PlainFault).FullName + ": inner", text);
            Assert.Contains(nameof(Thrown), text);
        }

        [Fact]
        public void OneNonSerializableInnerExceptionMakesTheChainNonSerializable()
        {
            // One PlainFault two levels deep is enough to return true; a fully serializable chain
            // and null both return false.
            Assert.True(HostExceptionHelper.HasNonSerializableException(new SerializableFault("a", new SerializableFault("b", new PlainFault("c")))));
            Assert.False(HostExceptionHelper.HasNonSerializableException(new SerializableFault("a", new InvalidOperationException("b"))));
            Assert.False(HostExceptionHelper.HasNonSerializableException(null));
        }

        [Fact]
        public void StackTraceWithAppendedFramesSurvivesBinarySerialization()
        {
            // Skipping 0 frames still puts the test method at frame 0, so the constructor's own
            // frames are never counted.
            var trace = new HostSerializableStackTrace(0, true);
            Assert.Equal(nameof(StackTraceWithAppendedFramesSurvivesBinarySerialization), trace.GetStackTrace().GetFrame(0).GetMethod().Name);

            // An exception that was never thrown has no frames, so the first append adds none;
            // GetFrames may give null, hence the empty array. Only the second append adds a frame,
            // which makes the count one more.
            var appended = trace.AppendFrames(new StackTrace(new InvalidOperationException(), false).GetFrames() ?? new StackFrame[0])
                .AppendFrames(new[] { new StackFrame(0, false) });
            Assert.Equal(trace.GetStackTrace().FrameCount + 1, appended.GetStackTrace().FrameCount);

            var stream = new MemoryStream();
            // The round trip checks that the appended frames are kept when serialized and come
            // back with the same count and text.
            new BinaryFormatter().Serialize(stream, appended);
            stream.Position = 0;
            var copy = (HostSerializableStackTrace)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(appended.GetStackTrace().FrameCount, copy.GetStackTrace().FrameCount);
            Assert.Equal(appended.ToString(), copy.ToString());
            Assert.Contains(nameof(StackTraceWithAppendedFramesSurvivesBinarySerialization), copy.ToString());
        }

        [Fact]
        public void SkipFramesMaxValueIsRefused()
        {
            // A skip count of int.MaxValue is refused with an ArgumentException.
            Assert.Throws<ArgumentException>(() => new HostSerializableStackTrace(int.MaxValue, false));
        }

        [Fact]
        public void WrappersCarryWhatTheyAreGiven()
        {
            var user = new HostCyviRelUserInfo(CyviRelUserType.External, 42);
            var auth = new CyviRel.Extensibility.Authentication.AuthenticationData();
            auth.Data["username"] = "ann";
            var session = new HostRepositorySessionInformation(auth, CyviRel.Extensibility.Authentication.AuthenticationReason.UserLogin, null, user);
#pragma warning disable CS0618
            var display = new HostCrawlerInstanceDisplayData(null, CrawlingAlgorithm.Delta, null, new DateTime(2026, 1, 2), null, null, CrawlerInstanceDisplayDataCalculationStatus.Calculated, null, null, "idle");
#pragma warning restore CS0618
            var objVer = new CyviRelAPI.ObjVer(0, 12, 3);
            var metadata = new CyviRel.ExternalConnectorHost.IntelligenceServiceHosting.HostMetadataRequest(new CyviRelAPI.PropertyValues(), null, 0, objVer, "x");

            Assert.Equal(42, session.CyviRelUser.UserId);
            Assert.Equal("ann", session.AuthenticationData.Data["username"]);
            Assert.Equal(CrawlingAlgorithm.Delta, display.CurrentCrawlingAlgorithm);
            Assert.Equal("idle", display.StatusLine);
            Assert.Same(objVer, metadata.TargetObject);
            // The Latest helpers build identities whose Id is the id they are given.
            Assert.Equal("7", Latest.ObjectVersionIdentity("doc", "7").Id);
            Assert.Equal("f", Latest.FileVersionIdentity("f").Id);
        }
    }
}
