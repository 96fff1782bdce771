using Common.ObjectManager;

using Newtonsoft.Json.Linq;
using Common.Util;

using Common.Material;
using Common.Item;
using UnityEngine;
using Helpers;


namespace Common.Hero
{
	public partial class HeroDrafting : CreateableFromMaterial
	{
		private RerollHero rerollHero;
		private DraftHero draftHero;
		private Hero recruitedHero;

		private bool refreshDraft = false;
		private Class recruitClass = Class.mage;

		public HeroDrafting()
			: base()
		{
			rerollHero = new RerollHero(rerollHero_OnHeroDelivered);
			draftHero = new DraftHero(draftHero_OnHeroDelivered);
		}

		public override void SendUpgradeRequest()
		{
			rerollHero.Request(null);
		}

		public override bool TryParseResponse(JObject json)
		{
			// Recruits are applied first, whatever the draft result. The return value reflects
			// only the drafted hero.
			handleRecruitedHeroes(json);
			return ApplyHeroFromJson(json);
		}

		/// <summary>
		/// Handles the drafted hero.
		/// </summary>
		/// <returns><c>true</c>, if drafted hero was handled, <c>false</c> otherwise.</returns>
		/// <param name="json">JSON.</param>
		public bool ApplyHeroFromJson(JObject json)
		{
			JObject draftedHeroJson = json.Value<JObject>(StringTable.GetString2(14058));
			if (draftedHeroJson != null)
			{
				// Set by StartCreate. The old price is refunded and paid while Materials still
				// holds it, before the new price replaces it below. The flag is then cleared so
				// this runs once per StartCreate.
				if (refreshDraft)
				{
					returnCurrentCurrency(); // to give back hero draft price currency

					ObjectManagerHub.Instance.InventoryManager.PayMaterials(this);

					refreshDraft = false;
				}

				// the drafted hero could be null - so if hero is not set from json then set it as the init null value
				if (draftedHeroJson[StringTable.GetString2(11493)] != null)
				{
					recruitedHero = new Hero(draftedHeroJson[StringTable.GetString2(11493)].ToObject<HeroData>(JSONUtil.Settings));
					// With no hero in the reply, recruitClass keeps its last value, and the next
					// refund uses that value.
					recruitClass = recruitedHero.GetClass();
				}
				else
					recruitedHero = null;

				materials.currencies.Clear();
				// The price key must be present. A missing key makes this line throw.
				materials.currencies.Add(new Currency(CURRENCY_IDs.GOLD, draftedHeroJson[StringTable.GetString2(14085)].ToObject<int>()));
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns to the player the drafting price of the current recruited hero.
		/// </summary>
		private void returnCurrentCurrency()
		{
			int currentCurrencyAmount = 0;
			// Only the first gold entry counts. Zero or negative amounts refund nothing.
			foreach (Currency currency in materials.currencies)
			{
				if (currency.id == CURRENCY_IDs.GOLD)
				{
					currentCurrencyAmount = currency.amount;
					break;
				}
			}

			if (currentCurrencyAmount > 0) // only for positive values
				ObjectManagerHub.Instance.InventoryManager.GetCurrencies().ModifyCurrency((int)CURRENCY_IDs.GOLD, currentCurrencyAmount);
		}

		private void handleRecruitedHeroes(JObject json)
		{
			JArray recruitedHeroesArray = json.Value<JArray>(StringTable.GetString2(14120));
			if (recruitedHeroesArray != null)
			{
				ObjectManagerHub.Instance.HeroManager.SetRecruitedHeroes(recruitedHeroesArray);
			}
		}

		public void StartCreate(CreateFinished createFinishedHandler, GameObject materialInfo)
		{
			refreshDraft = true;

			CreateUtil.Create(this, createFinishedHandler, null, materialInfo);
		}

		public Hero GetHero()
		{
			return recruitedHero;
		}

		public void ConfirmDraft()
		{
			// While the session is busy, nothing changes and the hero stays pending.
			if (Server.GameServer.IsBusy)
				Common.Util.Logger.Log(StringTable.GetString2(14145), LoggerCategory.NO_CATEGORY);
			else if (this.recruitedHero != null)
			{
				// Without a drafted hero there is nothing to confirm. The hero is added before the
				// group refresh so that its kingdom list includes it.
				ObjectManagerHub.Instance.HeroManager.AddHero(this.recruitedHero.getHeroData());
				ObjectManagerHub.Instance.HeroManager.EnsureActiveHero();
				Village.HeroSelection.RespawnHeroModels();
				ObjectManagerHub.Instance.HeroManager.SelectHero(this.recruitedHero.getHeroData().id);
				draftHero.Request(null);
				// Cleared after the request, so HasHero returns false afterwards.
				this.recruitedHero = null;
			}
		}

		/// <summary>
		/// The result is ignored, including errors.
		/// </summary>
		private void rerollHero_OnHeroDelivered(bool wasError)
		{
			// The reroll's answer is the creation's answer: a failed reroll fails the creation.
			if (wasError)
				OnUpgradeFailed();
			else
				ServerMatrixResponseParser(rerollHero.GetReply());
		}

		private void draftHero_OnHeroDelivered(bool wasError)
		{
			// Just do nothing
		}
		
		public bool HasHero()
		{
			return (recruitedHero != null);
		}
	}
}
