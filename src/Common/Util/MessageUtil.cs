/*
 * Static helpers that turn server mail into client objects and decide how each message is shown.
 * Parsing starts with ParseIntField reading the "messageType" integer; CreateAttachment and
 * CreateMessageData then map integer codes to attachment and text wrappers. Query helpers scan the
 * shared message manager by MessageType, and the title, body, footer, emblem and flag helpers feed
 * ShowPickupBundle when a message's loot is collected. The only mutable state is the static sort
 * mode: SetSorting must run before SortMessages for the tutorial order to apply.
 */
using System.Collections.Generic;
using Common.Material;
using Common.Messaging;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Common.Util
{
    public static class MessageUtil
    {
        /// <summary>
        /// Seconds in one day, used to turn the per-type day counts from player settings into
        /// seconds.
        /// </summary>
        private const int LifeTime1Day = 86400;
        /// <summary>
        /// Expiry in seconds for types missing from the settings table: 2592000 / 86400 = 30 days.
        /// </summary>
        private const int LifeTimeForever = 2592000;
        private static readonly Color BackgroundColor = ColorUtil.FromRgb(22, 40, 60);
        /// <summary>
        /// Shared, process-wide sort mode read by SortMessages; it stays Normal until SetSorting
        /// changes it.
        /// </summary>
        private static Sorting _sorting = Sorting.Normal;

        /// <summary>
        /// Maps a server attachment code to its wrapper, each built from the same JSON payload;
        /// code 7 and any code outside 0–11 return null, so callers must expect a null result.
        /// </summary>
        public static IAttachment CreateAttachment(int type, JObject data)
        {
            switch (type)
            {
                case 0:
                    return new HeroXP(data);
                case 1:
                    return new CurrencyAttachment(data);
                case 2:
                    return new ItemAttachment(data);
                case 3:
                    return new UniqueItemAttachment(data);
                case 4:
                    return new FriendRequestAttachment(data);
                case 5:
                    return new DungeonKeyRefillAttachment(data);
                case 6:
                    return new CubeletAttachment(data);
                // Code 8 is the level-up attachment that HasLevelUpFlag looks for.
                case 8:
                    return new LevelUpAttachment(data);
                case 9:
                    return new DungeonKeyIncreaseMaxAttachment(data);
                case 10:
                    return new BuildingUpgradeAttachment(data);
                case 11:
                    return new DungeonKeyAddAttachment(data);
            }
            return null;
        }

        /// <summary>
        /// Reads the "messageType" field as an int and returns -1 when the object is null or the
        /// field is absent.
        /// </summary>
        public static int ParseIntField(JObject msgType)
        {
            int msg = -1;
            JToken result = null;
            if (msgType != null)
            {
                msgType.TryGetValue("messageType", out result);
            }
            if (result != null)
            {
                msg = result.ToObject<int>();
            }
            return msg;
        }

        /// <summary>
        /// A null metaData yields an empty Plain wrapper whatever the type. Listed types get a
        /// localized wrapper with fixed text keys, and any other type falls through to Plain.
        /// </summary>
        public static Data CreateMessageData(int type, MetaData metaData)
        {
            if (metaData == null)
            {
                return new Plain(new MetaData());
            }

            switch (type)
            {
                // The casts compare against the enum's numbers, which start at 1 (HeroXp = 1,
                // ArenaRankReward = 19).
                case (int)MessageType.HeroXp:
                case (int)MessageType.InventoryOverflow:
                case (int)MessageType.AchievementChest:
                case (int)MessageType.StoryQuestReward:
                case (int)MessageType.HotTime:
                case (int)MessageType.PurchaseItems:
                case (int)MessageType.DailyQuestsCompletedReward:
                case (int)MessageType.DailyQuestReward:
                    return new Localized(metaData);
                case (int)MessageType.FriendRequest:
                    return new ClientLocalized(metaData, "Message.FriendRequest", string.Empty);
                case (int)MessageType.FriendRequestAccepted:
                    return new Friend(metaData, "Message.FriendRequestAccepted", "Label.FriendAdded");
                case (int)MessageType.FriendDeleted:
                    return new Friend(metaData, "Message.FriendDeleted", "Label.FriendRemoved");
                case (int)MessageType.DungeonFirstTimeReward:
                    return new ClientLocalized(metaData, "Message.FirstTimeDungeonIsHere", string.Empty);
                case (int)MessageType.LevelUp:
                    return new ClientLocalized(metaData, "Message.LevelUp", "Title.LevelUp");
                case (int)MessageType.ArenaWaveReward:
                    return new ArenaWave(metaData);
                case (int)MessageType.ArenaRankReward:
                    return new ArenaRank(metaData);
            }
            return new Plain(metaData);
        }

        /// <summary>
        /// Colors every widget in the list with the message color, and leaves them as they are only
        /// when that color equals white.
        /// </summary>
        public static void ApplyTintToWidgets(List<UIWidget> background, MessageType type)
        {
            Color col = GetMessageColor(type);
            if (col != Color.white)
            {
                foreach (UIWidget widget in background)
                {
                    widget.color = col;
                }
            }
        }

        /// <summary>
        /// The type is ignored, so every message gets the same background color.
        /// </summary>
        public static Color GetMessageColor(MessageType type)
        {
            return BackgroundColor;
        }

        /// <summary>
        /// Returns the first match in the order GetMessages enumerates, or null if none match.
        /// </summary>
        public static Message FindFirstMessageOfType(MessageType type)
        {
            foreach (KeyValuePair<int, Message> mail in ObjectManagerHub.Instance.MessageManager.GetMessages())
            {
                if (mail.Value.GetMessageType() == type)
                {
                    return mail.Value;
                }
            }
            return null;
        }

        public static List<Message> GetMessagesOfType(MessageType type)
        {
            List<Message> list = new List<Message>();
            foreach (KeyValuePair<int, Message> mail in ObjectManagerHub.Instance.MessageManager.GetMessages())
            {
                if (mail.Value.GetMessageType() == type)
                {
                    list.Add(mail.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// "Unclaimed" here means not yet read; the filter runs in one pass over the manager's
        /// messages.
        /// </summary>
        public static List<Message> GetUnclaimedMessagesOfType(MessageType type)
        {
            List<Message> list = new List<Message>();
            foreach (KeyValuePair<int, Message> mail in ObjectManagerHub.Instance.MessageManager.GetMessages())
            {
                if (mail.Value.GetMessageType() == type && !mail.Value.IsRead())
                {
                    list.Add(mail.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// Gives the same result as GetUnclaimedMessagesOfType, but in two passes: it builds the
        /// full list of the type first and then drops read messages.
        /// </summary>
        public static List<Message> FilterUnclaimedMessages(MessageType type)
        {
            List<Message> list = new List<Message>();
            foreach (Message message in GetMessagesOfType(type))
            {
                if (!message.IsRead())
                {
                    list.Add(message);
                }
            }
            return list;
        }

        /// <summary>
        /// Despite the name, this calls Delete on each message of the type instead of flagging it
        /// as read.
        /// </summary>
        public static void MarkMessagesRead(MessageType type)
        {
            foreach (Message message in GetMessagesOfType(type))
            {
                message.Delete();
            }
        }

        /// <summary>
        /// Messages are hidden by default. The four listed types are always visible, LevelUp stays
        /// hidden unless it carries the level-up attachment (code 8), and DailyQuestReward hides
        /// once read.
        /// </summary>
        public static bool IsMessageHidden(Message msg)
        {
            MessageType type = msg.GetMessageType();
            switch (type)
            {
                case MessageType.FriendDeleted:
                case MessageType.DailyQuestsCompletedReward:
                case MessageType.StoryQuestReward:
                case MessageType.NewQuest:
                    return false;
                case MessageType.LevelUp:
                    return !HasLevelUpFlag(msg);
                case MessageType.DailyQuestReward:
                    return msg.IsRead();
            }
            return true;
        }

        /// <summary>
        /// ArenaRankReward returns the message's own title without localization. ArenaWaveReward
        /// and every other type resolve a fixed key through LocaUtil.
        /// </summary>
        public static string GetMessageTitle(Message msg)
        {
            string str = string.Empty;
            switch (msg.GetMessageType())
            {
                case MessageType.ArenaWaveReward:
                    str = "Label.ArenaWave";
                    break;
                case MessageType.ArenaRankReward:
                    // This return skips the LocaUtil lookup below, so the title is shown as
                    // received.
                    return msg.GetTitle();
                default:
                    str = "Label.GM";
                    break;
            }
            return LocaUtil.GetText(str);
        }

        /// <summary>
        /// ArenaWaveReward reuses the message title as its body, ArenaRankReward builds a rank
        /// sentence, and all other types get the generic key.
        /// </summary>
        public static string GetMessageBody(Message msg)
        {
            string str = string.Empty;
            MessageType type = msg.GetMessageType();
            if (type == MessageType.ArenaWaveReward)
            {
                return msg.GetTitle();
            }
            if (type == MessageType.ArenaRankReward)
            {
                string textKey = "Label.TopXthDay";
                string[] messageArray = new string[2];
                messageArray[0] = "##top";
                // Adding 1 to the stored rank shows it one-based: a stored rank of 0 displays as
                // 1.
                int arg = msg.GetData<int>("rank") + 1;
                messageArray[1] = TextUtil.FormatInteger(arg);
                // The placeholder "##top" and the formatted rank are passed together as the
                // arguments for the localized text.
                return LocaUtil.GetText(textKey, messageArray);
            }
            switch (type)
            {
                default:
                    str = "Label.GM";
                    break;
            }
            return LocaUtil.GetText(str);
        }

        /// <summary>
        /// Only AchievementChest gets a footer text; every other type passes an empty key to
        /// LocaUtil.
        /// </summary>
        public static string GetMessageFooter(Message msg)
        {
            string str = string.Empty;
            MessageType type = msg.GetMessageType();
            if (type == MessageType.AchievementChest)
            {
                return LocaUtil.GetText("Label.Achievements");
            }
            str = string.Empty;
            return LocaUtil.GetText(str);
        }

        /// <summary>
        /// Quest rewards can never be dismissed, and LevelUp can be dismissed only when it lacks
        /// the level-up attachment. This mirrors the LevelUp rule in IsMessageHidden.
        /// </summary>
        public static bool IsDismissable(Message msg)
        {
            switch (msg.GetMessageType())
            {
                case MessageType.StoryQuestReward:
                case MessageType.DailyQuestReward:
                    return false;
                case MessageType.LevelUp:
                    return !HasLevelUpFlag(msg);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Looks up the per-type lifetime in days from player settings and converts it to seconds;
        /// for example, 7 days gives 604800. Negative settings such as -1 pass through unchanged,
        /// and types missing from the table get the 30-day constant.
        /// </summary>
        public static int GetExpirySeconds(MessageType type)
        {
            if (ObjectManagerHub.Instance.Static.PlayerSettings.MessageCounts.ContainsKey(type))
            {
                int days = ObjectManagerHub.Instance.Static.PlayerSettings.MessageCounts[type];
                if (days > -1)
                {
                    return days * LifeTime1Day;
                }
                return days;
            }
            return LifeTimeForever;
        }

        public static void SetSorting(Sorting sorting)
        {
            _sorting = sorting;
        }

        /// <summary>
        /// Normal mode leaves the list in its current order; Tutorial sorts it in place with
        /// TutorialSort.
        /// </summary>
        public static void SortMessages(ref List<Message> messages)
        {
            switch (_sorting)
            {
                case Sorting.Normal:
                    break;
                case Sorting.Tutorial:
                    messages.Sort(TutorialSort);
                    break;
            }
        }

        /// <summary>
        /// Always returns null, so the loot bundle pickup receives no request mesh.
        /// </summary>
        public static Common.UI.Dialogs.BundlePickupData.RequestMesh GetPickupRequestMesh(Message msg)
        {
            return null;
        }

        /// <summary>
        /// For arena waves, the wave is clamped to 1–3 and the prefab for that tier is tried,
        /// moving up to higher tiers until one loads. For example, wave 5 tries only tier 3, and
        /// wave 0 tries tiers 1, 2 and 3. If nothing loads, the result is null.
        /// </summary>
        private static GameObject GetEmblemOfMessage(Message msg)
        {
            MessageType type = msg.GetMessageType();
            if (type == MessageType.ArenaWaveReward)
            {
                int num = Mathf.Clamp(msg.GetData<int>("wave"), 1, 3);
                GameObject original = null;
                while (num <= 3 && original == null)
                {
                    original = ResourceUtil.Load<GameObject>(string.Format("Gui3D/Bundle/Live/live_rank_{0}_fg", num), false);
                    num++;
                }
                return original;
            }
            if (type == MessageType.ArenaRankReward)
            {
                return ResourceUtil.Load<GameObject>("Gui3D/Bundle/Friendship/fo_tier_medal_bronze", false);
            }
            return null;
        }

        /// <summary>
        /// Every emblem is flipped except the arena wave one.
        /// </summary>
        private static bool NeedsEmblemFlip(Message msg)
        {
            if (msg.GetMessageType() == MessageType.ArenaWaveReward)
            {
                return false;
            }
            return true;
        }

        public static Common.UI.Dialogs.BundlePickupData.RequestMesh GetPickupRequestMeshSecondary(Message msg)
        {
            return null;
        }

        /// <summary>
        /// Checks for attachment code 8, which CreateAttachment maps to LevelUpAttachment.
        /// </summary>
        public static bool HasLevelUpFlag(Message msg)
        {
            return msg.HasAttachmentType(8);
        }

        /// <summary>
        /// PickupMode.New shows the generic pickup with title, body, emblem and flip. Any other
        /// mode shows the loot bundle with title and footer; both mesh helpers it uses return null.
        /// </summary>
        public static void ShowPickupBundle(Message msg, Loot loot, PickupMode mode)
        {
            PickupMode mode2 = mode;
            if (mode2 != PickupMode.New)
            {
                BundleUtil.ShowBundlePickupForLoot(loot, GetMessageTitle(msg), GetMessageFooter(msg), true, GetPickupRequestMesh(msg), GetPickupRequestMeshSecondary(msg));
                return;
            }
            BundleUtil.ShowGenericPickup(GetMessageTitle(msg), GetMessageBody(msg), GetEmblemOfMessage(msg), loot, NeedsEmblemFlip(msg));
        }

        /// <summary>
        /// Ordering used by tutorial sorting. Equal types compare as 0, AchievementChest sorts
        /// before everything else, and other types sort by ascending enum value. For example,
        /// AchievementChest (3) comes before HeroXp (1), which comes before LevelUp (15).
        /// </summary>
        private static int TutorialSort(Message msgA, Message msgB)
        {
            if (msgA.GetMessageType() == msgB.GetMessageType())
            {
                return 0;
            }
            if (msgA.GetMessageType() == MessageType.AchievementChest)
            {
                return -1;
            }
            if (msgB.GetMessageType() == MessageType.AchievementChest)
            {
                return 1;
            }
            if (msgA.GetMessageType() < msgB.GetMessageType())
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// The numbers start at 1 and rise by one in declaration order; CreateMessageData and
        /// TutorialSort depend on these values.
        /// </summary>
        public enum MessageType
        {
            HeroXp = 1,
            InventoryOverflow,
            AchievementChest,
            GameMaster,
            StoryQuestReward,
            NewQuest,
            DungeonKeyGift,
            DungeonFirstTimeReward,
            FriendRequest,
            FriendRequestAccepted,
            FriendDeleted,
            HotTime,
            PurchaseItems,
            BatchMessage,
            LevelUp,
            DailyQuestsCompletedReward,
            DailyQuestReward,
            ArenaWaveReward,
            ArenaRankReward
        }

        public enum Sorting
        {
            Normal,
            Tutorial
        }
    }
}
