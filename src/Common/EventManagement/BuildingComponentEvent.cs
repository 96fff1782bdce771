using Village.Buildings;

namespace Common.EventManagement
{
	/// <summary>
	/// A building component was attached to the building manager: after the village loads and
	/// after every upgrade of its building. Listeners register per component class.
	/// </summary>
	public class BuildingComponentEvent<T> : GameEvent where T : BuildingComponent
	{
		private readonly T component;

		public BuildingComponentEvent(T component)
		{
			this.component = component;
		}

		public T GetComponent()
		{
			return component;
		}
	}
}
