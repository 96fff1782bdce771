// Stand-in for Unity's navigation (Unity engine, UnityEngine namespace as in Unity 5.x): the whole world is walkable; an agent walks in a straight line to its destination at its speed each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0,
		HighQualityObstacleAvoidance = 4
	}

	public struct NavMeshHit
	{
		public Vector3 position;

		public Vector3 normal;

		public float distance;

		public int mask;

		public bool hit;
	}

	public static class NavMesh
	{
		/// <summary>Every point is on the navmesh: the answer is the point itself.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
			return true;
		}
	}

	/// <summary>Moved by the engine stand-in once per frame (after FixedUpdate), over the list of
	/// agents that are enabled and active.</summary>
	public class NavMeshAgent : Behaviour
	{
		static readonly List<NavMeshAgent> all = new List<NavMeshAgent>();

		public float speed = 3.5f;

		public float angularSpeed = 120f;

		/// <summary>
		/// Acceleration, radius, height, baseOffset and obstacleAvoidanceType are stored but never
		/// read: the agent reaches full speed on its first step and passes through other agents,
		/// while Unity uses all of them in steering.
		/// </summary>
		public float acceleration = 8f;

		public float stoppingDistance;

		public float radius = 0.5f;

		public float height = 2f;

		public float baseOffset;

		public bool updatePosition = true;

		public bool updateRotation = true;

		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

		Vector3 target;

		bool pathSet;

		bool stopped;

		Vector3 currentVelocity;

		Vector3 wanted;

		Vector3 simulated;

		bool simulatedSet;

		public NavMeshAgent()
		{
			all.Add(this);
			PhysicsStep.Hook();
		}

		public Vector3 destination
		{
			get { return pathSet ? target : (owner == null ? Vector3.zero : transform.position); }
			set { SetDestination(value); }
		}

		public bool hasPath
		{
			get { return pathSet; }
		}

		public bool isStopped
		{
			get { return stopped; }
			set
			{
				stopped = value;
				if (value)
				{
					currentVelocity = wanted = Vector3.zero;
				}
			}
		}

		public Vector3 velocity
		{
			get { return currentVelocity; }
			set { currentVelocity = value; }
		}

		public Vector3 desiredVelocity
		{
			get { return wanted; }
		}

		public Vector3 steeringTarget
		{
			get { return pathSet ? target : nextPosition; }
		}

		public Vector3 nextPosition
		{
			get { return simulatedSet || owner == null ? simulated : transform.position; }
			set
			{
				simulated = value;
				simulatedSet = !updatePosition;
				if (updatePosition && owner != null)
				{
					transform.position = value;
				}
			}
		}

		/// <summary>
		/// The path is ready at once and the call always succeeds; in Unity the path is computed
		/// over later frames (pathPending) and the call returns false when the destination cannot
		/// be placed on the navmesh.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			pathSet = true;
			return true;
		}

		public void ResetPath()
		{
			pathSet = false;
			currentVelocity = wanted = Vector3.zero;
		}

		public void Stop()
		{
			isStopped = true;
		}

		public void Resume()
		{
			stopped = false;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			simulated = newPosition;
			simulatedSet = false;
			ResetPath();
			return true;
		}

		/// <summary>A point on the path at most maxDistance ahead; true when the path ends before it.</summary>
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
		{
			Vector3 from = nextPosition;
			Vector3 to = pathSet ? target : from;
			float length = Vector3.Distance(from, to);
			Vector3 point = length <= maxDistance ? to : from + (to - from) * (maxDistance / length);
			hit = new NavMeshHit { position = point, normal = Vector3.up, distance = Mathf.Min(length, maxDistance), mask = areaMask, hit = length <= maxDistance };
			return length <= maxDistance;
		}

		internal static void StepAll()
		{
			all.RemoveAll(a => a.destroyed);
			foreach (NavMeshAgent a in all.ToArray())
			{
				if (a.owner != null && !a.owner.isAsset && a.isActiveAndEnabled)
				{
					a.Step(Time.deltaTime);
				}
			}
		}

		void Step(float dt)
		{
			Vector3 position = nextPosition;
			if (!pathSet || stopped)
			{
				currentVelocity = wanted = Vector3.zero;
				return;
			}
			Vector3 toTarget = target - position;
			float distance = toTarget.magnitude;
			if (distance <= stoppingDistance || distance < 1e-4f)
			{
				currentVelocity = wanted = Vector3.zero;
				return;
			}
			Vector3 dir = toTarget / distance;
			wanted = dir * speed;
			float travel = Mathf.Min(speed * dt, distance - stoppingDistance);
			currentVelocity = dt > 0f ? dir * (travel / dt) : Vector3.zero;
			Vector3 next = position + dir * travel;
			if (distance - travel <= stoppingDistance + 1e-4f)
			{
				wanted = Vector3.zero;
			}
			if (updatePosition)
			{
				transform.position = next;
				simulatedSet = false;
			}
			else
			{
				simulated = next;
				simulatedSet = true;
			}
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (updateRotation && flat.sqrMagnitude > 1e-8f)
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
			}
		}
	}
}
