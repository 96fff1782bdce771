namespace Common.Hero
{
	/// <summary>
	/// A hero of the player's roster, made from its HeroData.
	/// </summary>
	public class Hero
	{
		protected HeroData mData;

		public Hero(HeroData pData)
		{
			mData = pData;
		}

		public int GetID()
		{
			return mData.id;
		}

		public Gender GetGender()
		{
			return mData.gender;
		}
	}
}
