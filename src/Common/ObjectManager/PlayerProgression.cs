using Common.EventManagement;
using Common.Item;

namespace Common.ObjectManager
{
	/// <summary>
	/// The player's level and experience. The experience is the wallet's XP currency and its cap
	/// is what the level needs; reaching the cap raises the level (LevelUp to the listeners).
	/// </summary>
	public class PlayerProgression : ObjectWithDispatcher
	{
		private readonly Currencies wallet;

		private int level = 1;

		public PlayerProgression(Currencies wallet)
		{
			this.wallet = wallet;
			wallet.Dispatcher.AddListener<CurrencyEvent>(OnCurrencyChanged);
		}

		public int GetPlayerLvl()
		{
			return level;
		}

		/// <summary>
		/// A level the game server granted (a level-up message): the level rises at once.
		/// </summary>
		public void ClientLevelUp()
		{
			level++;
			RaiseEvent(new PlayerProgressionEvent(ProgressionEventType.LevelUp, level));
		}

		public int GetXp()
		{
			return wallet.GetAmount(CURRENCY_IDs.XP);
		}

		/// <summary>
		/// The experience the level needs; int.MaxValue while the XP has no cap.
		/// </summary>
		public int GetMaxXp()
		{
			return wallet.IsCapped(CURRENCY_IDs.XP) ? wallet.GetCap(CURRENCY_IDs.XP) : int.MaxValue;
		}

		private void OnCurrencyChanged(CurrencyEvent e)
		{
			if (e.currencyType == CURRENCY_IDs.XP && e.amount > 0 && GetXp() >= GetMaxXp())
			{
				level++;
				RaiseEvent(new PlayerProgressionEvent(ProgressionEventType.LevelUp, level));
			}
		}
	}
}
