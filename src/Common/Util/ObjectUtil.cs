/*
 * Null checks and delegate calls that allow for Unity objects that have been destroyed. IsNull
 * treats a destroyed Unity object as null, even when the C# reference is still set. The
 * ExecuteIfNotNull overloads split a multicast delegate and invoke each entry separately, skipping
 * instance methods whose target is null or destroyed.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Common.Util
{
	public class ObjectUtil : MonoBehaviour
	{
		public static bool IsNull(object obj)
		{
			UnityEngine.Object unityObject = obj as UnityEngine.Object;
			// A destroyed Unity object compares equal to null through Unity's overloaded ==, while
			// the cast reference itself is still non-null.
			return obj == null || ((object)unityObject != null && unityObject == null);
		}

		// Make sure we are not executing action if delegate target was destroyed.
		public static void ExecuteIfNotNull(Action del)
		{
			if (del == null)
			{
				return;
			}

			// Each entry is checked on its own, so one destroyed subscriber does not block the
			// others.
			Delegate[] dels = del.GetInvocationList();
			foreach (Delegate singleDel in dels)
			{
				Action goAction = singleDel as Action;
				if (!SingleDelegateIsNull(goAction))
				{
					goAction.Invoke();
				}
			}
		}

		public static void ExecuteIfNotNull(Delegate del, params object[] args)
		{
			if (del == null)
			{
				return;
			}

			Delegate[] dels = del.GetInvocationList();
			foreach (Delegate singleDel in dels)
			{
				if (!SingleDelegateIsNull(singleDel))
				{
					// DynamicInvoke passes the array as the call's arguments, so its count and
					// types must match the delegate's parameters.
					singleDel.DynamicInvoke(args);
				}
			}
		}

		/// <summary>
		/// Closure targets are compiler-generated classes, so their lifetime cannot be judged; a
		/// warning is logged and the delegate is treated as alive. Static methods are always alive.
		/// </summary>
		private static bool SingleDelegateIsNull(Delegate del)
		{
			if (del != null)
			{
				if (del.Target != null)
				{
					bool isClosure = Attribute.GetCustomAttribute(del.Target.GetType(), typeof(CompilerGeneratedAttribute)) != null;
					if (isClosure)
					{
						Debug.LogWarning("Closures don't work with Destroy, test might fail!");
						return false;
					}
				}
			}

			return del == null || (!del.Method.IsStatic && IsNull(del.Target));
		}
	}
}
