using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Material
{
	/// <summary>
	/// Unlocks one of the active hero's traits for the trait's price in gold ("unlockHeroTrait")
	/// once the hero has the level for it; the server's answer is the hero with the trait
	/// unlocked.
	/// </summary>
	public class HeroTraitUnlocker : CreateableFromMaterial
	{
		public const string Command = "unlockHeroTrait";

		private readonly int traitId;

		private HeroData unlocked;

		public HeroTraitUnlocker(int traitId)
		{
			this.traitId = traitId;
			HeroTraitBlueprint blueprint = (HeroTraitBlueprint)ObjectManagerHub.Instance.Static.HeroTraitFactory.GetBlueprint(traitId);
			materials.currencies.Add(new Currency(CURRENCY_IDs.GOLD, blueprint.unlockCost));
		}

		/// <summary>
		/// The active hero must have reached the level that opens the trait's pool.
		/// </summary>
		public override bool CanUpgrade()
		{
			foreach (HeroTrait trait in new Traits(ObjectManagerHub.Instance.HeroManager.GetActiveHero().getHeroData().traits).GetHeroTraits())
			{
				if (trait.id == traitId)
				{
					return ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetLevel() >= trait.GetLevelToUnlock();
				}
			}
			return false;
		}

		public override void SendUpgradeRequest()
		{
			JObject payload = new JObject();
			payload.Add("id", ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetID());
			payload.Add("trait_id", traitId);
			Server.GameServer.Send(Command, payload, ServerMatrixResponseParser, Server.RequestType.Normal, ServerMatrixResponseParser);
		}

		public override bool TryParseResponse(JObject data)
		{
			unlocked = data["hero"] == null ? null : data["hero"].ToObject<HeroData>(JSONUtil.Settings);
			return unlocked != null;
		}

		/// <summary>
		/// The price leaves the wallet and the hero takes its new traits.
		/// </summary>
		public override void Execute()
		{
			ObjectManagerHub.Instance.InventoryManager.PayMaterials(this);
			Hero.Hero hero = ObjectManagerHub.Instance.HeroManager.FindHeroById(unlocked.id);
			hero.getHeroData().traits = unlocked.traits;
			hero.applyStats(true);
			Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.HeroTraitUnlockedEvent());
			base.Execute();
		}
	}
}
