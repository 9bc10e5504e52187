// Stand-in for the platform's external-repository framework: sessions, users and authentication.
using System;
using System.Collections.Generic;
using CyviRel.Extensibility.Authentication;

namespace CyviRel.Extensibility.Authentication
{
    /// <summary>Login data; basic login puts "username" and "password" in it.</summary>
    [Serializable]
    public class AuthenticationData
    {
        public Dictionary<string, string> Data { get; } = new Dictionary<string, string>();
    }

    public enum AuthenticationReason
    {
        UserLogin,
        Indexing
    }

    /// <summary>Where a host keeps authentication data between sessions.</summary>
    public interface IAuthenticationDataStore
    {
    }

    /// <summary>One way to log in.</summary>
    public class AuthenticationInfo
    {
        public AuthenticationInfo(string providerId, string id)
        {
            ProviderId = providerId;
            Id = id;
        }

        public string ProviderId { get; }

        public string Id { get; }
    }

    public class AuthenticationInfoCollection : List<AuthenticationInfo>
    {
    }
}

namespace CyviRel.Extensibility.ExternalRepositories
{
    public enum CyviRelUserType
    {
        Internal,
        External
    }

    [Serializable]
    public class CyviRelUserInfo
    {
        protected CyviRelUserInfo(CyviRelUserType userType, int userId)
        {
            UserType = userType;
            UserId = userId;
        }

        public CyviRelUserType UserType { get; }

        public int UserId { get; }
    }

    /// <summary>Who opens a session, how, and why.</summary>
    [Serializable]
    public class RepositorySessionInformation
    {
        protected RepositorySessionInformation(AuthenticationData authData, AuthenticationReason reason, IAuthenticationDataStore authDataStore, CyviRelUserInfo cyvirelUser)
        {
            AuthenticationData = authData;
            AuthenticationReason = reason;
            AuthenticationDataStore = authDataStore;
            CyviRelUser = cyvirelUser;
        }

        public AuthenticationData AuthenticationData { get; }

        public AuthenticationReason AuthenticationReason { get; }

        public IAuthenticationDataStore AuthenticationDataStore { get; }

        public CyviRelUserInfo CyviRelUser { get; }
    }

    public class UserIdentity
    {
        public UserIdentity(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    public class UserInfo
    {
        public UserInfo(UserIdentity identity, string displayName)
        {
            Identity = identity;
            DisplayName = displayName;
        }

        public UserIdentity Identity { get; }

        public string DisplayName { get; }
    }

    public class UserData
    {
        public UserData(UserIdentity identity)
        {
            Identity = identity;
        }

        public UserIdentity Identity { get; }

        public UserInfo UserInfo { get; set; }
    }

    public enum CrawlingAlgorithm
    {
        Full,
        Delta
    }

    public enum CrawlerInstanceDisplayDataCalculationStatus
    {
        NotCalculated,
        Calculating,
        Calculated
    }

    [Serializable]
    public class CrawlerInstanceId
    {
    }

    [Serializable]
    public class FullCrawlerDisplayData
    {
    }

    [Serializable]
    public class DeltaCrawlerDisplayData
    {
    }

    /// <summary>What the host shows about one crawler instance.</summary>
    [Serializable]
    public class CrawlerInstanceDisplayData
    {
        public CrawlerInstanceId CrawlerInstanceId { get; protected set; }
        public CrawlingAlgorithm CurrentCrawlingAlgorithm { get; protected set; }
        public DateTime? CrawlingStartedUtc { get; protected set; }
        public DateTime? CrawlingCompletedUtc { get; protected set; }
        public FullCrawlerDisplayData FullCrawlerDisplayData { get; protected set; }
        public DeltaCrawlerDisplayData DeltaCrawlerDisplayData { get; protected set; }
        public CrawlerInstanceDisplayDataCalculationStatus CalculationStatus { get; protected set; }
        public DateTime? LastCalculatedUtc { get; protected set; }
        public DateTime? LastUpdatedUtc { get; protected set; }
        public string StatusLine { get; protected set; }
    }
}
