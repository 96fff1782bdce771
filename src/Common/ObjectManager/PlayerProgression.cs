using Common.EventManagement;
using Common.Item;
using Common.Progression;

namespace Common.ObjectManager
{
	/// <summary>
	/// The player's level and experience. The experience is the wallet's XP currency; reaching
	/// the next level's required_xp of the player levels' table raises the level (LevelUp to the
	/// listeners).
	/// </summary>
	public class PlayerProgression : ObjectWithDispatcher
	{
		private readonly Currencies wallet;

		private readonly PlayerLevels levels;

		private int level = 1;

		public PlayerProgression(Currencies wallet, PlayerLevels levels)
		{
			this.wallet = wallet;
			this.levels = levels;
			wallet.Dispatcher.AddListener<CurrencyEvent>(OnCurrencyChanged);
			// The XP that arrived before (the login's wallet) gives the level to start at.
			OnCurrencyChanged(new CurrencyEvent(CURRENCY_IDs.XP, GetXp()));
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
		/// The experience the next level needs; int.MaxValue at the last level.
		/// </summary>
		public int GetMaxXp()
		{
			int required = levels.GetRequiredXp(level + 1);
			return required < 0 ? int.MaxValue : required;
		}

		private void OnCurrencyChanged(CurrencyEvent e)
		{
			while (e.currencyType == CURRENCY_IDs.XP && e.amount > 0 && GetXp() >= GetMaxXp())
			{
				ClientLevelUp();
			}
		}
	}
}
