/*
 * Contract for a platform account session that exposes login state, identity, access token, locale
 * and the available login types. It offers login, logout, session validation and refresh, friend
 * loading, account linking, and listener registration keyed by string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Social;
using WELVIVIK;

namespace Toy
{
    public interface INPAccountService
    {
        NPLoginType LoginType { get; }

        string AccountId { get; }

        string AccessToken { get; }

        string PlayerName { get; }

        bool IsLoggedIn { get; }

        string SessionId { get; }

        NPLocale Locale { get; }

        bool IsInitialized { get; }

        bool IsGuest { get; }

        List<NPLoginType> AvailableLoginTypes { get; }

        void Initialize();

        void GetFriends(Action<List<SocialPlayer>> onFriendsLoaded = null);

        /// <summary>
        /// All three optional arguments default to off: both callbacks are null and silent is
        /// false.
        /// </summary>
        void Login(NPLoginType loginType, Action onSuccess = null, Action onFailure = null, bool silent = false);

        void ValidateSession(Action onValid, Action onInvalid = null);

        void SetLoginType(NPLoginType loginType);

        void AddListener(string key, INPListener listener);

        void Logout();

        void OpenAccountMenu();

        void RefreshSession();

        void ReleaseListeners();

        void LinkAccount(string accountType, string accountToken);
    }
}
