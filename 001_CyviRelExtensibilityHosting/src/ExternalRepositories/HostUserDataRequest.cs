using System;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// This is the host class for <see cref="UserDataRequest"/>.
    /// </summary>
    [Serializable]
    public class HostUserDataRequest : UserDataRequest
    {
        /// <summary>
        /// The user request keeps no declaration, and its setters only store the usage.
        /// </summary>
        public HostUserDataRequest()
        {
        }

        /// <summary>
        /// This will set the user info request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostUserDataRequest"/></returns>
        public HostUserDataRequest SetUserInfo(RequestPartUsage usage)
        {
            // Only the usage is stored; no requested-data flag is tracked in this class.
            UserInfo.Usage = usage;
            return this;
        }

        /// <summary>
        /// This will set the membership request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostUserDataRequest"/></returns>
        public HostUserDataRequest SetGroupMemberships(RequestPartUsage usage)
        {
            // Like SetUserInfo, this stores the value with no validation or side effects, so calls
            // can be chained in any order.
            Memberships.Usage = usage;
            return this;
        }

        /// <summary>
        /// This will set the parameter request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostUserDataRequest"/></returns>
        public HostUserDataRequest SetAssociationProperties(RequestPartUsage usage)
        {
            // Only the usage is stored, so repeated calls simply overwrite the earlier value.
            AssociationProperties.Usage = usage;
            return this;
        }
    }
}
