using System.Collections.Generic;

namespace Common.Quest
{
	/// <summary>
	/// The quest objectives that follow the hero in play: one controller of each kind, made the
	/// first time it is asked for.
	/// </summary>
	public class QuestController
	{
		private readonly Dictionary<System.Type, object> objectiveControllers = new Dictionary<System.Type, object>();

		public T GetQuestObjectiveController<T>() where T : new()
		{
			object controller;
			if (!objectiveControllers.TryGetValue(typeof(T), out controller))
			{
				controller = new T();
				objectiveControllers[typeof(T)] = controller;
			}
			return (T)controller;
		}
	}
}
