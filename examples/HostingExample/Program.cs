/*
 * Exercises the host library's request, exception and stack-trace helpers from the command line
 * and prints what they compute. The arguments choose the ACL usage and the usages of folder info
 * and permissions. A folder data request is built with an object data request inside it, then
 * printed with its empty copy and its clone. Next, an exception chain carrying the given message
 * is converted and printed, and a serializable stack trace goes through a binary round trip.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.Hosting.Common;
using CyviRel.Extensibility.Hosting.Common.Exceptions;
using CyviRel.Extensibility.Hosting.ExternalRepositories;

namespace HostingExample
{
    /// <summary>
    /// The host side of part 001: builds requests, converts an exception chain and round-trips a
    /// stack trace, printing what the library computes.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exit code 2 for wrong usage, 0 otherwise; the usage text lists every
            // RequestPartUsage name the parsing below accepts.
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: HostingExample <possible|notused> <folder-info usage> <permissions usage> <exception message>");
                Console.Error.WriteLine("       usages: " + string.Join(", ", Enum.GetNames(typeof(RequestPartUsage))));
                return 2;
            }

            // Any first argument other than possible gives NotUsed.
            var declaration = new RepositoryConnectorDeclaration("Example",
                new AclOptions(args[0] == "possible" ? NamedAclUsage.Possible : NamedAclUsage.NotUsed));
            // Parsing ignores case; a name that isn't a RequestPartUsage throws ArgumentException,
            // which is not caught.
            var folderInfoUsage = (RequestPartUsage)Enum.Parse(typeof(RequestPartUsage), args[1], true);
            var permissionsUsage = (RequestPartUsage)Enum.Parse(typeof(RequestPartUsage), args[2], true);

            // The object request and the folder request get the same permissions usage, so the
            // printed lines show it together with the chosen folder-info usage.
            var objectRequest = new HostObjectVersionDataRequest(declaration,
                    new ReadOnlyCollection<string>(new[] { "document" }),
                    new ReadOnlyCollection<string>(new[] { "title", "city" }))
                .SetObjectInfoRequest(RequestPartUsage.Requested)
                .SetPermissionsRequest(permissionsUsage);
            var request = new HostFolderDataRequest(declaration)
                .SetFolderInfoRequest(folderInfoUsage)
                .SetPermissionsRequest(permissionsUsage)
                .SetObjectDataRequest(RequestPartUsage.Requested, objectRequest);

            Print("request", request);
            // Printed next to the original so the usages kept by the empty copy and by the clone
            // can be compared field by field.
            Print("empty copy", HostFolderDataRequest.CreateEmpty(request, HostFolderDataRequest.ObjectDataRequestCopyBehaviour.CopyAsEmpty));
            Print("clone", HostFolderDataRequest.CreateClone(request));

            Exception original;
            try
            {
                // The inner exception carries the given message and is wrapped in an outer one, so
                // the conversion works on a chain of two.
                try { throw new FileNotFoundException(args[3]); }
                catch (Exception inner) { throw new InvalidOperationException("outer operation failed", inner); }
            }
            catch (Exception ex) { original = ex; }
            var converted = HostExceptionHelper.ConvertToAppDomainSafeException(original);
            Console.WriteLine($"converted type: {converted.GetType().Name}, reported as {HostExceptionHelper.GetExceptionTypeName(converted, e => e.GetType().FullName)}");
            Console.WriteLine("exception text:");
            Console.WriteLine(HostExceptionHelper.ToString(converted, e => e.GetType().FullName));

            // The trace holds one frame, that of Main, with file information where symbols allow.
            var trace = new HostSerializableStackTrace(0, true).AppendFrames(new[] { new StackFrame(0, true) });
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, trace);
            // The position must go back to 0, or deserializing would start at the end of the
            // written data.
            stream.Position = 0;
            var copy = (HostSerializableStackTrace)new BinaryFormatter().Deserialize(stream);
            Console.WriteLine($"stack trace after a round trip of {stream.Length} bytes, {copy.GetStackTrace().FrameCount} frames:");
            Console.WriteLine(copy);
            return 0;
        }

        private static void Print(string label, HostFolderDataRequest request)
        {
            // The null-conditional leaves the last value empty when a request has no object data
            // request.
            Console.WriteLine($"{label}: HasRequestedData={request.HasRequestedData} PermissionsRequired={request.PermissionsRequired} " +
                              $"FolderInfo={request.FolderInfo.Usage} Permissions={request.Permissions.Usage} ObjectData={request.ObjectData.Usage} " +
                              $"object request HasRequestedData={request.HostObjectDataRequest?.HasRequestedData}");
        }
    }
}
