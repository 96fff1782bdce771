/*
 * Shows the player's social friends in a list with remote icons. InitViewModel wires the tab and
 * close buttons. Opening requests friends from SocialManager and fills the list in
 * OnFriendsReceived, while closing fills it with an empty list. A status label appears only while
 * the list has no entries.
 */
using Common.Social;
using System.Collections.Generic;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.UI.NGUI.List;
using Common.Util;
using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	public class SocialList : ViewModel
	{
		public GenericList list;
		public UISprite tabIcon;

		public UIButton socialTab;
		public GameObject friendsContainer;
		public UIButton closeButton;

		public UILabel status;

		public override void InitViewModel()
		{
			tabIcon.spriteName = ToyUtil.GetLoginTypeLabel(ObjectManagerHub.Instance.SocialManager.loginType);
			list.OnFormatCustom += OnFormatTexture;

			EventDelegate.Add(socialTab.onClick, UpdateFriendsAndOpen);
			EventDelegate.Add(closeButton.onClick, CloseList);

			// The tab's parent object, not just the button, is shown only for a social login.
			socialTab.gameObject.transform.parent.gameObject.SetActive(ToyUtil.IsSocialLogin());
		}

		private void UpdateFriendsAndOpen()
		{
			friendsContainer.SetActive(true);
			EnableStatusWithKey("Loading...");
			ObjectManagerHub.Instance.SocialManager.GetFriends(OnFriendsReceived);
		}

		private void CloseList()
		{
			// Passing an empty list clears the entries, so a later open starts with no old friends
			// and shows the loading text.
			OnFriendsReceived(new List<SocialPlayer>());
			friendsContainer.SetActive(false);
		}

		/// <summary>
		/// Callback for ObjectManagerHub.Instance.SocialManager.GetFriends
		/// </summary>
		private void OnFriendsReceived(List<SocialPlayer> socialFriends)
		{
			list.SetData(SocialListHelper.BuildEntries(socialFriends));
			EnableStatusWithKey("No friends online to join.");
		}

		private void OnFormatTexture(int index, int key, int state, GameObject go, string name, Dictionary<string, string> metaData)
		{
			UITexture sprite = go.GetComponent<UITexture>();
			if (sprite != null)
			{
				WWWTextureLoader wwwTextureLoader = go.GetComponent<WWWTextureLoader>();
				if (wwwTextureLoader == null)
				{
					wwwTextureLoader = go.AddComponent<WWWTextureLoader>();
				}
				// ICON_URL is filled by SocialListHelper.BuildEntries; the loader component is
				// added once per item object and reused after that.
				wwwTextureLoader.SetUrl(metaData["ICON_URL"]);
			}
		}

		private void EnableStatusWithKey(string locaKey)
		{
			// With entries present the label hides, so Loading... shows only when the list is
			// empty.
			if(list.GetEntryCount() > 0)
			{
				status.gameObject.SetActive(false);
			}
			else
			{
				status.gameObject.SetActive(true);
				status.text = LocaUtil.Get(locaKey);
			}
		}
	}
}
