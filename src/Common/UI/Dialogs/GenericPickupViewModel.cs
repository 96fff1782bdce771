using Common.ObjectManager;
using Common.UI.Elements;
using Common.UI.FSM;
using Common.UI.Manager;
using UIManagement;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The generic pickup screen (GENERIC_PICKUP_UI): the reward's emblem moves in and waits for
	/// a tap, opens to show the rewards, and a second tap collects them into the inventory and
	/// closes the screen (the states GenericPickupHelper configures).
	/// </summary>
	public class GenericPickupViewModel : ViewModel, IHistory
	{
		public enum State
		{
			Idle,
			MoveIn,
			TapToContinue,
			Open,
			MoveOut,
			TapToRewards,
			CollectRewards
		}

		public StateMachine stateMachine = new StateMachine();

		public UILabel primaryLabel;

		public UILabel secondaryLabel;

		public Transform emblemParent;

		public GameObject rewardContainer;

		public GameObject banner;

		public UITweener zoomChest;

		public UITweener moveChest;

		public UITweener bannerScale;

		public UITweener rewardScale;

		public Animation animateChest;

		public string animationName;

		public UIButton tapToContinue;

		public UILabel tapToContinueLabel;

		public UIWidget tapToContinueWidget;

		public GameObject inventoryFull;

		private GenericPickupData data;

		private bool collected;

		public override void InitViewModel()
		{
			data = GetComponent<GenericPickupComponent>().GetData();
			primaryLabel.text = data.primaryText;
			secondaryLabel.text = data.secondaryText;
			if (data.rewardObject != null)
			{
				data.rewardObject.transform.parent = emblemParent;
			}
			EventDelegate.Add(tapToContinue.onClick, OnTap);
			GenericPickupHelper.ConfigureStates(this);
			stateMachine.ChangeState(State.Idle);
		}

		/// <summary>
		/// A tap opens the emblem while it waits, and collects the rewards once they show.
		/// </summary>
		private void OnTap()
		{
			if (State.TapToContinue.Equals(stateMachine.GetCurrentState()))
			{
				stateMachine.ChangeState(State.Open);
			}
			else if (State.TapToRewards.Equals(stateMachine.GetCurrentState()))
			{
				stateMachine.ChangeState(State.CollectRewards);
			}
		}

		/// <summary>
		/// Whether the backpack is full, so the inventory-full note shows with the rewards.
		/// </summary>
		public bool ShowInventoryFull()
		{
			return !ObjectManagerHub.Instance.InventoryManager.GetInventory().hasEnoughInventorySpace();
		}

		/// <summary>
		/// The rewards go into the wallet and the backpack, once; each currency flies in from the
		/// rewards to its meter, one after the other, and the meters then show the wallet.
		/// </summary>
		public void AddToInventory()
		{
			if (!collected && data.loot != null)
			{
				collected = true;
				ObjectManagerHub.Instance.InventoryManager.IntegrateLoot(data.loot);
				foreach (Common.Material.Currency currency in data.loot.GetCurrencies())
				{
					GameObject source = NGUITools.AddChild(ObjectManagerHub.Instance.DialogManager.GetHudSecondary());
					CurrencyCollectAnimation flyIn = CurrencyCollectAnimation.Create(source);
					// Each arriving unit added one to its meter; once it is in, the meters read the wallet.
					flyIn.onFinished = () =>
					{
						Destroy(source);
						ObjectManagerHub.Instance.DialogManager.Quantities.RefreshValues();
					};
					flyIn.Play(rewardContainer.transform.position, currency.id, currency.amount, null);
				}
			}
		}

		public void OnHistoryBack()
		{
			this.CloseDialogForObject(string.Empty);
		}
	}
}
