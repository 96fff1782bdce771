using System.Collections.Generic;
using Common.Item;
using Common.Material;
using Common.UI.FSM;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// One tile of a reward list: an item's icon (with its power for equipment) or another
	/// reward's icon, with name, amount and badge. Its mode shows the widgets of the kind of reward
	/// (GenericRewardDisplayHelper fills and sets them up).
	/// </summary>
	public class GenericRewardDisplay : MonoBehaviour
	{
		public enum Mode
		{
			Empty,
			Item,
			Generic
		}

		public ItemIcon itemIcon;
		public UISprite icon;
		public UIWidget itemPowerBg;
		public GenericLootBadge badge;
		public UILabel genericAmount;
		public UILabel genericName;

		/// <summary>The atlases searched, in order, for a reward icon the icon's atlas lacks.</summary>
		public List<UIAtlas> atlasSearchOrder = new List<UIAtlas>();

		public StateMachine stateMachine = new StateMachine();

		private bool modesSet;

		private void Awake()
		{
			SetupModes();
		}

		private void SetupModes()
		{
			if (!modesSet)
			{
				modesSet = true;
				this.RefreshDisplay();
			}
		}

		/// <summary>
		/// Shows the reward; null shows the empty tile.
		/// </summary>
		public void Set(GenericLoot loot)
		{
			SetupModes();
			this.ClearDisplay();
			if (loot == null)
			{
				stateMachine.ChangeState(Mode.Empty);
				return;
			}
			Common.Item.Item item = loot.GetItem();
			if (item is EquipableItem)
			{
				stateMachine.ChangeState(Mode.Item);
				this.SetEquipableReward(loot);
			}
			else if (item != null)
			{
				stateMachine.ChangeState(Mode.Item);
				this.SetItemReward(loot);
			}
			else
			{
				stateMachine.ChangeState(Mode.Generic);
				this.SetGenericReward(loot);
			}
		}
	}
}
