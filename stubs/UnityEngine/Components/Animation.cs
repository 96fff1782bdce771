// Stand-in for Unity's animation (Unity engine): Animator keeps its parameters, clips and controllers keep what is set on them; nothing is animated. A legacy Animation's clip counts as playing for the clip's length in game time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public AnimationClip()
		{
		}
	}

	public class RuntimeAnimatorController : Object
	{
		[SerializeField]
		AnimationClip[] clips = new AnimationClip[0];

		public RuntimeAnimatorController()
		{
		}

		public AnimationClip[] animationClips
		{
			get { return (AnimationClip[])clips.Clone(); }
		}
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimatorOverrideController()
		{
		}

		/// <summary>The clip that replaces the controller's clip of that name: the override when
		/// one is set, else the controller's own clip.</summary>
		public AnimationClip this[string name]
		{
			get
			{
				AnimationClip clip;
				if (overrides.TryGetValue(name, out clip) && clip != null)
				{
					return clip;
				}
				return runtimeAnimatorController == null ? null : runtimeAnimatorController.animationClips.FirstOrDefault(c => c != null && c.name == name);
			}
			set { overrides[name] = value; }
		}
	}

	public struct AnimationInfo
	{
		public AnimationClip clip;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public RuntimeAnimatorController runtimeAnimatorController;

		public float speed = 1f;

		/// <summary>The id of a parameter or state name: the same for the same name, another for
		/// another name.</summary>
		public static int StringToHash(string name)
		{
			int id;
			if (!ids.TryGetValue(name ?? "", out id))
			{
				id = ids.Count + 1;
				ids[name ?? ""] = id;
			}
			return id;
		}

		public int layerCount
		{
			get { return runtimeAnimatorController == null ? 0 : 1; }
		}

		T Get<T>(int id)
		{
			object v;
			return parameters.TryGetValue(id, out v) && v is T t ? t : default(T);
		}

		public void SetBool(int id, bool value)
		{
			parameters[id] = value;
		}

		public bool GetBool(string name)
		{
			return GetBool(StringToHash(name));
		}

		public bool GetBool(int id)
		{
			return Get<bool>(id);
		}

		public void SetFloat(string name, float value)
		{
			SetFloat(StringToHash(name), value);
		}

		public void SetFloat(int id, float value)
		{
			parameters[id] = value;
		}

		public float GetFloat(string name)
		{
			return GetFloat(StringToHash(name));
		}

		public float GetFloat(int id)
		{
			return Get<float>(id);
		}

		public void SetInteger(string name, int value)
		{
			SetInteger(StringToHash(name), value);
		}

		public void SetInteger(int id, int value)
		{
			parameters[id] = value;
		}

		public int GetInteger(int id)
		{
			return Get<int>(id);
		}

		/// <summary>A trigger reads as a bool that stays set (no state machine runs to consume it).</summary>
		public void SetTrigger(string name)
		{
			SetTrigger(StringToHash(name));
		}

		public void SetTrigger(int id)
		{
			parameters[id] = true;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
		}

		public void StopPlayback()
		{
		}

		/// <summary>No clip plays, so every layer reports none.</summary>
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			return new AnimationInfo[0];
		}

		/// <summary>Back to the default state; the parameters are kept.</summary>
		public void Rebind()
		{
		}
	}

	public sealed class AnimationState
	{
		float baseTime;

		float startedAt;

		bool running;

		public string name;

		public AnimationClip clip;

		public float speed = 1f;

		public float length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		public bool enabled
		{
			get { return running; }
			set
			{
				if (value == running)
				{
					return;
				}
				baseTime = time;
				startedAt = Time.time;
				running = value;
			}
		}

		public float time
		{
			get { return running ? baseTime + (Time.time - startedAt) * speed : baseTime; }
			set
			{
				baseTime = value;
				startedAt = Time.time;
			}
		}

		/// <summary>A clip that does not loop ends when its time reaches its length, and rewinds.</summary>
		internal void Advance()
		{
			WrapMode mode = clip == null ? WrapMode.Once : clip.wrapMode;
			bool ends = mode == WrapMode.Default || mode == WrapMode.Once;
			if (running && ends && time >= length)
			{
				running = false;
				baseTime = 0f;
			}
		}
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		readonly List<string> queue = new List<string>();

		[SerializeField]
		AnimationClip[] m_Animations = new AnimationClip[0];

		public AnimationClip clip;

		AnimationState Find(string name)
		{
			AnimationState state = states.FirstOrDefault(s => s.name == name);
			if (state != null)
			{
				return state;
			}
			AnimationClip c = clip != null && clip.name == name ? clip : m_Animations.FirstOrDefault(a => a != null && a.name == name);
			if (c == null)
			{
				return null;
			}
			state = new AnimationState { name = name, clip = c };
			states.Add(state);
			return state;
		}

		/// <summary>Ends the clips whose time is up, then starts the next queued one.</summary>
		void Refresh()
		{
			foreach (AnimationState s in states)
			{
				s.Advance();
			}
			while (queue.Count > 0 && !states.Any(s => s.enabled))
			{
				string next = queue[0];
				queue.RemoveAt(0);
				Play(next);
			}
		}

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public bool isPlaying
		{
			get
			{
				Refresh();
				return states.Any(s => s.enabled);
			}
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
			state.enabled = true;
			return true;
		}

		/// <summary>Plays after the clips playing now have ended.</summary>
		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return null;
			}
			if (isPlaying)
			{
				queue.Add(animation);
			}
			else
			{
				Play(animation);
			}
			return state;
		}

		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
			{
				s.time = 0f;
			}
		}

		/// <summary>A foreach over the component gives the state of each of its clips.</summary>
		public IEnumerator GetEnumerator()
		{
			foreach (AnimationClip c in m_Animations.Where(a => a != null))
			{
				yield return Find(c.name);
			}
		}
	}
}
