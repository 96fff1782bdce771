using Common.Tracking;
using IconRendering;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's platform services: the event tracker and the icon render states.
	/// </summary>
	public partial class ObjectManagerHub
	{
		/// <summary>The game's event tracker (Tapjoy).</summary>
		public IEventTracker MetricsTracker { get; private set; }

		public RenderingStateFactory RenderingStateFactory { get; private set; }

		void StartPlatform()
		{
			RenderingStateFactory = new RenderingStateFactory();
		}
	}
}
