/*
 * Account, region and dialog checks plus badge notices. User checks compare the account name
 * stored in PlayerPrefs, under the SDK's device account key, against fixed strings. Shop dialog
 * checks combine dialog type with that user check or the current language. The three notice
 * methods differ only in the string table entry and the item type whose asset bundle path is used
 * for the badge.
 */
#pragma warning disable 1591
using UnityEngine;
using WELVIVIK;
using GameDataEditor;
using Newtonsoft.Json.Linq;
using Common.ObjectManager;

namespace Common.Util
{
    public static class ToyUtil
    {
        /// <summary>Opens the title part of a shop dialog's path.</summary>
        public const string OPEN_QUATE = "(";

        public static bool IsJapaneseRegion()
        {
            // Compares the SDK client's country code exactly, so the case must match.
            return ToySdk.ToyClient.Country == "JP";
        }

        public static bool IsDefaultUser()
        {
            // True only for one fixed account name.
            return GetCurrentUserName() == "gagnamprod@highrise.cyletix.com";
        }

        public static string GetCurrentUserName()
        {
            return PlayerPrefs.GetString(ToySdk.ToyClient.DeviceAccountKey);
        }

        public static bool IsRestrictedUser()
        {
            // Returns true only for the two listed account names; any other stored name, including
            // an empty one, is not restricted.
            switch (GetCurrentUserName())
            {
                case "gagnamprod@highrise.cyletix.com":
                case "realkogn@highrise.cyletix.com":
                    return true;
            }

            return false;
        }

        public static bool IsFeatureDisabled()
        {
            // Always returns false.
            return false;
        }

        public static void SetPlayerPrefInt(int value)
        {
            // Overwrites the single stored value under PrefKeys.PREFKEY_BIG_TUTO.
            PlayerPrefs.SetInt(PrefKeys.PREFKEY_BIG_TUTO, value);
        }

        public static int GetDefaultLimit()
        {
            return 20;
        }

        public static void SendRewardNotice()
        {
            // Adds a badge with localized text and the asset bundle path of the item data for the
            // given Item_Type, looked up through the object manager hub.
            NPAccount.Instance.AddBadge(LocaUtil.Localize(Helpers.StringTable.GetString2(58696)), ObjectManagerHub.Instance.GDEDataManager.GetGDE<GDEItemData>((int)Item_Type.SHOP_BADGE_KAKAO).AssetBundlePath);
        }

        public static void SendSecondNotice()
        {
            NPAccount.Instance.AddBadge(LocaUtil.Localize(Helpers.StringTable.GetString2(58739)), ObjectManagerHub.Instance.GDEDataManager.GetGDE<GDEItemData>((int)Item_Type.SHOP_BADGE_NPWALKTALK).AssetBundlePath);
        }
        
        public static void SendThirdNotice()
        {
            NPAccount.Instance.AddBadge(LocaUtil.Localize(Helpers.StringTable.GetString2(58786)), ObjectManagerHub.Instance.GDEDataManager.GetGDE<GDEItemData>((int)Item_Type.SHOP_BADGE_TELECAM).AssetBundlePath);
        }

        public static bool IsShopOrStoreDialog(DIALOG_TYPE dialogType)
        {
            switch (dialogType)
            {
                case DIALOG_TYPE.SHOP_DIALOG:
                case DIALOG_TYPE.STORE_DIALOG:
                    {
                        // Both dialog types pass only for the default user or when the current
                        // language equals the default language; every other dialog type returns
                        // false.
                        return IsDefaultUser() || LocaUtil.Language == LocaUtil.DefaultLanguage;
                    }
            }

            return false;
        }

        public static bool IsSocialLogin()
        {
            // Only the two listed login types count as social logins.
            switch (NPAccount.Instance.GetLoginType())
            {
                case NPLoginType.NPLoginTypeFaceBook:
                case NPLoginType.NPLoginTypeGooglePlus:
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetShopDialogTitle(DIALOG_TYPE dialogType)
        {
            switch (dialogType)
            {
                case DIALOG_TYPE.SHOP_DIALOG:
                case DIALOG_TYPE.STORE_DIALOG:
                    {
                        // Returns the current language value for both dialog types, and an empty
                        // string for any other type.
                        return LocaUtil.Language;
                    }
            }

            return string.Empty;
        }

        public static string GetLoginTypeLabel(NPLoginType loginType)
        {
            // This label is used for every login type except NPLoginTypeGooglePlus.
            string result = "kakao";

            switch (loginType)
            { 
                case NPLoginType.NPLoginTypeGooglePlus:
                {
                    result = "google";
                    break;
                }
            }
            
            return result;
        }
    }
}
