// Working replacement for NGUI's EventDelegate (Unity UI plug-in): a callback or a target/method pair with parameters, run from the event lists of buttons, toggles, inputs and tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;

		public string field;

		public Type expectedType = typeof(void);

		object mValue;

		public Parameter()
		{
		}

		/// <summary>The value set on the parameter, or else the named field or property of obj.</summary>
		public object value
		{
			get
			{
				if (mValue != null)
				{
					return mValue;
				}
				if (obj == null)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this.field))
				{
					return obj;
				}
				Type type = obj.GetType();
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				PropertyInfo property = type.GetProperty(this.field, flags);
				if (property != null)
				{
					return property.GetValue(obj, null);
				}
				FieldInfo info = type.GetField(this.field, flags);
				return info != null ? info.GetValue(obj) : null;
			}
			set
			{
				mValue = value;
			}
		}
	}

	[SerializeField]
	MonoBehaviour mTarget;

	[SerializeField]
	string mMethodName;

	[SerializeField]
	Parameter[] mParameters;

	public bool oneShot;

	// Kept beside the target and method name, so a copy made by Instantiate still runs a lambda.
	Callback mCachedCallback;

	bool mRawDelegate;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		Set(call);
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		Set(target, methodName);
	}

	public MonoBehaviour target
	{
		get { return mTarget; }
		set
		{
			mTarget = value;
			mCachedCallback = null;
			mRawDelegate = false;
			mParameters = null;
		}
	}

	public string methodName
	{
		get { return mMethodName; }
		set
		{
			mMethodName = value;
			mCachedCallback = null;
			mRawDelegate = false;
			mParameters = null;
		}
	}

	/// <summary>One entry per parameter of the target method, made when first asked for.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo method = FindMethod();
				if (method != null)
				{
					ParameterInfo[] infos = method.GetParameters();
					mParameters = new Parameter[infos.Length];
					for (int i = 0; i < infos.Length; i++)
					{
						mParameters[i] = new Parameter { expectedType = infos[i].ParameterType };
					}
				}
				else
				{
					mParameters = new Parameter[0];
				}
			}
			return mParameters;
		}
	}

	public bool isValid
	{
		get
		{
			if (mRawDelegate && mCachedCallback != null)
			{
				return true;
			}
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	public void Set(Callback call)
	{
		Clear();
		if (call == null)
		{
			return;
		}
		MonoBehaviour behaviour = call.Target as MonoBehaviour;
		mCachedCallback = call;
		if (behaviour != null)
		{
			mTarget = behaviour;
			mMethodName = call.Method.Name;
			mRawDelegate = false;
		}
		else
		{
			mRawDelegate = true;
		}
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mRawDelegate = false;
		mCachedCallback = null;
		mParameters = null;
	}

	MethodInfo FindMethod()
	{
		if (ReferenceEquals(mTarget, null) || string.IsNullOrEmpty(mMethodName))
		{
			return null;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo fallback = null;
			foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
			{
				if (m.Name != mMethodName)
				{
					continue;
				}
				if (mParameters == null || m.GetParameters().Length == mParameters.Length)
				{
					return m;
				}
				fallback = fallback ?? m;
			}
			if (fallback != null)
			{
				return fallback;
			}
		}
		return null;
	}

	/// <summary>Runs the callback; false when there is nothing valid to run.</summary>
	public bool Execute()
	{
		if (mRawDelegate)
		{
			if (mCachedCallback == null)
			{
				return false;
			}
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			return false;
		}
		// A callback made for another object (the original of an Instantiate copy) is rebuilt.
		if (mCachedCallback != null && !ReferenceEquals(mCachedCallback.Target, mTarget))
		{
			mCachedCallback = null;
		}
		if (mCachedCallback != null && (mParameters == null || mParameters.Length == 0))
		{
			mCachedCallback();
			return true;
		}
		MethodInfo method = FindMethod();
		if (method == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		ParameterInfo[] infos = method.GetParameters();
		if (infos.Length == 0 && method.ReturnType == typeof(void) && !method.IsStatic)
		{
			mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
			mCachedCallback();
			return true;
		}
		object[] args = new object[infos.Length];
		Parameter[] ps = parameters;
		for (int i = 0; i < infos.Length; i++)
		{
			object v = i < ps.Length && ps[i] != null ? ps[i].value : null;
			Type pt = infos[i].ParameterType;
			if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
			{
				v = Convert.ChangeType(v, pt);
			}
			if (v == null && pt.IsValueType)
			{
				v = Activator.CreateInstance(pt);
			}
			args[i] = v;
		}
		try
		{
			method.Invoke(method.IsStatic ? null : mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException ?? e;
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return !isValid;
		}
		if (obj is Callback callback)
		{
			if (mCachedCallback != null && mCachedCallback.Equals(callback))
			{
				return true;
			}
			MonoBehaviour behaviour = callback.Target as MonoBehaviour;
			return !mRawDelegate && behaviour != null && mTarget == behaviour && mMethodName == callback.Method.Name;
		}
		if (obj is EventDelegate del)
		{
			if (mRawDelegate || del.mRawDelegate)
			{
				// Two raw delegates match here only when their callbacks are equal; NGUI's
				// EventDelegate compares target and method name alone, so there any two raw
				// delegates count as equal.
				return mRawDelegate == del.mRawDelegate && Equals(mCachedCallback, del.mCachedCallback);
			}
			return mTarget == del.mTarget && mMethodName == del.mMethodName;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return 0;
	}

	public override string ToString()
	{
		// NGUI's ToString drops the namespace from the type name and gives "[delegate]" for a raw
		// delegate; this stub prints the full type name, and the declaring type and method for a
		// raw delegate.
		if (mRawDelegate && mCachedCallback != null)
		{
			return mCachedCallback.Method.DeclaringType + "/" + mCachedCallback.Method.Name;
		}
		if (mTarget == null)
		{
			return null;
		}
		return mTarget.GetType() + "/" + mMethodName;
	}

	/// <summary>Runs every delegate of the list; one-shot delegates are removed after they run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try
				{
					del.Execute();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				if (i >= list.Count)
				{
					break;
				}
				if (list[i] != del)
				{
					continue;
				}
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			i++;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>Adds the callback unless an equal one is already in the list; either way the entry is returned.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			Debug.LogWarning("Attempting to add a callback to a list that's null");
			return null;
		}
		foreach (EventDelegate existing in list)
		{
			if (existing != null && existing.Equals(callback))
			{
				return existing;
			}
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		Add(list, ev, ev.oneShot);
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (ev.mRawDelegate || ev.target == null || string.IsNullOrEmpty(ev.methodName))
		{
			Add(list, ev.mCachedCallback, oneShot);
			return;
		}
		if (list == null)
		{
			Debug.LogWarning("Attempting to add a callback to a list that's null");
			return;
		}
		foreach (EventDelegate existing in list)
		{
			if (existing != null && existing.Equals(ev))
			{
				return;
			}
		}
		EventDelegate copy = new EventDelegate(ev.target, ev.methodName);
		copy.mCachedCallback = ev.mCachedCallback;
		copy.mParameters = ev.mParameters;
		copy.oneShot = oneShot;
		list.Add(copy);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return false;
		}
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null)
		{
			return false;
		}
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
