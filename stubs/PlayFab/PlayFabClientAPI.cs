// Stand-in for PlayFab's client API: an in-process title kept in a JSON file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab.Internal
{
}

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        InvalidParams,
        AccountNotFound,
        NotAuthenticated,
        StatisticNotFound,
        ContentNotFound,
        InvalidReceipt
    }

    public class PlayFabError
    {
        readonly string apiEndpoint;
        readonly string errorMessage;

        internal PlayFabError(string apiEndpoint, PlayFabErrorCode error, string errorMessage)
        {
            this.apiEndpoint = apiEndpoint;
            Error = error;
            this.errorMessage = errorMessage;
        }

        public PlayFabErrorCode Error { get; private set; }

        public string GenerateErrorReport()
        {
            return apiEndpoint + ": " + Error + ": " + errorMessage;
        }
    }

    /// <summary>
    /// Each call is answered at the start of the next frame, as over a network. The title lives in
    /// PlayFabTitle.json in persistentDataPath, seeded from PlayFab/Title.json beside the assembly.
    /// </summary>
    public static class PlayFabClientAPI
    {
        class Player
        {
            public string PlayFabId;
            public string CustomId;
            public string DisplayName;
            public string CountryCode;
            public DateTime Created;
            public Dictionary<string, UserDataRecord> PublisherData = new Dictionary<string, UserDataRecord>();
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        class TitleEvent
        {
            public string EventId;
            public string EventName;
            public string PlayFabId;
            public DateTime Timestamp;
        }

        class Title
        {
            /// <summary>Statistics that keep the highest value posted, as a title sets them.</summary>
            public List<string> MaxStatistics = new List<string>();
            public List<Player> Players = new List<Player>();
            public Dictionary<string, JsonElement> TitleData = new Dictionary<string, JsonElement>();
            public List<TitleEvent> Events = new List<TitleEvent>();
        }

        class Failure : Exception
        {
            public readonly PlayFabErrorCode Code;

            public Failure(PlayFabErrorCode code, string message) : base(message)
            {
                Code = code;
            }
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Converters = { new JsonStringEnumConverter() }
        };

        static Title title;
        static string titlePath;
        static string loggedInId;

        static PlayFabClientAPI()
        {
            EngineLoop.OnReset += Clear;
        }

        static void Clear()
        {
            title = null;
            titlePath = null;
            loggedInId = null;
        }

        static string DataFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(PlayFabClientAPI).Assembly.Location), "PlayFab"); }
        }

        /// <summary>
        /// Loaded again when persistentDataPath moves; a session does not carry over to another title.
        /// </summary>
        static Title CurrentTitle
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayFabTitle.json");
                if (title == null || titlePath != path)
                {
                    if (titlePath != null && titlePath != path)
                    {
                        loggedInId = null;
                    }
                    titlePath = path;
                    bool seeded = !File.Exists(path);
                    title = JsonSerializer.Deserialize<Title>(File.ReadAllText(seeded ? Path.Combine(DataFolder, "Title.json") : path), options);
                    if (seeded)
                    {
                        Save();
                    }
                }
                return title;
            }
        }

        static void Save()
        {
            File.WriteAllText(titlePath, JsonSerializer.Serialize(title, options));
        }

        /// <summary>
        /// Runs work on the next frame as the player logged in now (null if none), then calls back.
        /// </summary>
        static void Call<TResult>(string api, bool needsLogin, Func<Player, TResult> work, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string sessionId = loggedInId;
            // PlayFab answers over HTTP, but here the work runs locally when the next frame
            // starts. The session is captured when the call is made, so a login that is answered
            // later does not count for calls already queued.
            EngineLoop.Post(() =>
            {
                TResult result;
                try
                {
                    Player self = sessionId == null ? null : CurrentTitle.Players.Find(p => p.PlayFabId == sessionId);
                    if (needsLogin && self == null)
                    {
                        throw new Failure(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                    }
                    result = work(self);
                }
                catch (Failure failure)
                {
                    if (errorCallback != null)
                    {
                        errorCallback(new PlayFabError("/Client/" + api, failure.Code, failure.Message));
                    }
                    return;
                }
                if (resultCallback != null)
                {
                    resultCallback(result);
                }
            });
        }

        static Player FindPlayer(string playFabId, Player self)
        {
            Player player = playFabId == null ? self : CurrentTitle.Players.Find(p => p.PlayFabId == playFabId);
            if (player == null)
            {
                throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found: " + playFabId);
            }
            return player;
        }

        static PlayerProfileModel Profile(Player player)
        {
            return new PlayerProfileModel
            {
                PlayerId = player.PlayFabId,
                DisplayName = player.DisplayName,
                Created = player.Created,
                Locations = new List<LocationModel> { new LocationModel { CountryCode = player.CountryCode } }
            };
        }

        /// <summary>
        /// The players holding the statistic, highest first; ties keep the order players joined.
        /// </summary>
        static List<PlayerLeaderboardEntry> Ranking(string statisticName)
        {
            List<Player> holders = CurrentTitle.Players.Where(p => p.Statistics.ContainsKey(statisticName)).ToList();
            if (holders.Count == 0)
            {
                throw new Failure(PlayFabErrorCode.StatisticNotFound, "Statistic not found: " + statisticName);
            }
            return holders.OrderByDescending(p => p.Statistics[statisticName]).Select((p, i) => new PlayerLeaderboardEntry
            {
                PlayFabId = p.PlayFabId,
                DisplayName = p.DisplayName,
                Position = i,
                StatValue = p.Statistics[statisticName],
                Profile = Profile(p)
            }).ToList();
        }

        /// <summary>
        /// The account's id is derived from the custom id; its country is LANG's region (en_US: US).
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithCustomID", false, self =>
            {
                if (string.IsNullOrEmpty(request.CustomId))
                {
                    throw new Failure(PlayFabErrorCode.InvalidParams, "CustomId is required");
                }
                Player player = CurrentTitle.Players.Find(p => p.CustomId == request.CustomId);
                if (player == null)
                {
                    if (request.CreateAccount != true)
                    {
                        throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found for custom id " + request.CustomId);
                    }
                    string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                    // The country comes from LANG instead of the client's location as on PlayFab.
                    // "en_US.UTF-8" gives "US", while "C" or an unset LANG falls back to "US".
                    string region = lang.Split('.', '@')[0].Split('_').Skip(1).FirstOrDefault();
                    using (SHA1 sha = SHA1.Create())
                    {
                        byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(request.CustomId));
                        player = new Player
                        {
                            PlayFabId = BitConverter.ToString(hash, 0, 8).Replace("-", string.Empty),
                            CustomId = request.CustomId,
                            CountryCode = region != null && region.Length == 2 ? region.ToUpperInvariant() : "US",
                            Created = DateTime.UtcNow
                        };
                    }
                    CurrentTitle.Players.Add(player);
                    Save();
                }
                loggedInId = player.PlayFabId;
                return new LoginResult { PlayFabId = player.PlayFabId };
            }, resultCallback, errorCallback);
        }

        public static void ForgetAllCredentials()
        {
            loggedInId = null;
        }

        public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetPlayerProfile", true, self => new GetPlayerProfileResult { PlayerProfile = Profile(FindPlayer(request.PlayFabId, self)) }, resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdateUserTitleDisplayName", true, self =>
            {
                if (request.DisplayName == null || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
                {
                    throw new Failure(PlayFabErrorCode.InvalidParams, "DisplayName must be 3 to 25 characters");
                }
                self.DisplayName = request.DisplayName;
                Save();
                return new UpdateUserTitleDisplayNameResult { DisplayName = self.DisplayName };
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// Another player's data shows only its Public records, as on the real service.
        /// </summary>
        public static void GetUserPublisherData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetUserPublisherData", true, self =>
            {
                Player player = FindPlayer(request.PlayFabId, self);
                Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
                foreach (KeyValuePair<string, UserDataRecord> pair in player.PublisherData)
                {
                    if (player == self || pair.Value.Permission == UserDataPermission.Public)
                    {
                        data[pair.Key] = new UserDataRecord { Value = pair.Value.Value, LastUpdated = pair.Value.LastUpdated, Permission = pair.Value.Permission };
                    }
                }
                return new GetUserDataResult { Data = data };
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// A null value removes the key; the permission defaults to Private.
        /// </summary>
        public static void UpdateUserPublisherData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdateUserPublisherData", true, self =>
            {
                foreach (KeyValuePair<string, string> pair in request.Data ?? new Dictionary<string, string>())
                {
                    if (pair.Value == null)
                    {
                        self.PublisherData.Remove(pair.Key);
                    }
                    else
                    {
                        self.PublisherData[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow, Permission = request.Permission ?? UserDataPermission.Private };
                    }
                }
                Save();
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdatePlayerStatistics", true, self =>
            {
                foreach (StatisticUpdate update in request.Statistics ?? new List<StatisticUpdate>())
                {
                    int old;
                    // Only statistics listed in MaxStatistics keep the higher value: a stored 120
                    // survives a post of 90. All others take the last value posted.
                    bool keepsOld = CurrentTitle.MaxStatistics.Contains(update.StatisticName) && self.Statistics.TryGetValue(update.StatisticName, out old) && old > update.Value;
                    if (!keepsOld)
                    {
                        self.Statistics[update.StatisticName] = update.Value;
                    }
                }
                Save();
                return new UpdatePlayerStatisticsResult();
            }, resultCallback, errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetLeaderboard", true, self => new GetLeaderboardResult
            {
                Leaderboard = Ranking(request.StatisticName).Take(request.MaxResultsCount ?? 10).ToList()
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// The player's entry with neighbours around it; empty if the player has no such statistic.
        /// </summary>
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetLeaderboardAroundPlayer", true, self =>
            {
                string playFabId = FindPlayer(request.PlayFabId, self).PlayFabId;
                List<PlayerLeaderboardEntry> ranking = Ranking(request.StatisticName);
                int index = ranking.FindIndex(e => e.PlayFabId == playFabId);
                int count = request.MaxResultsCount ?? 10;
                int start = Math.Max(0, Math.Min(index - (count - 1) / 2, ranking.Count - count));
                return new GetLeaderboardAroundPlayerResult
                {
                    Leaderboard = index < 0 ? new List<PlayerLeaderboardEntry>() : ranking.Skip(start).Take(count).ToList()
                };
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// Object values in the title file are handed out as their JSON text, as title data is.
        /// </summary>
        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetTitleData", true, self =>
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                foreach (KeyValuePair<string, JsonElement> pair in CurrentTitle.TitleData)
                {
                    if (request.Keys == null || request.Keys.Contains(pair.Key))
                    {
                        data[pair.Key] = pair.Value.ValueKind == JsonValueKind.String ? pair.Value.GetString() : JsonSerializer.Serialize(pair.Value);
                    }
                }
                return new GetTitleDataResult { Data = data };
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// A file:// URL of PlayFab/Content/KEY beside the assembly.
        /// </summary>
        public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetContentDownloadUrl", true, self =>
            {
                string path = Path.Combine(DataFolder, "Content", request.Key ?? string.Empty);
                if (string.IsNullOrEmpty(request.Key) || !File.Exists(path))
                {
                    throw new Failure(PlayFabErrorCode.ContentNotFound, "Content not found: " + request.Key);
                }
                return new GetContentDownloadUrlResult { URL = "file://" + path };
            }, resultCallback, errorCallback);
        }

        public static void WriteTitleEvent(WriteTitleEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("WriteTitleEvent", true, self =>
            {
                TitleEvent titleEvent = new TitleEvent
                {
                    EventId = (CurrentTitle.Events.Count + 1).ToString("x32"),
                    EventName = request.EventName,
                    PlayFabId = self.PlayFabId,
                    Timestamp = DateTime.UtcNow
                };
                CurrentTitle.Events.Add(titleEvent);
                Save();
                Debug.Log("PlayFab title event " + titleEvent.EventName + " " + titleEvent.EventId);
                return new WriteEventResponse { EventId = titleEvent.EventId };
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// No billing service stands behind this title, so no receipt can be validated.
        /// </summary>
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call<ValidateGooglePlayPurchaseResult>("ValidateGooglePlayPurchase", true, self =>
            {
                throw new Failure(PlayFabErrorCode.InvalidReceipt, "The receipt could not be validated");
            }, resultCallback, errorCallback);
        }
    }
}
