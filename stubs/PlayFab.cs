// Stand-in for the PlayFab client SDK (an online sign-in and leaderboard service): players,
// display names and statistics live in memory, and callbacks run before the call returns.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage { get; set; }
        public string GenerateErrorReport() => "PlayFab error: " + ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        class Player { public string id, customId, displayName; public Dictionary<string, int> stats = new(); }
        static readonly Dictionary<string, Player> players = new();
        static Player current;

        /// <summary>Host side: forgets every player and the login.</summary>
        public static void Reset() { players.Clear(); current = null; }
        /// <summary>Host side: a player of another device with a name and statistics.</summary>
        public static void AddPlayer(string customId, string displayName, string statistic, int value)
        {
            var p = Create(customId);
            p.displayName = displayName;
            p.stats[statistic] = value;
        }
        static Player Create(string customId)
        {
            if (!players.TryGetValue(customId, out var p))
                players[customId] = p = new Player { customId = customId, id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(customId)))[..16] };
            return p;
        }
        static bool LoggedIn(Action<PlayFabError> error)
        {
            if (current != null) return true;
            error?.Invoke(new PlayFabError { ErrorMessage = "Must be logged in to call this method" });
            return false;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> result, Action<PlayFabError> error)
        {
            bool isNew = !players.ContainsKey(request.CustomId ?? "");
            if (string.IsNullOrEmpty(request.CustomId) || (isNew && !request.CreateAccount))
            {
                error?.Invoke(new PlayFabError { ErrorMessage = "User not found" });
                return;
            }
            current = Create(request.CustomId);
            var payload = new GetPlayerCombinedInfoResultPayload();
            if (request.InfoRequestParameters?.GetPlayerProfile == true)
                payload.PlayerProfile = new PlayerProfileModel { DisplayName = current.displayName };
            result?.Invoke(new LoginResult { PlayFabId = current.id, InfoResultPayload = payload });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> result, Action<PlayFabError> error)
        {
            if (!LoggedIn(error)) return;
            // Only a name already used by another player is rejected here. The real service also
            // requires display names to be between 3 and 25 characters.
            if (players.Values.Any(p => p != current && p.displayName == request.DisplayName))
            {
                error?.Invoke(new PlayFabError { ErrorMessage = "Name not available" });
                return;
            }
            current.displayName = request.DisplayName;
            result?.Invoke(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
        }

        /// <summary>Each statistic keeps the last value sent.</summary>
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> result, Action<PlayFabError> error)
        {
            if (!LoggedIn(error)) return;
            foreach (var s in request.Statistics) current.stats[s.StatisticName] = s.Value;
            result?.Invoke(new UpdatePlayerStatisticsResult());
        }

        /// <summary>Players with the statistic, highest first, zero-based positions from StartPosition.</summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> result, Action<PlayFabError> error)
        {
            if (!LoggedIn(error)) return;
            var board = players.Values.Where(p => p.stats.ContainsKey(request.StatisticName))
                .OrderByDescending(p => p.stats[request.StatisticName])
                .Skip(request.StartPosition).Take(request.MaxResultsCount ?? 100)
                .Select((p, i) => new PlayerLeaderboardEntry { Position = request.StartPosition + i, PlayFabId = p.id, DisplayName = p.displayName, StatValue = p.stats[request.StatisticName] })
                .ToList();
            result?.Invoke(new GetLeaderboardResult { Leaderboard = board });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class PlayFabResultCommon { public string ToJson() => JsonSerializer.Serialize(this, GetType()); }
    public class GetPlayerCombinedInfoRequestParams { public bool GetPlayerProfile { get; set; } }
    public class LoginWithCustomIDRequest
    {
        public string CustomId { get; set; }
        public bool CreateAccount { get; set; }
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters { get; set; }
    }
    public class PlayerProfileModel { public string DisplayName { get; set; } }
    public class GetPlayerCombinedInfoResultPayload { public PlayerProfileModel PlayerProfile { get; set; } }
    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId { get; set; }
        public GetPlayerCombinedInfoResultPayload InfoResultPayload { get; set; }
    }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName { get; set; } }
    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName { get; set; } }
    public class StatisticUpdate { public string StatisticName { get; set; } public int Value { get; set; } }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics { get; set; } }
    public class UpdatePlayerStatisticsResult : PlayFabResultCommon { }
    public class GetLeaderboardRequest
    {
        public string StatisticName { get; set; }
        public int StartPosition { get; set; }
        public int? MaxResultsCount { get; set; }
    }
    public class PlayerLeaderboardEntry
    {
        public int Position { get; set; }
        public string PlayFabId { get; set; }
        public string DisplayName { get; set; }
        public int StatValue { get; set; }
    }
    public class GetLeaderboardResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard { get; set; } }
}
