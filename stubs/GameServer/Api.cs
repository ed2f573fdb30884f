// Stands in for the game's HTTP server: the answers to the game's API (/api/HTTP_STATE) and analytics
// (/analytics/ANALYTICS_STATE) requests, in the shapes HttpRequest and AnalyticsRequest read, from State.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>The JSON keys the game and its server share (the game's MiveRiaConstants).</summary>
    public static class Keys
    {
        public const string USER_ID = "UserID";
        public const string USER_NAME = "UserName";
        public const string XP_LVL = "XP_Lvl";
        public const string GAME_AVTAR = "GameAvatar";
        public const string Sent_For = "Sent_For";
        public const string additionalData = "additionalData";
        public const string lastsavedTime = "lastsavedTime";
        public const string value = "value";
        public const string rank = "rank";
        public const string likes = "likes";
        public const string gifts = "gifts";
        public const string apporoved = "apporoved";
        public const string unapporoved = "unapporoved";
        public const string FB_ID = "fbid";
        public const string GOOGLE_ID = "googleid";
        public const string Blocked = "Blocked";
        public const string Blocked_Messege = "BlockedMessege";
    }

    public class Api
    {
        /// <summary>Leaderboard rows: the first TopCount, and Around ranks above and below the caller.</summary>
        const int TopCount = 10;
        const int Around = 3;

        public State State = new State();

        public List<AnalyticsEvent> AnalyticsEvents
        {
            get { return State.AnalyticsEvents; }
        }

        public Reply Handle(string method, string path, string body, string sessionId)
        {
            string newSession = null;
            if (sessionId == null)
            {
                newSession = Guid.NewGuid().ToString("N");
                State.Sessions.Add(newSession);
                sessionId = newSession;
            }
            string[] parts = path.Trim('/').Split('/');
            JsonObject request = string.IsNullOrEmpty(body) ? new JsonObject() : (JsonObject)JsonNode.Parse(body);
            JsonObject answer = null;
            if (parts.Length == 2 && parts[0] == "api")
            {
                answer = HandleApi(parts[1], request);
            }
            else if (parts.Length == 2 && parts[0] == "analytics")
            {
                answer = HandleAnalytics(parts[1], request, sessionId);
            }
            Reply reply = Reply.Json((answer ?? Error("No such path: " + path)).ToJsonString());
            if (answer == null)
            {
                reply.Status = 404;
            }
            reply.SessionId = newSession;
            return reply;
        }

        JsonObject HandleApi(string name, JsonObject request)
        {
            if (name == "WELCOME_API")
            {
                return Welcome(request);
            }
            User me = State.FindUser(Str(request[Keys.USER_ID]));
            if (me == null)
            {
                return Error("Unknown user");
            }
            User other = State.FindUser(Str(request[Keys.Sent_For]));
            switch (name)
            {
                case "UPDATE_PROFILE":
                    return UpdateProfile(me, request);
                case "SET_ACCESS_TOKEN":
                    me.FbId = Str(request[Keys.FB_ID]) ?? me.FbId;
                    me.AccessToken = Str(request["accessToken"]);
                    return Ok();
                case "SAVE_STORAGE_DATA":
                    me.Storage = Without(request, Keys.USER_ID, Keys.lastsavedTime);
                    me.LastSavedTime = Long(request[Keys.lastsavedTime]);
                    me.StorageVersion++;
                    return Ok();
                case "GET_STORAGE_DATA":
                    if (me.Storage == null)
                    {
                        return Error("No saved data");
                    }
                    return Ok("Data", me.Storage.DeepClone());
                case "FRIENDS_FETCH":
                    return FacebookFriends(me);
                case "DELETE_PROFILE":
                    string deleteId = Str(request["deleteUserID"]);
                    if (deleteId != null && deleteId != me.UserID)
                    {
                        State.RemoveUser(deleteId);
                    }
                    return Ok();
                case "UPDATE_XP_IN_PROFILE":
                    me.XpLevel = Int(request[Keys.XP_LVL], me.XpLevel);
                    me.SubXp = Double(request["subXp"], me.SubXp);
                    return Ok();
                case "UPDATE_FARM_NAME":
                    me.UserName = Str(request[Keys.USER_NAME]) ?? me.UserName;
                    return Ok();
                case "GET_STORAGE_DATA_DEBUG":
                    return GetDebugStorage(Str(request["tag"]));
                case "SAVE_STORAGE_DATA_DEBUG":
                    State.DebugStorage[Str(request["tag"]) ?? string.Empty] = Without(request, Keys.USER_ID, "tag", Keys.lastsavedTime);
                    return Ok();
                case "GET_FRIENDS_DATA":
                    if (other == null || other.Storage == null)
                    {
                        return Error("No saved data");
                    }
                    return Ok("Data", other.Storage.DeepClone());
                case "UPDATE_SALE_SLOTS":
                    ApplyProfile(me, request);
                    UpdateWallet(me, request["Wallet"] as JsonObject);
                    return Ok();
                case "PURCHASE_SALE":
                    ApplyProfile(me, request);
                    return Purchase(me, other, Int(request["SaleID"], -1));
                case "FETCH_ADVERTISEMENTS":
                    return Ok("Data", new JsonArray(State.Users.Values.Where(u => u != me && OnSaleCount(u) > 0).Select(u => (JsonNode)Entry(u)).ToArray()));
                case "UPDATE_NOTIFICATION_ID":
                    me.NotificationId = Str(request["notificationId"]);
                    return Ok();
                case "REGISTER_NOTIFICATION_FOR_USER":
                    if (other != null && !me.Following.Contains(other.UserID))
                    {
                        me.Following.Add(other.UserID);
                    }
                    return Ok();
                case "SEND_NOTIFICATION_FOR_BUY_PRODUCT":
                case "SEND_NOTIFICATION_FOR_UPDATE_SALE":
                case "SEND_NOTIFICATION_FOR_LIKES":
                case "SEND_NOTIFICATION_FOR_FRIEND_REQUEST":
                case "SEND_NOTIFICATION_FOR_FRIEND_REQUEST_APPROVE":
                case "SEND_NOTIFICATION_FOR_FRIEND_GIFT":
                    JsonObject data = request[Keys.additionalData] as JsonObject;
                    State.Notifications.Add(new Notification
                    {
                        Kind = name,
                        From = me.UserID,
                        To = data == null ? null : Str(data[Keys.Sent_For]),
                        Title = Str(request["title"]),
                        Data = data == null ? new JsonObject() : (JsonObject)data.DeepClone(),
                        Time = State.Clock()
                    });
                    return Ok();
                case "UPDATE_SAVE_TIME":
                    me.LastSavedTime = Long(request[Keys.lastsavedTime]);
                    return Ok();
                case "GET_DEFAULT_FIRENDS_PROFILE":
                case "GET_VISIT_FIRENDS_PROFILE":
                    if (other == null)
                    {
                        return Error("Unknown user");
                    }
                    return Ok("Data", Entry(other));
                case "GET_LEADER_BOARD_GLOBAL":
                    return Leaderboard(me, State.Users.Values.OrderByDescending(u => u.XpLevel).ThenByDescending(u => u.SubXp), u => u.XpLevel);
                case "GET_LEADER_BOARD_RICHEST":
                    return Leaderboard(me, State.Users.Values.OrderByDescending(u => u.Coins), u => u.Coins);
                case "GET_LEADER_BOARD_MOST_LIKED":
                    return Leaderboard(me, State.Users.Values.OrderByDescending(u => u.LikedBy.Count), u => u.LikedBy.Count);
                case "GET_LIKES":
                    User liked = other ?? me;
                    return Ok("Stats", new JsonObject { ["count"] = liked.LikedBy.Count });
                case "GET_CUSTOM_FRIENDS":
                case "GET_CUSTOM_FRIENDS_FOR_USER":
                    User of = name == "GET_CUSTOM_FRIENDS" ? me : other;
                    if (of == null)
                    {
                        return Error("Unknown user");
                    }
                    JsonObject friends = Ok();
                    friends[Keys.apporoved] = Entries(of.Friends);
                    friends[Keys.unapporoved] = Entries(of.FriendRequests);
                    return friends;
                case "ADD_CUSTOM_FRIEND":
                    if (other == null)
                    {
                        return Error("Unknown user");
                    }
                    if (!other.FriendRequests.Contains(me.UserID) && !other.Friends.Contains(me.UserID))
                    {
                        other.FriendRequests.Add(me.UserID);
                    }
                    return Ok();
                case "LIKE_USER":
                    if (other == null)
                    {
                        return Error("Unknown user");
                    }
                    if (!other.LikedBy.Contains(me.UserID))
                    {
                        other.LikedBy.Add(me.UserID);
                    }
                    return Ok();
                case "LIKE_USER_STATUS":
                    if (other != null && other.LikedBy.Contains(me.UserID))
                    {
                        return Ok("Data", new JsonObject { [Keys.USER_ID] = me.UserID, [Keys.Sent_For] = other.UserID });
                    }
                    return Ok();
                case "APPROVE_FRIEND":
                    if (other == null)
                    {
                        return Error("Unknown user");
                    }
                    me.FriendRequests.Remove(other.UserID);
                    other.FriendRequests.Remove(me.UserID);
                    if (!me.Friends.Contains(other.UserID))
                    {
                        me.Friends.Add(other.UserID);
                    }
                    if (!other.Friends.Contains(me.UserID))
                    {
                        other.Friends.Add(me.UserID);
                    }
                    return Ok();
                case "UN_FRIEND":
                    if (other == null)
                    {
                        return Error("Unknown user");
                    }
                    me.Friends.Remove(other.UserID);
                    other.Friends.Remove(me.UserID);
                    me.FriendRequests.Remove(other.UserID);
                    other.FriendRequests.Remove(me.UserID);
                    return Ok();
                case "UPDATE_LEADER_BOARD_GLOBAL":
                    ApplyProfile(me, request);
                    me.XpLevel = Int(request[Keys.value], me.XpLevel);
                    return Ok();
                case "UPDATE_LEADER_BOARD_RICHEST":
                    ApplyProfile(me, request);
                    me.Coins = Long(request[Keys.value]);
                    return Ok();
                case "UPDATE_LEADER_BOARD_MOST_LIKED":
                    // The likes are counted from the LIKE_USER requests held.
                    ApplyProfile(me, request);
                    return Ok();
                case "UPDATE_GAME_AVATAR":
                    ApplyProfile(me, request);
                    if (me.Wallet != null)
                    {
                        me.Wallet["AvtarId"] = me.AvtarId;
                        me.Wallet[Keys.GAME_AVTAR] = me.GameAvatar;
                    }
                    return Ok();
                case "SEND_GIFT_API":
                    if (other == null)
                    {
                        return Error("Unknown user");
                    }
                    ApplyProfile(me, request);
                    State.Gifts.Add(new Gift
                    {
                        GiftAutoId = State.NextGiftId(),
                        From = me.UserID,
                        To = other.UserID,
                        GiftProductId = Int(request["GiftProductId"], -1),
                        GiftGemsCount = Int(request["GiftGemsCount"], 0)
                    });
                    return Ok();
                case "REQUEST_GIFT_API":
                    if (other == null)
                    {
                        return Error("Unknown user");
                    }
                    State.GiftRequests.Add(new GiftRequest { From = me.UserID, To = other.UserID });
                    return Ok();
                case "RECEIVE_GIFT_API":
                    JsonArray gifts = new JsonArray();
                    foreach (Gift gift in State.Gifts.Where(g => g.To == me.UserID))
                    {
                        JsonObject entry = Entry(State.FindUser(gift.From));
                        entry["GiftAutoId"] = gift.GiftAutoId;
                        entry["GiftProductId"] = gift.GiftProductId;
                        entry["GiftGemsCount"] = gift.GiftGemsCount;
                        gifts.Add(entry);
                    }
                    return Ok(Keys.gifts, gifts);
                case "CONSUME_GIFT_API":
                    int giftId = Int(request["GiftAutoId"], -1);
                    State.Gifts.RemoveAll(g => g.GiftAutoId == giftId && g.To == me.UserID);
                    return Ok();
            }
            return null;
        }

        /// <summary>
        /// A player without an id (or with one the server does not hold) gets a user; the answer gives the
        /// config, the server time and the profile the server holds (its Wallet is the truth once stored).
        /// </summary>
        JsonObject Welcome(JsonObject request)
        {
            string id = Str(request[Keys.USER_ID]);
            User me = State.FindUser(id);
            if (me == null)
            {
                me = State.AddUser(id == null || id == "-1" ? null : id);
            }
            ApplyProfile(me, request);
            if (me.Wallet == null && request["Wallet"] is JsonObject wallet)
            {
                me.Wallet = (JsonObject)wallet.DeepClone();
            }

            JsonObject config = (JsonObject)State.Config.DeepClone();
            config["Version"] = State.Version;
            JsonObject profile = new JsonObject { [Keys.USER_ID] = me.UserID };
            if (me.LastSavedTime != -1)
            {
                profile[Keys.lastsavedTime] = me.LastSavedTime;
            }
            if (me.Wallet != null)
            {
                profile["Wallet"] = me.Wallet.DeepClone();
            }
            profile["picUrl"] = me.PicUrl;
            if (me.FbId != string.Empty)
            {
                profile[Keys.FB_ID] = me.FbId;
            }
            if (me.GoogleId != string.Empty)
            {
                profile[Keys.GOOGLE_ID] = me.GoogleId;
            }
            profile[Keys.Blocked] = me.Blocked;
            if (me.BlockedMessage != null)
            {
                profile[Keys.Blocked_Messege] = me.BlockedMessage;
            }
            JsonObject answer = Ok();
            answer["time"] = State.Clock();
            answer["GlobalVersion"] = me.StorageVersion;
            answer["Data"] = new JsonObject
            {
                ["Config"] = new JsonObject { ["Data"] = config },
                ["Profile"] = new JsonObject { ["Data"] = profile }
            };
            return answer;
        }

        /// <summary>A Facebook or Google id another user holds is refused with code 208 and that user's id.</summary>
        JsonObject UpdateProfile(User me, JsonObject request)
        {
            string fbId = Str(request[Keys.FB_ID]);
            string googleId = Str(request[Keys.GOOGLE_ID]);
            User holder = State.Users.Values.FirstOrDefault(u => u != me
                && ((!string.IsNullOrEmpty(fbId) && u.FbId == fbId) || (!string.IsNullOrEmpty(googleId) && u.GoogleId == googleId)));
            if (holder != null)
            {
                JsonObject error = Error("User already exists");
                error["Code"] = 208;
                error["User Id Found"] = holder.UserID;
                return error;
            }
            ApplyProfile(me, request);
            me.FbId = fbId ?? me.FbId;
            me.GoogleId = googleId ?? me.GoogleId;
            me.Mode = Str(request["Mode"]) ?? me.Mode;
            return Ok();
        }

        /// <summary>The player's Facebook friends who play, as Facebook's friend list names them.</summary>
        JsonObject FacebookFriends(User me)
        {
            List<string> fbFriends;
            JsonArray list = new JsonArray();
            if (me.FbId != string.Empty && State.FacebookFriends.TryGetValue(me.FbId, out fbFriends))
            {
                foreach (User user in State.Users.Values.Where(u => u != me && u.FbId != string.Empty && fbFriends.Contains(u.FbId)))
                {
                    list.Add(Entry(user));
                }
            }
            return Ok("Data", list);
        }

        /// <summary>
        /// A debug save by its tag; a tag that names a user and has no debug save gives that user's own save,
        /// its names suffixed with the tag as the game reads them.
        /// </summary>
        JsonObject GetDebugStorage(string tag)
        {
            JsonObject saved;
            if (tag != null && State.DebugStorage.TryGetValue(tag, out saved))
            {
                return Ok("Data", saved.DeepClone());
            }
            User user = State.FindUser(tag);
            if (user == null || user.Storage == null)
            {
                return Error("No saved data");
            }
            JsonObject data = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> blob in user.Storage)
            {
                data[blob.Key == "compressed" ? blob.Key : blob.Key + tag] = blob.Value == null ? null : blob.Value.DeepClone();
            }
            return Ok("Data", data);
        }

        /// <summary>
        /// The player's slots as sent, except that a slot the server holds as bought stays bought while the
        /// player's copy still shows the same sale unsold (a purchase the player has not heard of yet).
        /// </summary>
        static void UpdateWallet(User me, JsonObject wallet)
        {
            if (wallet == null)
            {
                return;
            }
            wallet = (JsonObject)wallet.DeepClone();
            JsonArray slots = wallet["sale_slots"] as JsonArray;
            if (me.Wallet != null && slots != null)
            {
                for (int i = 0; i < slots.Count; i++)
                {
                    JsonObject held = FindSlot(me.Wallet, Int(slots[i]["SaleID"], -1));
                    if (held != null && Bool(held["isBaught"]) && !Bool(slots[i]["isBaught"])
                        && Int(held["ItemToBeSold"], -1) == Int(slots[i]["ItemToBeSold"], -1)
                        && Int(held["Qty"], 0) == Int(slots[i]["Qty"], 0) && Int(held["Price"], 0) == Int(slots[i]["Price"], 0))
                    {
                        slots[i] = held.DeepClone();
                    }
                }
            }
            me.Wallet = wallet;
            SetAllSold(me);
        }

        /// <summary>Buys a friend's slot: only an item on sale and not bought yet.</summary>
        JsonObject Purchase(User buyer, User seller, int saleId)
        {
            JsonObject slot = seller == null || seller.Wallet == null ? null : FindSlot(seller.Wallet, saleId);
            if (slot == null)
            {
                return Error("No such sale");
            }
            if (Int(slot["ItemToBeSold"], -1) == -1 || Bool(slot["isBaught"]))
            {
                JsonObject error = Error("Already sold");
                error["Data"] = slot.DeepClone();
                return error;
            }
            slot["isBaught"] = true;
            slot["baughtBy"] = buyer.UserID;
            slot["baughtByName"] = buyer.UserName;
            slot["baughtByGameAvtarId"] = buyer.GameAvatar;
            slot["baughtByAvtarId"] = buyer.AvtarId;
            slot["baughtByPicUrl"] = buyer.PicUrl;
            SetAllSold(seller);
            return Ok("Data", slot.DeepClone());
        }

        static JsonObject FindSlot(JsonObject wallet, int saleId)
        {
            JsonArray slots = wallet["sale_slots"] as JsonArray;
            if (slots == null)
            {
                return null;
            }
            return slots.OfType<JsonObject>().FirstOrDefault(s => Int(s["SaleID"], -1) == saleId);
        }

        /// <summary>Slots with an item on sale and not bought.</summary>
        static int OnSaleCount(User user)
        {
            JsonArray slots = user.Wallet == null ? null : user.Wallet["sale_slots"] as JsonArray;
            if (slots == null)
            {
                return 0;
            }
            return slots.OfType<JsonObject>().Count(s => Int(s["ItemToBeSold"], -1) != -1 && !Bool(s["isBaught"]));
        }

        static void SetAllSold(User user)
        {
            user.Wallet["all_items_sold"] = OnSaleCount(user) == 0;
        }

        /// <summary>The first rows, the rows around the caller and the caller, ranked in the given order.</summary>
        JsonObject Leaderboard(User me, IEnumerable<User> order, Func<User, long> value)
        {
            List<User> ranked = order.ToList();
            int mine = ranked.IndexOf(me);
            JsonObject answer = Ok();
            answer["top"] = Rows(ranked, 0, Math.Min(TopCount, ranked.Count), value);
            answer["higher"] = Rows(ranked, Math.Max(0, mine - Around), mine, value);
            answer["mine"] = Row(ranked, mine, value);
            answer["lower"] = Rows(ranked, mine + 1, Math.Min(ranked.Count, mine + 1 + Around), value);
            return answer;
        }

        static JsonArray Rows(List<User> ranked, int from, int to, Func<User, long> value)
        {
            JsonArray rows = new JsonArray();
            for (int i = from; i < to; i++)
            {
                rows.Add(Row(ranked, i, value));
            }
            return rows;
        }

        static JsonObject Row(List<User> ranked, int index, Func<User, long> value)
        {
            User user = ranked[index];
            return new JsonObject
            {
                [Keys.USER_ID] = user.UserID,
                [Keys.USER_NAME] = user.UserName,
                [Keys.XP_LVL] = user.XpLevel,
                ["picUrl"] = user.PicUrl,
                ["AvtarId"] = user.AvtarId,
                [Keys.GAME_AVTAR] = user.GameAvatar,
                [Keys.rank] = index + 1,
                [Keys.value] = value(user)
            };
        }

        /// <summary>A user as other players see them (FriendsProfile.setData).</summary>
        static JsonObject Entry(User user)
        {
            JsonObject entry = new JsonObject
            {
                [Keys.USER_ID] = user.UserID,
                [Keys.USER_NAME] = user.UserName,
                [Keys.XP_LVL] = user.XpLevel,
                ["picUrl"] = user.PicUrl,
                ["AvtarId"] = user.AvtarId,
                [Keys.GAME_AVTAR] = user.GameAvatar,
                [Keys.likes] = user.LikedBy.Count
            };
            if (user.Wallet != null)
            {
                entry["Wallet"] = user.Wallet.DeepClone();
            }
            return entry;
        }

        JsonArray Entries(List<string> ids)
        {
            return new JsonArray(ids.Select(State.FindUser).Where(u => u != null).Select(u => (JsonNode)Entry(u)).ToArray());
        }

        /// <summary>The profile fields a request carries (addProfile), kept for the requester.</summary>
        static void ApplyProfile(User me, JsonObject request)
        {
            me.UserName = Str(request[Keys.USER_NAME]) ?? me.UserName;
            me.XpLevel = Int(request[Keys.XP_LVL], me.XpLevel);
            me.PicUrl = Str(request["picUrl"]) ?? me.PicUrl;
            me.AvtarId = Int(request["AvtarId"], me.AvtarId);
            me.GameAvatar = Int(request[Keys.GAME_AVTAR], me.GameAvatar);
        }

        JsonObject HandleAnalytics(string name, JsonObject request, string sessionId)
        {
            int id = Int(request[Keys.USER_ID], -1);
            AnalyticsProfile profile;
            State.AnalyticsProfiles.TryGetValue(id, out profile);
            JsonObject answer = Ok();
            switch (name)
            {
                case "CREATE_ANALYTICS_PROFILE":
                    profile = new AnalyticsProfile { Id = State.NextAnalyticsId() };
                    State.AnalyticsProfiles[profile.Id] = profile;
                    SetParameters(profile, request);
                    answer[Keys.USER_ID] = profile.Id;
                    break;
                case "UPDATE_OR_GET_ANALYTICS_PROFILE":
                case "UPDATE_GENERAL_PARAMETERS":
                    if (profile == null)
                    {
                        if (id == -1)
                        {
                            return Error("No analytics profile");
                        }
                        profile = new AnalyticsProfile { Id = id };
                        State.AnalyticsProfiles[id] = profile;
                    }
                    SetParameters(profile, request);
                    if (name == "UPDATE_OR_GET_ANALYTICS_PROFILE")
                    {
                        answer["Data"] = profile.Parameters.DeepClone();
                    }
                    break;
                case "FIRE_EVENT":
                    break;
                case "CLOSE_SESSION":
                    State.Sessions.Remove(sessionId);
                    break;
                case "GET_SESSION_EVENT":
                    answer["Data"] = new JsonArray(State.AnalyticsEvents.Where(e => e.Session == sessionId).Select(e => e.Body.DeepClone()).ToArray());
                    break;
                default:
                    return null;
            }
            State.AnalyticsEvents.Add(new AnalyticsEvent
            {
                State = name,
                Session = sessionId,
                UserId = name == "CREATE_ANALYTICS_PROFILE" ? profile.Id : id,
                Name = Str(request["event"]),
                Body = (JsonObject)request.DeepClone()
            });
            return answer;
        }

        static void SetParameters(AnalyticsProfile profile, JsonObject request)
        {
            foreach (KeyValuePair<string, JsonNode> pair in request)
            {
                if (pair.Key != Keys.USER_ID && pair.Key != "time")
                {
                    profile.Parameters[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
                }
            }
        }

        static JsonObject Ok()
        {
            return new JsonObject { ["Result"] = "OK" };
        }

        static JsonObject Ok(string key, JsonNode value)
        {
            JsonObject answer = Ok();
            answer[key] = value;
            return answer;
        }

        static JsonObject Error(string message)
        {
            return new JsonObject { ["Result"] = "Error", ["Error"] = message };
        }

        static JsonObject Without(JsonObject request, params string[] keys)
        {
            JsonObject copy = (JsonObject)request.DeepClone();
            foreach (string key in keys)
            {
                copy.Remove(key);
            }
            return copy;
        }

        // Values as the game writes them: numbers, or numbers in strings.
        static string Str(JsonNode node)
        {
            if (node == null)
            {
                return null;
            }
            JsonValueKind kind = node.GetValueKind();
            if (kind == JsonValueKind.String)
            {
                return node.GetValue<string>();
            }
            return kind == JsonValueKind.Null ? null : node.ToJsonString();
        }

        static double Double(JsonNode node, double fallback)
        {
            string text = Str(node);
            double result;
            if (text != null && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return fallback;
        }

        static int Int(JsonNode node, int fallback)
        {
            return (int)Double(node, fallback);
        }

        static long Long(JsonNode node)
        {
            return (long)Double(node, -1);
        }

        static bool Bool(JsonNode node)
        {
            if (node == null)
            {
                return false;
            }
            JsonValueKind kind = node.GetValueKind();
            return kind == JsonValueKind.True || (kind == JsonValueKind.String && node.GetValue<string>() == "true");
        }
    }
}
