using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A trigger volume of the level: a collider that enters it and passes ValidateCollider puts
	/// each mapped object into its mapped state.
	/// </summary>
	public class BehaviourTrigger : MonoBehaviour
	{
		public BehaviourMapping[] triggerMapping = new BehaviourMapping[0];

		protected virtual void OnTriggerEnter(Collider collider)
		{
			if (ValidateCollider(collider))
			{
				ExecuteTrigger();
			}
		}

		protected virtual bool ValidateCollider(Collider collider)
		{
			return enabled;
		}

		public virtual void ExecuteTrigger()
		{
			foreach (BehaviourMapping mapping in triggerMapping)
			{
				mapping.obj.ApplyState(mapping.state);
			}
		}
	}
}
