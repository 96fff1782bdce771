using Common.Item;
using Common.ObjectManager;
using Game.Skill;
using Newtonsoft.Json.Linq;

namespace Village.UI.LibraryUI
{
	/// <summary>
	/// A skill card of the library that a book opens: dropped on the locked card, the books its
	/// first level asks for open the skill ("skill/up_skill"). Given no skill, the card shows the
	/// one its dialog's book teaches.
	/// </summary>
	public class LockableLibrarySkillReference : LibrarySkillReference
	{
		public const string Command = "skill/up_skill";

		protected override void Start()
		{
			LibraryData library = UIExtension.GetRootUIObject(this).GetComponent<LibraryData>();
			if (this.skillDescription == null && library != null && library.GetData() != null)
			{
				foreach (SkillDescription skill in ObjectManagerHub.Instance.Static.SkillInfo.SkillBlueprintList())
				{
					if (skill.unlockItemId == library.GetData().dataId)
					{
						SetSkill(skill);
					}
				}
			}
			base.Start();
		}

		public bool IsUnlocked()
		{
			return this.skillData != null && this.skillData.level > 0;
		}

		/// <summary>
		/// Asks to open the skill; false, and nothing asked, while the backpack holds fewer books
		/// than its first level costs.
		/// </summary>
		public bool TryToUnlock()
		{
			if (this.skillDescription == null || Books() < BookCost())
			{
				return false;
			}
			Server.GameServer.Send(Command, new JObject { { "id", this.skillDescription.id } }, OnUnlocked);
			return true;
		}

		/// <summary>
		/// An opened skill takes its books out of the backpack and shows its first level.
		/// </summary>
		private void OnUnlocked(JObject answer)
		{
			if (answer.Value<bool>("result"))
			{
				ObjectManagerHub.Instance.InventoryManager.GetInventory().SubstractByCategoryAndFix(this.skillDescription.unlockItemId, BookCost(), false);
				this.skillData.level = 1;
				UpdateData();
				ObjectManagerHub.Instance.SkillManager.RaiseEvent(new Common.EventManagement.SkillEvent(Common.EventManagement.SKILL_EVENT_TYPE.UNLOCKED));
				Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.SkillEvent(Common.EventManagement.SKILL_EVENT_TYPE.UPGRADE));
			}
		}

		private int Books()
		{
			return ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(this.skillDescription.unlockItemId);
		}

		private int BookCost()
		{
			return this.skillDescription.levels[0].unlockCost;
		}
	}
}
