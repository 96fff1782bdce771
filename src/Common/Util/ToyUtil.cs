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
        public static bool IsDefaultUser()
        {
            // The default account is identified by comparing the server string with a fixed
            // account value.
            return ObjectManager.ObjectManagerHub.m_Game.GetSingleServer().GetServer() == "gagnamprod@highrise.cyletix.com";
        }

        public static string GetCurrentUserName()
        {
            return ObjectManager.ObjectManagerHub.m_Game.GetSingleServer().GetServer();
        }

        public static bool IsRestrictedUser()
        {
            // Restricted covers the default account plus one other fixed value.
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
            return false;
        }

        public static void SetPlayerPrefInt(int value)
        {
            // Always writes the tutorial preference key.
            PlayerPrefs.SetInt(PrefKeys.PREFKEY_BIG_TUTO, value);
        }

        public static int GetDefaultLimit()
        {
            return 20;
        }

        public static void SendRewardNotice()
        {
            // Badge text comes from the string table, and the icon path from the matching
            // shop-badge item data.
            ObjectManagerHub.m_SNSManager.AddBadge(LocaUtil.Localize(Helpers.StringTable.GetString2(58696)), ObjectManager.ObjectManagerHub.m_GDEDataManager.GetGDE<GDEItemData>((int)Item_Type.SHOP_BADGE_KAKAO).AssetBundlePath);
        }

        public static void SendSecondNotice()
        {
            ObjectManagerHub.m_SNSManager.AddBadge(LocaUtil.Localize(Helpers.StringTable.GetString2(58739)), ObjectManager.ObjectManagerHub.m_GDEDataManager.GetGDE<GDEItemData>((int)Item_Type.SHOP_BADGE_NPWALKTALK).AssetBundlePath);
        }
        
        public static void SendThirdNotice()
        {
            ObjectManagerHub.m_SNSManager.AddBadge(LocaUtil.Localize(Helpers.StringTable.GetString2(58786)), ObjectManager.ObjectManagerHub.m_GDEDataManager.GetGDE<GDEItemData>((int)Item_Type.SHOP_BADGE_TELECAM).AssetBundlePath);
        }

        public static bool IsShopOrStoreDialog(DIALOG_TYPE dialogType)
        {
            // Only shop and store dialogs can pass, and only for the default account or English.
            switch (dialogType)
            {
                case DIALOG_TYPE.SHOP_DIALOG:
                case DIALOG_TYPE.STORE_DIALOG:
                    {
                        return IsDefaultUser() || LocaUtil.GetLanguageCode() == PrefLocalize.LANGUAGE_EN;
                    }
            }

            return false;
        }

        public static bool IsSocialLogin()
        {
            // Only Facebook and Google Plus count as social logins.
            switch (ObjectManagerHub.m_ProfileManager.GetLoginType())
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
                        // Returns the language code itself, not title text.
                        return LocaUtil.GetLanguageCode();
                    }
            }

            return string.Empty;
        }

        public static string GetLoginTypeLabel(NPLoginType loginType)
        {
            string result = "kakao";

            // Every type other than Google Plus, including Facebook, keeps the default label.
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
