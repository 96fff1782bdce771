using System;
using System.Collections.Generic;
using Matrix;
using Newtonsoft.Json.Linq;
using Common.EventManagement;
using WELVIVIK;

namespace Common.Social
{
    /// <summary>
    /// Receives the players found by a search.
    /// </summary>
    public delegate void UserSearchFinishedCallback(List<Player> searchResults);

    /// <summary>
    /// The player's social network (the platform account's friends): the login type it was
    /// reached with, and the friends the account's network lists.
    /// </summary>
    public class SocialManager
    {
        /// <summary>How many friends one request lists.</summary>
        public const int FriendsPerRequest = 20;

        public NPLoginType loginType
        {
            get { return NPAccount.Instance.GetLoginType(); }
        }

        /// <summary>
        /// Asks the platform account for its network's friends; an account with no social
        /// network lists none.
        /// </summary>
        public void GetFriends(Action<List<SocialPlayer>> callback)
        {
            NPAccount.Instance.RequestSnsFriends(FriendsPerRequest, string.Empty, new FriendsListener(callback));
        }

        private class FriendsListener : INPListener
        {
            private readonly Action<List<SocialPlayer>> callback;

            public FriendsListener(Action<List<SocialPlayer>> callback)
            {
                this.callback = callback;
            }

            public void OnResult(NPResult result)
            {
                List<SocialPlayer> friends = new List<SocialPlayer>();
                SimpleJSON.JSONArray list = result.err == 0 ? result.resultJSON["results"]["friends"] as SimpleJSON.JSONArray : null;
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        SimpleJSON.JSONNode friend = list[i];
                        friends.Add(new SocialPlayer(friend["id"], friend["name"], friend["level"], friend["icon"]));
                    }
                }
                callback(friends);
            }
        }
    }
}
