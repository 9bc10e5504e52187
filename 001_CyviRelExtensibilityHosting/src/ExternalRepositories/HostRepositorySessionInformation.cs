using System;
using CyviRel.Extensibility.Authentication;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// This contains information about the session, as well as what user it belongs to and the reason for authentication.
    /// </summary>
    [Serializable]

    public class HostRepositorySessionInformation : RepositorySessionInformation
    {
        /// <summary>
        /// Passes the authentication data, reason, data store and user straight to the base class.
        /// </summary>
        public HostRepositorySessionInformation(AuthenticationData authData, AuthenticationReason reason, IAuthenticationDataStore authDataStore, CyviRelUserInfo cyvirelUser) : base(authData, reason, authDataStore, cyvirelUser)
        {
        }
    }
}
