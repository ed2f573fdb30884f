// Stands in for the game's HTTP server: what it holds (users and their profiles, saves, friends, gifts,
// likes, sale slots, notifications, the welcome config and the analytics received), kept in a file where the server
// is given one. Tests read and arrange it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace GameServer
{
    public class State
    {
        /// <summary>The WELCOME_API config (Data.Config.Data), read from welcome.json.</summary>
        [JsonIgnore]
        public JsonObject Config;
        /// <summary>The version WELCOME_API announces: above the game's own it shows the force-update popup.</summary>
        [JsonIgnore]
        public string Version;
        public Dictionary<string, User> Users = new Dictionary<string, User>();
        /// <summary>Gifts sent and not yet consumed.</summary>
        public List<Gift> Gifts = new List<Gift>();
        public List<GiftRequest> GiftRequests = new List<GiftRequest>();
        /// <summary>Saves made from the debug panel, by tag.</summary>
        public Dictionary<string, JsonObject> DebugStorage = new Dictionary<string, JsonObject>();
        public List<Notification> Notifications = new List<Notification>();
        /// <summary>Facebook's friend lists (Facebook id -> friends' Facebook ids), as Facebook would tell.</summary>
        public Dictionary<string, List<string>> FacebookFriends = new Dictionary<string, List<string>>();
        public Dictionary<int, AnalyticsProfile> AnalyticsProfiles = new Dictionary<int, AnalyticsProfile>();
        public List<AnalyticsEvent> AnalyticsEvents = new List<AnalyticsEvent>();
        /// <summary>Open sessions (PHPSESSID values).</summary>
        public List<string> Sessions = new List<string>();
        /// <summary>Server time in milliseconds since 1970.</summary>
        [JsonIgnore]
        public Func<long> Clock = () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        /// <summary>The clock's time when the state was kept: a server going on from it starts its clock no earlier.</summary>
        public long ClockEnd;

        [JsonInclude]
        int lastUserId;
        [JsonInclude]
        int lastGiftId;
        [JsonInclude]
        int lastAnalyticsId;

        static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { IncludeFields = true };

        public State()
        {
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "welcome.json"));
            Config = (JsonObject)JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            Version = (string)Config["Version"];
            // The config's default friend is a market every player has.
            string friendId = (string)Config["Friend"];
            AddUser(friendId).UserName = "Fenvotro";
        }

        /// <summary>The state a server kept in the file.</summary>
        public static State Load(string file)
        {
            return JsonSerializer.Deserialize<State>(File.ReadAllText(file), fileOptions);
        }

        public void Save(string file)
        {
            ClockEnd = Clock();
            File.WriteAllText(file, JsonSerializer.Serialize(this, fileOptions));
        }

        /// <summary>A new user under the given id, or under the next free number when id is null.</summary>
        public User AddUser(string id)
        {
            if (id == null)
            {
                do
                {
                    lastUserId++;
                    id = lastUserId.ToString();
                }
                while (Users.ContainsKey(id));
            }
            User user = new User { UserID = id };
            Users[id] = user;
            return user;
        }

        public User FindUser(string id)
        {
            User user;
            if (id == null || !Users.TryGetValue(id, out user))
            {
                return null;
            }
            return user;
        }

        /// <summary>Deletes a user and every tie to it.</summary>
        public void RemoveUser(string id)
        {
            Users.Remove(id);
            foreach (User user in Users.Values)
            {
                user.Friends.Remove(id);
                user.FriendRequests.Remove(id);
                user.LikedBy.Remove(id);
                user.Following.Remove(id);
            }
            Gifts.RemoveAll(g => g.From == id || g.To == id);
        }

        public int NextGiftId()
        {
            return ++lastGiftId;
        }

        public int NextAnalyticsId()
        {
            do
            {
                lastAnalyticsId++;
            }
            while (AnalyticsProfiles.ContainsKey(lastAnalyticsId));
            return lastAnalyticsId;
        }
    }

    public class User
    {
        public string UserID;
        public string UserName = "None";
        public int XpLevel = 1;
        public double SubXp;
        public string PicUrl = "None";
        public int AvtarId;
        public int GameAvatar;
        public string FbId = string.Empty;
        public string GoogleId = string.Empty;
        public string Mode = "Guest";
        public string AccessToken;
        public string NotificationId;
        /// <summary>Coins, as the last richest-leaderboard update gave them.</summary>
        public long Coins;
        /// <summary>The roadside shop: {"all_items_sold", "sale_slots": [...], "AvtarId", game avatar}; null until sent.</summary>
        public JsonObject Wallet;
        /// <summary>The blobs of the last SAVE_STORAGE_DATA (gameData, procutCount ... and "compressed"); null until saved.</summary>
        public JsonObject Storage;
        /// <summary>How many saves the server holds for this user (the answer's GlobalVersion).</summary>
        public int StorageVersion;
        public long LastSavedTime = -1;
        public bool Blocked;
        public string BlockedMessage;
        /// <summary>Approved friends.</summary>
        public List<string> Friends = new List<string>();
        /// <summary>Users who asked to be this user's friend and wait for approval.</summary>
        public List<string> FriendRequests = new List<string>();
        public List<string> LikedBy = new List<string>();
        /// <summary>Users whose notifications this user registered for (visited markets).</summary>
        public List<string> Following = new List<string>();
    }

    public class Gift
    {
        public int GiftAutoId;
        public string From;
        public string To;
        public int GiftProductId;
        public int GiftGemsCount;
    }

    public class GiftRequest
    {
        public string From;
        public string To;
    }

    public class Notification
    {
        /// <summary>The request that sent it (SEND_NOTIFICATION_FOR_...).</summary>
        public string Kind;
        public string From;
        /// <summary>The user it is for; null for one to all who follow From.</summary>
        public string To;
        public string Title;
        public JsonObject Data;
        public long Time;
    }

    public class AnalyticsProfile
    {
        public int Id;
        public JsonObject Parameters = new JsonObject();
    }

    /// <summary>One analytics request received: its state, session, analytics user, event name (FIRE_EVENT) and body.</summary>
    public class AnalyticsEvent
    {
        public string State;
        public string Session;
        public int UserId;
        public string Name;
        public JsonObject Body;
    }
}
