// Stand-in for UnityEngine.GameObject (Unity engine): components, tags, layers, active state and
// lookups over the live objects that the engine stand-in keeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		internal bool activatePending;

		bool activeFlag = true;

		Transform ownTransform;

		string tagName = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool pending, bool asset = false)
		{
			this.name = name;
			activatePending = pending;
			isAsset = asset;
			ownTransform = new Transform();
			Attach(ownTransform);
			if (!asset)
			{
				Engine.Register(this);
			}
		}

		/// <summary>A prefab loaded from Resources: outside the scene, no lifecycle.</summary>
		internal readonly bool isAsset;

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public string tag
		{
			get { return tagName; }
			set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeFlag || destroyed)
				{
					return false;
				}
				Transform parent = ownTransform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		public bool CompareTag(string tag)
		{
			return tagName == tag;
		}

		internal void SetActiveFlag(bool value)
		{
			activeFlag = value;
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value || destroyed)
			{
				return;
			}
			bool before = activeInHierarchy;
			activeFlag = value;
			Engine.HierarchyActivityChanged(this, before);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		internal void Detach(Component c)
		{
			components.Remove(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type type = Engine.FindType(className);
			return type == null ? null : AddComponent(type);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return ownTransform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (!activatePending && activeInHierarchy)
			{
				Engine.Awaken(c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => !c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type));
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return transform.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return transform.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.SendMessage(this, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored here and every level is sent DontRequireReceiver, so
			// no error is ever reported when nothing receives the message, unlike Unity, where
			// RequireReceiver logs an error.
			for (Transform t = transform; t != null; t = t.parent)
			{
				Engine.SendMessage(t.gameObject, methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored here as well: no object in the subtree is required
			// to have a receiver, whereas Unity reports an error under RequireReceiver.
			foreach (Transform t in transform.GetComponentsInChildren<Transform>())
			{
				Engine.SendMessage(t.gameObject, methodName, parameter, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>A name or a path ("a/b/c") among the active objects.</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool rooted = name.StartsWith("/");
			string path = name.TrimStart('/');
			string first = path.Split('/')[0];
			string rest = path.Length > first.Length ? path.Substring(first.Length + 1) : null;
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy || go.name != first || rooted && go.transform.parent != null)
				{
					continue;
				}
				if (rest == null)
				{
					return go;
				}
				Transform found = go.transform.Find(rest);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// In this stub a tag that was never defined just matches nothing and gives null,
			// unlike Unity, which throws a UnityException for an undefined tag.
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.AllGameObjects().Where(go => go.activeInHierarchy && go.tagName == tag).ToArray();
		}
	}
}
