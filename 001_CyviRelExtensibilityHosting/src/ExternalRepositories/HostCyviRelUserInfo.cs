using System;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// Contains information about CyviRel user in context of a <see cref="IRepositoryConnectorEntryPoint"/> API.
    /// </summary>
    [Serializable]
    public class HostCyviRelUserInfo : CyviRelUserInfo
    {
        /// <summary>
        /// Passes the user type and id to the base class unchanged.
        /// </summary>
        public HostCyviRelUserInfo(CyviRelUserType userType, int userId) : base(userType, userId)
        { }
    }
}
