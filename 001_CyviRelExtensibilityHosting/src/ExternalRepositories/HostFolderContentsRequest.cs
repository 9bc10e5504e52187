using System;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// This is the host class for <see cref="FolderContentsRequest"/>.
    /// </summary>
    [Serializable]
    public class HostFolderContentsRequest : FolderContentsRequest
    {
        /// <summary>
        /// The repository connector declaration of this connector.
        /// </summary>
        private RepositoryConnectorDeclaration Declaration { get; }

        /// <summary>
        /// The declaration is stored only; nothing in this class reads it.
        /// </summary>
        public HostFolderContentsRequest(RepositoryConnectorDeclaration declaration)
        {
            Declaration = declaration;
        }

        /// <summary>
        /// Sets the request limit. Same for both files and folders.
        /// </summary>
        /// <param name="limit">The limit. Use 0 or negative value for no limit.</param>
        /// <returns>expanded <see cref="HostFolderContentsRequest"/>.</returns>
        public HostFolderContentsRequest SetResultLimit(int limit)
        {
            // One value is written to both limits, so folders and objects can't be capped
            // separately through this method.
            MaxFolderResultsCount = limit;
            MaxObjectResultsCount = limit;
            return this;
        }
    }
}
