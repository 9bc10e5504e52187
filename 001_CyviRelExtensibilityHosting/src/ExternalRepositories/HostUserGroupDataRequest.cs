using System;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// This is the host class for <see cref="UserGroupDataRequest"/>.
    /// </summary>
    [Serializable]
    public class HostUserGroupDataRequest : UserGroupDataRequest
    {
        /// <summary>
        /// The repository connector declaration of this connector.
        /// </summary>
        private RepositoryConnectorDeclaration Declaration { get; }

        /// <summary>
        /// The declaration is stored, but none of the setters below read it.
        /// </summary>
        public HostUserGroupDataRequest(RepositoryConnectorDeclaration declaration)
        {
            Declaration = declaration;
        }

        /// <summary>
        /// This will set the user group info request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostUserGroupDataRequest"/></returns>
        public HostUserGroupDataRequest SetUserGroupInfoRequest(RequestPartUsage usage)
        {
            // Only the usage is stored; there is no NamedAcl rule or requested-data flag in this
            // class.
            UserGroupInfo.Usage = usage;
            return this;
        }

        /// <summary>
        /// This will set the user group members request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostUserGroupDataRequest"/></returns>
        public HostUserGroupDataRequest SetUserGroupMembersRequest(RequestPartUsage usage)
        {
            // Sets only the members part, leaving the group info and association properties usages
            // unchanged.
            Members.Usage = usage;
            return this;
        }

        /// <summary>
        /// This will set the parameter request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostUserGroupDataRequest"/></returns>
        public HostUserGroupDataRequest SetAssociationProperties(RequestPartUsage usage)
        {
            // Returns the same instance so the setters can be chained.
            AssociationProperties.Usage = usage;
            return this;
        }
    }
}
