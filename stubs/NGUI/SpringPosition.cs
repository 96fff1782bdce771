// Working replacement for NGUI's SpringPosition (Unity UI plug-in): eases an object's position towards a target by Time, then disables itself and calls onFinished.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPosition current;

	public Vector3 target = Vector3.zero;

	public float strength = 10f;

	public bool worldSpace;

	public bool ignoreTimeScale;

	public OnFinished onFinished;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Transform t = transform;
		if (worldSpace)
		{
			t.position = NGUIMath.SpringLerp(t.position, target, strength, delta);
			if ((target - t.position).sqrMagnitude < 0.01f)
			{
				t.position = target;
				Finish();
			}
		}
		else
		{
			t.localPosition = NGUIMath.SpringLerp(t.localPosition, target, strength, delta);
			if ((target - t.localPosition).sqrMagnitude < 0.01f)
			{
				t.localPosition = target;
				Finish();
			}
		}
	}

	void Finish()
	{
		enabled = false;
		if (onFinished != null)
		{
			current = this;
			try
			{
				onFinished();
			}
			finally
			{
				current = null;
			}
		}
	}

	/// <summary>Starts springing the object to the local position.</summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPosition>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		if (!sp.enabled)
		{
			sp.enabled = true;
		}
		return sp;
	}
}
