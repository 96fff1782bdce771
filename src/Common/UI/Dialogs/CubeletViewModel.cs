/*
 * Drives a dialog that converts cubelets of one star tier into the next tier of the same base
 * cubelet, paid for in gold. InitViewModel reads the source item from a sibling CubeletConvertData
 * component, builds the target item one star higher, wires the buttons and subscribes to
 * CubeletEvent. OnDestroy removes that subscription. Every CubeletEvent refreshes the labels
 * through UpdateState, and a CONVERT event also plays a sound and restarts the particle systems,
 * which a delayed call later hides.
 */
using UnityEngine;

using Common;
using Common.Util;
using Common.EventManagement;
using Common.Item;
using Common.UI.Manager;
using UIManagement;


namespace Common.UI.Dialogs
{
	public class CubeletViewModel : ViewModel, IHistory
	{
		public UIButton closeButton;
		public UIButton convertButton;

		public UILabel header;

		public UILabel leftTier;
		public UILabel rightTier;

		public UILabel leftAmount;
		public UILabel rightAmount;
		public UILabel minusAmount;
		public UILabel plusAmount;

		public UI.Elements.ModelDisplay leftDisplay;
		public UI.Elements.ModelDisplay rightDisplay;

		public UILabel description;
		public GameObject particles;

		private CubeletItem _from;
		private CubeletItem _to;
		private CubeletConvertData _data;

		
		public override void InitViewModel()
		{
			_data = GetComponent<CubeletConvertData>();

            EventDelegate.Add(closeButton.onClick, OnHistoryBack);
            EventDelegate.Add(convertButton.onClick, ConvertCubelets);

			Events.Instance.AddListener<CubeletEvent>(OnCubelet);

			_from = _data.GetData();
            // The target is the same base cubelet one star above the source; a 2-star source
            // resolves the item id for star 3 and creates that item.
            _to = (CubeletItem)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(InventoryManager.GetCubeletItemId(_from.BaseCubeletID(), _from.GetStar() + 1));

			// Init the displays.
			leftDisplay.SetItem(_from);
			rightDisplay.SetItem(_to);

			UpdateState();

			// The button starts enabled only when gold covers the price, which is keyed on the
			// target's star rather than the source's.
			convertButton.isEnabled = ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(CURRENCY_IDs.GOLD, CubeletsUtil.CreateCubeletGoldPrice(_to.GetStar()).amount);

			// Set the description text.
			description.text = LocaUtil.Get("querycubelet", "_num", TextUtil.FormatInteger(Cubelets.TIER_SHIFTING_FACTOR));
		}


		private void UpdateState()
		{
			header.text = LocaUtil.Get(CubeletsUtil.BuildCubeletKeyName(_from.BaseCubeletID()));

			leftTier.text = CubeletsUtil.FormatTierLabel(_from.GetStar());
            rightTier.text = CubeletsUtil.FormatTierLabel(_to.GetStar());

			leftAmount.text = TextUtil.FormatCount(ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(_from.dataId));
            rightAmount.text = TextUtil.FormatCount(ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(_to.dataId));

			// The minus and plus labels show the ratio: TIER_SHIFTING_FACTOR source cubelets are
			// spent for one target cubelet.
			minusAmount.text = TextUtil.FormatFloat(-Cubelets.TIER_SHIFTING_FACTOR, 0, 1, true);
			plusAmount.text = TextUtil.FormatFloat(1f, 0, 1, true);
		}


		/// <summary>
		/// Counts are refreshed for every cubelet event type, while effects run only for CONVERT.
		/// </summary>
		private void OnCubelet(CubeletEvent e)
		{
			UpdateState();

			switch(e.type)
			{
				case CUBELET_EVENT_TYPE.CONVERT:
					OnConvert();
					break;
			}
		}


		public void ConvertCubelets()
		{

			// Gold is checked again at click time; if that passes, a false result from the
			// inventory conversion shows the tier popup with the current source count.
			if(!ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(CURRENCY_IDs.GOLD, CubeletsUtil.CreateCubeletGoldPrice(_to.GetStar()).amount))
			{
				CubeletsUtil.ShowCubeletErrorPopup();
			}
            else if(!ObjectManager.ObjectManagerHub.Instance.InventoryManager.ConvertCubelets(_from.BaseCubeletID(), _from.GetStar(), _to.GetStar(), Cubelets.TIER_SHIFTING_FACTOR))
            {
                 CubeletsUtil.ShowCubeletTierPopup(ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(_from.dataId));
            }
		}


        public void OnHistoryBack()
        {
            UIExtension.CloseDialogForObject(this, string.Empty);
        }


		private void OnConvert()
		{
			if(particles != null)
			{
				// SFX.
                ObjectManager.ObjectManagerHub.Instance.SFXM.PlayExclusiveLibrarySound(Game.Audio.SoundEffectType.UIPickupCubelet, Vector3.zero, Game.Audio.SoundChannelType.UI, 0.2f);

				// Particles.
				particles.SetActive(true);
				// Passing true includes inactive children, and resetting time to zero restarts
				// systems still playing from an earlier conversion.
				ParticleSystem[] children = GetComponentsInChildren<ParticleSystem>(true);

				for(int i = 0; i < children.Length; ++i)
				{
					ParticleSystem ps = children[i];
					ps.time = 0f;
					ps.Play();
				}

				// DisableParticles checks for null because the particle object may be gone by the
				// time this delayed call fires.
				Invoker.Invoke(DisableParticles, 4.9f);
			}
		}


		private void DisableParticles()
		{
			if(particles != null)
			{
                particles.SetActive(false);
            }
		}


		void OnDestroy()
		{
			// Pairs with the AddListener in InitViewModel so events stop reaching this destroyed
			// dialog.
			Events.Instance.RemoveListener<CubeletEvent>(OnCubelet);
		}
	}
}
