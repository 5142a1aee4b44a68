// Stand-in for PlayFab's client request and result models, with the fields the game reads and sets.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission
    {
        Private,
        Public
    }

    /// <summary>
    /// This has only CustomId and CreateAccount. PlayFab's request also carries fields such as
    /// TitleId and InfoRequestParameters.
    /// </summary>
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    /// <summary>
    /// This has only PlayFabId. PlayFab's result also holds SessionTicket and NewlyCreated.
    /// </summary>
    public class LoginResult
    {
        public string PlayFabId;
    }

    public class PlayerProfileViewConstraints
    {
        public bool ShowDisplayName;
        public bool ShowLocations;
        public bool ShowAvatarUrl;
    }

    public class LocationModel
    {
        public string CountryCode;
    }

    public class PlayerProfileModel
    {
        public string PlayerId;
        public string DisplayName;
        public DateTime? Created;
        public List<LocationModel> Locations;
        public string AvatarUrl;
    }

    public class GetPlayerProfileRequest
    {
        public string PlayFabId;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetPlayerProfileResult
    {
        public PlayerProfileModel PlayerProfile;
    }

    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
        public UserDataPermission? Permission;
    }

    public class GetUserDataRequest
    {
        public string PlayFabId;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult
    {
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int Position;
        public int StatValue;
        public PlayerProfileModel Profile;
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string PlayFabId;
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class GetContentDownloadUrlRequest
    {
        public string Key;
        public bool? ThruCDN;
        public string HttpMethod;
    }

    public class GetContentDownloadUrlResult
    {
        public string URL;
    }

    public class WriteTitleEventRequest
    {
        public string EventName;
    }

    public class WriteEventResponse
    {
        public string EventId;
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
    }

    public class ValidateGooglePlayPurchaseResult
    {
    }
}
