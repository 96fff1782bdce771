/*
 * A panel of action buttons for one chosen player. A name or GUID selects the player, either from
 * the friend cache or through a server fetch. UpdateButtons then shows the Add, Remove or Whisper
 * buttons that fit the friend state and hides the panel when none apply. Friend events from the
 * FriendManager dispatcher show popups or trigger a refresh. The listener added in Start is
 * removed in OnDestroy.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Common.Util;
using Common.Social;
using Common.EventManagement;
using Common.ObjectManager;
using Server;
using UnityEngine;

namespace Common.UI.Dialogs
{
	public class PlayerOptions : MonoBehaviour
	{
        #region Vars

	    /// <summary>
	    /// Laid out again after buttons are shown or hidden, so the visible ones close up.
	    /// </summary>
	    public UIGrid buttonGrid;
        public UIPanel childPanel;
        /// <summary>
        /// Inspector list pairing each button with the action it triggers.
        /// </summary>
        public List<ButtonBinding> buttons = new List<ButtonBinding>();
        public UILabel selectedPlayer;

        /// <summary>
        /// The pending server fetch, kept so a newer selection can cancel it.
        /// </summary>
        private Request _userRequest;
        private Player _selectedPlayer;

        private ChatUIController _chatController;

        

        private void Start()
        {
            // Whisper needs the ChatUIController found here, so this panel must sit under one in
            // the hierarchy.
            _chatController = NGUITools.FindInParents<ChatUIController>(gameObject);
            //watch for friend updates
            ObjectManagerHub.Instance.FriendManager.Dispatcher.AddListener<FriendEvent>(OnUsersChanged);
            
            // Each button is wired by its type. Bindings of the same type each get the same
            // handler.
            foreach (var b in buttons)
            {
                switch(b.type)
                {
                    case ButtonType.Add:
                        EventDelegate.Add(b.button.onClick, OnAdd);
                        break;
                    case ButtonType.Remove:
                        EventDelegate.Add(b.button.onClick, OnRemove);
                        break;
                    case ButtonType.Whisper:
                        EventDelegate.Add(b.button.onClick, OnWhisper);
                        break;
                    case ButtonType.Block:
                        EventDelegate.Add(b.button.onClick, OnBlock);
                        break;
                    case ButtonType.Gift:
                        EventDelegate.Add(b.button.onClick, OnGift);
                        break;
                    case ButtonType.Info:
                        EventDelegate.Add(b.button.onClick, OnInfo);
                        break;
                }
            }

            // No player is selected at start, so this first pass hides every button and the panel.
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            if (_selectedPlayer == null)
            {
                foreach (var button in buttons)
                {
                    button.button.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (var button in buttons)
                {
                    switch(button.type)
                    {
                        default:
                            // Gift, Block and Info buttons are always hidden while a player is
                            // selected.
                            button.button.gameObject.SetActive(false);
                            break;
                        case ButtonType.Add:
                            // Add shows only for a non-friend to whom no request has been sent
                            // yet.
                            button.button.gameObject.SetActive(!ObjectManagerHub.Instance.FriendManager.IsFriend(_selectedPlayer.GetPlayerGuid()) && !ObjectManagerHub.Instance.FriendManager.HaveISentRequest(_selectedPlayer.GetPlayerGuid()));
                            break;
                        case ButtonType.Remove:
                            // Remove shows only while a sent request is still pending, never for
                            // an existing friend.
                            button.button.gameObject.SetActive(!ObjectManagerHub.Instance.FriendManager.IsFriend(_selectedPlayer.GetPlayerGuid()) && ObjectManagerHub.Instance.FriendManager.HaveISentRequest(_selectedPlayer.GetPlayerGuid()));
                            break;
                        case ButtonType.Whisper:
                            // Whisper shows for any non-friend, with or without a pending request.
                            button.button.gameObject.SetActive(!ObjectManagerHub.Instance.FriendManager.IsFriend(_selectedPlayer.GetPlayerGuid()));
                            break;
                    }
                    
                }
            }
            
            //if all buttons are off, deactiate this panel.
            bool active = false;
            foreach (var button in buttons)
            {
                // The panel stays active if at least one button is on.
                active = active || button.button.gameObject.activeSelf;
            }
            childPanel.gameObject.SetActive(active);
            //if we are active, update the info
            if (active)
            {
                // Safe to read here, because a null selection turned every button off and kept
                // active false.
                selectedPlayer.text = _selectedPlayer.GetName();
            }
            //reposition the buttons
            buttonGrid.Reposition();
        }

	    public void SetPlayerName(string name)
	    {
	        // A null name clears the selection. Otherwise the cache is tried first.
	        if (name != null)
	        {
                //Check for a cached player.
                _selectedPlayer = ObjectManagerHub.Instance.FriendManager.FetchCachedPlayerData(name);

                //If we couldn't find them in the cache, try fetching them from the server.
                if (_selectedPlayer == null)
                {
                    //User not found in cache, fetch them from the server.
                    CancelUserRequest();
                    // Any earlier fetch is cancelled first, so only the latest name's reply is
                    // tracked.
                    _userRequest = ObjectManagerHub.Instance.FriendManager.FetchPlayerData(name, OnReceivedUser);				    
                }
	        }
	        else
	        {
                _selectedPlayer = null;
	        }
	        // While a fetch is pending, the selection is null and all buttons are hidden until
	        // OnReceivedUser refreshes them.
	        UpdateButtons();
	    }

        public void SetPlayerGUID(string guid)
        {
            // The selection is replaced by whatever the cache holds for this GUID, which may be
            // null.
            _selectedPlayer = ObjectManagerHub.Instance.FriendManager.FetchCachedPlayerDataByGuid(guid);
        }

        private void CancelUserRequest()
        {
            if(_userRequest != null)
            {
                //The game server cancel function will sometimes throw an exception and not make it past 'Ready' status.
                if (GameServer.IsReady)
                {
                    // Cancel is attempted only while the server reports ready. The handle is
                    // dropped either way.
                    GameServer.Cancel(_userRequest);
                }
            }
            _userRequest = null;
        }

        private void OnReceivedUser(JObject serverResponse)
        {
            var playerData = serverResponse[FriendManager.PLAYER_KEY];
            // A reply without the player key clears the selection.
            if (playerData != null)
            {
                var data = playerData.ToObject<PlayerData>();
                _selectedPlayer = new Player(data);
            }
            else
            {
                _selectedPlayer = null;
            }
            _userRequest = null;
            // The buttons are refreshed for the fetched player, or hidden if none was returned.
            UpdateButtons();
        }

        private void OnAdd()
        {
            ObjectManagerHub.Instance.FriendManager.RequestFriend(_selectedPlayer.GetPlayerGuid());
        }

        private void OnRemove()
        {
            // The confirmation popup is placed at the root panel's depth, and OnRemoveConfirmed is
            // passed as its callback.
            PopUpUtil.ShowTwoButtonPopUp("Remove Friend", "Are you sure you want to remove this friend from your list?", null,
                OnRemoveConfirmed, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Yes, PopUpUtil.ButtonType.No, true, true, null,
                UIExtension.GetRootUIObject(this).GetComponent<UIPanel>().depth);
        }

        private void OnRemoveConfirmed()
        {
            // The GUID is read before the selection is cleared, since RemoveFriend still needs it.
            string guid = _selectedPlayer.GetPlayerGuid();
            _selectedPlayer = null;
            ObjectManagerHub.Instance.FriendManager.RemoveFriend(guid);
        }

        private void OnWhisper()
        {
            // The selection can be null after a removal or a failed fetch, so this check guards
            // the call.
            if (_selectedPlayer != null)
            {
                _chatController.WhisperTo(_selectedPlayer.GetName());
            }
        }

        private void OnGift()
        {
        }

        private void OnBlock()
        {
        }

        private void OnInfo()
        {
        }

        private void OnUsersChanged(FriendEvent e)
	    {
	        switch (e.EventType)
	        {
                // A sent request and the friend limit each get a popup. Every other friend event
                // refreshes the buttons.
                case FriendEventType.FriendRequestSent:
	                PopUpUtil.ShowPopUp("Friend Added", "Friend Request Sent, they will be on your other players list until they accept", null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, UIExtension.GetRootUIObject(this).GetComponent<UIPanel>().depth);
	                break;
                case FriendEventType.MaxFriendsReached:
	                PopUpUtil.ShowPopUp("Friend Add Failed", "Max Friends Reached", null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, UIExtension.GetRootUIObject(this).GetComponent<UIPanel>().depth);
	                break;
                default:
	                UpdateButtons();
	                break;
	        }
	        
	    }

	    protected void OnDestroy()
	    {
            // Both are checked because the FriendManager or its dispatcher may already be gone
            // during teardown.
            if (ObjectManagerHub.Instance.FriendManager != null && ObjectManagerHub.Instance.FriendManager.Dispatcher != null)
            {
	            ObjectManagerHub.Instance.FriendManager.Dispatcher.RemoveListener<FriendEvent>(OnUsersChanged);
            }
	    }

        [System.Serializable]
        public class ButtonBinding
	    {
	        public ButtonType type;
            public UIButton button;
	    } 

        [System.Serializable]
	    public enum ButtonType
	    {
	        Add,
            Remove,
            Whisper,
            Gift,
            Block,
            Info
	    };

        #endregion
    }
}
