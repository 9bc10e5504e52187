using System;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// Host-side folder request that tracks whether any part is requested and clones itself with
    /// the same declaration.
    /// </summary>
    [Serializable]
    public class HostFolderDataRequest : FolderDataRequest
    {
        /// <summary>
        /// This sets the copy behaviour of request options to a new constructed HostFolderDataRequest.
        /// </summary>
        public enum ObjectDataRequestCopyBehaviour
        {
            /// <summary>
            /// Copy should perform an "empty" copy, so that the ObjectDataRequest has been copied in the manner that all the options are in their default settings.
            /// </summary>
            CopyAsEmpty = 0,

            /// <summary>
            /// Do not copy the request options.
            /// </summary>
            DoNotCopy = 1
        }

        /// <summary>
        /// This sets if the request contains requests for folder or object data that is meant for the external repository to retrieve.
        /// </summary>
        public bool HasRequestedData { get; private set; }

        /// <summary>
        /// The repository connector declaration of this connector.
        /// </summary>
        private RepositoryConnectorDeclaration Declaration { get; }

        /// <summary>
        /// This is the host request for the ObjectData part of the Request. This way we can easier retrieve the host request data.
        /// </summary>
        public HostObjectVersionDataRequest HostObjectDataRequest => ObjectData.Request as HostObjectVersionDataRequest;

        /// <summary>
        /// Flag that indicates whether this request contains a request for permissions data. True if request contains a request for either FolderInfo.Permissions or ObjectData.Request.Permissions.
        /// </summary>
        public bool PermissionsRequired
        {
            get
            {
                var hasRequestForFolderPermission = Permissions.Usage == RequestPartUsage.Requested;
                // ObjectData.Request is only read when ObjectData is Requested; when set through
                // SetObjectDataRequest, a non-NotPresent usage always has a non-null request.
                var hasRequestForObjectPermission = ObjectData.Usage == RequestPartUsage.Requested && ObjectData.Request.Permissions.Usage == RequestPartUsage.Requested;

                return hasRequestForFolderPermission || hasRequestForObjectPermission;
            }
        }

        /// <summary>
        /// Creates an empty copy of the given HostFolderDataRequest.
        /// </summary>
        /// <param name="source">Source where the empty copy is created of.</param>
        /// <param name="copyInstructions">The copy behaviour of the request's contents.</param>
        /// <returns>An empty copy. Null, if the given source request is null.</returns>
        public static HostFolderDataRequest CreateEmpty(HostFolderDataRequest source, ObjectDataRequestCopyBehaviour copyInstructions)
        {
            if (source == null)
                return null;

            // The new instance keeps the source's declaration, so the NamedAcl rule on permissions
            // still applies to it.
            var newInstance = new HostFolderDataRequest(source.Declaration);

            switch (copyInstructions)
            {
                case ObjectDataRequestCopyBehaviour.CopyAsEmpty:
                    // Only the object data part is carried over, with its usage kept and its
                    // request emptied; folder info and permissions stay at their defaults.
                    newInstance.SetObjectDataRequest(source.ObjectData.Usage, HostObjectVersionDataRequest.CreateEmpty(source.HostObjectDataRequest));
                    break;
                case ObjectDataRequestCopyBehaviour.DoNotCopy:
                    break;
                default:
                    // Guards against enum values cast from integers that are neither CopyAsEmpty
                    // nor DoNotCopy.
                    throw new ArgumentException(copyInstructions.ToString());
            }

            return newInstance;
        }

        /// <summary>
        /// Creates the clone.
        /// </summary>
        /// <param name="source">HostFolderDataRequest object to clone</param>
        /// <returns>A cloned HostFolderDataRequest object.</returns>
        public static HostFolderDataRequest CreateClone(HostFolderDataRequest source)
        {
            if (source == null)
                return null;

            var newInstance = new HostFolderDataRequest(source.Declaration);
            // Each part goes through its setter so HasRequestedData is rebuilt rather than copied.
            newInstance.SetFolderInfoRequest(source.FolderInfo.Usage);
            // If the source's object data usage is not NotPresent but its request is missing or
            // not a host request, the clone gets null and SetObjectDataRequest throws.
            newInstance.SetObjectDataRequest(source.ObjectData.Usage, HostObjectVersionDataRequest.CreateClone(source.HostObjectDataRequest));
            // Permissions are copied last and pass through the NamedAcl check again, so a Possible
            // declaration turns them into NotPresent.
            newInstance.SetPermissionsRequest(source.Permissions.Usage);

            return newInstance;
        }

        /// <summary>
        /// This constructor will construct an empty HostFolderDataRequest.
        /// By default the HasRequestedData value is "false".
        /// </summary>
        /// <param name="declaration">Repository connector declaration of the repository connector that constructs this request.</param>
        public HostFolderDataRequest(RepositoryConnectorDeclaration declaration)
        {
            Declaration = declaration;
            HasRequestedData = false;
        }

        /// <summary>
        /// This will set the folder info request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostFolderDataRequest"/></returns>
        public HostFolderDataRequest SetFolderInfoRequest(RequestPartUsage usage)
        {
            FolderInfo.Usage = usage;
            UpdateHasRequestedData(usage);
            return this;
        }
        /// <summary>
        /// This will set the folder permissions request and specify its usage.
        /// If the NamedAclUsage is Possible, then the usage will be set to <see cref="RequestPartUsage.NotPresent"/>
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostFolderDataRequest"/></returns>
        public HostFolderDataRequest SetPermissionsRequest(RequestPartUsage usage)
        {
            // When named ACLs are Possible, permissions are never requested here, whatever usage
            // the caller asks for.
            if (Declaration.AclOptions.NamedAclUsage == NamedAclUsage.Possible)
                Permissions.Usage = RequestPartUsage.NotPresent;
            else
            {
                Permissions.Usage = usage;
            }

            // Uses the stored usage, not the argument, so a forced NotPresent doesn't mark data as
            // requested.
            UpdateHasRequestedData(Permissions.Usage);
            return this;
        }

        /// <summary>
        /// This will set the object data request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <param name="request">The <see cref="HostObjectVersionDataRequest"/></param>
        /// <returns>Expanded <see cref="HostFolderDataRequest"/></returns>
        public HostFolderDataRequest SetObjectDataRequest(RequestPartUsage usage, HostObjectVersionDataRequest request)
        {
            // A request object is required for any usage other than NotPresent; null is allowed
            // only with NotPresent.
            if (usage != RequestPartUsage.NotPresent && request == null)
                throw new ArgumentNullException(nameof(request));
            ObjectData.Usage = usage;
            ObjectData.Request = request;
            UpdateHasRequestedData(usage);
            return this;
        }


        /// <summary>
        /// Update the HasRequestedData boolean.
        /// </summary>
        /// <param name="usage"> Usage of data . If true, there is some data requested and exists in the request.</param>
        private void UpdateHasRequestedData(RequestPartUsage usage)
        {
            // Any non-NotPresent usage sets the flag at once without looking at the other parts.
            if (usage != RequestPartUsage.NotPresent)
            {
                HasRequestedData = true;
            }
            else
            {
                // On NotPresent the flag is rebuilt from all three parts, because clearing one
                // part mustn't clear the flag while another is still requested.
                var requested = false;
                if (FolderInfo.Usage != RequestPartUsage.NotPresent)
                    requested = true;
                if (ObjectData.Usage != RequestPartUsage.NotPresent)
                    requested = true;
                if (Permissions.Usage != RequestPartUsage.NotPresent)
                    requested = true;
                // Set the value and return
                HasRequestedData = requested;
            }
        }
    }
}
