using UnityEngine;

namespace Common.Material
{
	/// <summary>
	/// Runs a creation (an upgrade, a craft, a purchase...) for the UI that asks for it.
	/// </summary>
	public static class CreateUtil
	{
		/// <summary>
		/// Told true when the creation's request goes out and false when its answer is in.
		/// </summary>
		public delegate void CreationStarted(bool starting);

		/// <summary>
		/// Sends the creation's request unless it cannot be made now (then onFinished is told
		/// false at once). When the answer is in, onStarted is told false and onFinished whether
		/// the creation succeeded. source is the UI object that asked.
		/// </summary>
		public static void Create(CreateableFromMaterial createable, CreateFinished onFinished, CreationStarted onStarted, GameObject source)
		{
			if (!createable.CanUpgrade())
			{
				if (onFinished != null)
				{
					onFinished(false);
				}
				return;
			}
			if (onStarted != null)
			{
				onStarted(true);
			}
			createable.SetCreateFinished(success =>
			{
				if (onStarted != null)
				{
					onStarted(false);
				}
				if (onFinished != null)
				{
					onFinished(success);
				}
			});
			createable.SendUpgradeRequest();
		}
	}
}
