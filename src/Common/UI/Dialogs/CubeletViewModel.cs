using UnityEngine;

using Common;
using Common.Util;
using Common.EventManagement;
using Common.Item;
using Common.UI.Manager;
using NCR = Common.Network.NetworkClientReactions;
using UIManagement;


namespace Common.UI.Dialogs
{
	/// <summary>
	/// Shows one cubelet tier next to the tier above it of the same type, and refreshes the owned
	/// counts on every cubelet event.
	/// </summary>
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

			ObjectManager.ObjectManagerHub.Instance.EventDispatcher.AddListener<CubeletEvent>(OnCubelet);

			_from = _data.GetData();
            // The target is always the source tier plus one, of the same type.
            _to = new CubeletItem(ObjectManager.ObjectManagerHub.Instance.AssetBundles.cubelets.GetCubelet(_from.type, _from.tier + 1));

			// Init the displays.
			leftDisplay.SetItem(_from);
			rightDisplay.SetItem(_to);

			UpdateState();

			UIUtil.SetColliderActive(convertButton.gameObject, CubeletsUtil.CreateCubeletGoldPrice(_to.tier));

			// Set the description text.
			description.text = LocaUtil.Get(Localize.querycubelet, Localize._num, TextUtil.FormatInteger(Cubelets.conversionCost));
		}


		private void UpdateState()
		{
			header.text = LocaUtil.Get(CubeletsUtil.BuildCubeletKeyName(_from.type));

			leftTier.text = CubeletsUtil.FormatTierLabel(_from.tier);
            rightTier.text = CubeletsUtil.FormatTierLabel(_to.tier);

			leftAmount.text = TextUtil.FormatCount(ObjectManager.ObjectManagerHub.Instance.Player.cubelets.GetCubeletAmount(_from.id));
            rightAmount.text = TextUtil.FormatCount(ObjectManager.ObjectManagerHub.Instance.Player.cubelets.GetCubeletAmount(_to.id));

			// The left side loses conversionCost cubelets and the right side gains exactly one.
			minusAmount.text = TextUtil.FormatFloat(-Cubelets.conversionCost, 0, 1, true);
			plusAmount.text = TextUtil.FormatFloat(1f, 0, 1, true);
		}


		private void OnCubelet(CubeletEvent e)
		{
			// Refresh on every cubelet event, not only CONVERT, so the counts stay current after
			// any change.
			UpdateState();

			switch(e.cubeletEventType)
			{
				case CubeletEventType.CONVERT:
					OnConvert();
					break;
			}
		}


		public void ConvertCubelets()
		{

			if(!ObjectManager.ObjectManagerHub.Instance.Player.cubelets.CanSell(_to.type, _to.tier, 1))
			{
				CubeletsUtil.ShowCubeletErrorPopup();
			}
            else if(!ObjectManager.ObjectManagerHub.Instance.Player.cubelets.CanConvert(_from.type, _from.tier, _to.tier, Cubelets.conversionCost))
            {
                 CubeletsUtil.ShowCubeletTierPopup(ObjectManager.ObjectManagerHub.Instance.Player.cubelets.GetCubeletAmount(_from.id));
            }
		}


        public void OnHistoryBack()
        {
            UIExtension.OpenDialogForObject(this, string.Empty);
        }


		private void OnConvert()
		{
			// Without a particles object, neither the sound nor the effect plays.
			if(particles != null)
			{
				// SFX.
                ObjectManager.ObjectManagerHub.Instance.SFXM.PlayExclusiveLibrarySound(Game.Audio.SoundEffectType.CUBELET_HATCH, Vector3.zero, Game.Audio.SoundChannelType.UI, 0.2f);

				// Particles.
				particles.SetActive(true);
				// Passing true also finds systems under inactive children. Resetting time restarts
				// a system still playing from an earlier conversion.
				ParticleSystem[] children = GetComponentsInChildren<ParticleSystem>(true);

				for(int i = 0; i < children.Length; ++i)
				{
					ParticleSystem ps = children[i];
					ps.time = 0f;
					ps.Play();
				}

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
			// Unregister so the dispatcher never calls into a destroyed dialog.
			ObjectManager.ObjectManagerHub.Instance.EventDispatcher.RemoveListener<CubeletEvent>(OnCubelet);
		}
	}
}
