// Stand-in for the iTween animation library: MoveTo slides an object to a position over the given time (easeOutQuad).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuad
	}

	private Vector3 from;
	private Vector3 to;
	private bool isLocal;
	private float duration;
	private float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Reads "position", "islocal" and "time" (seconds, 1 by default); the move eases out.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.to = args.ContainsKey("position") ? (Vector3)args["position"] : tween.from;
		tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Vector3 position = Vector3.Lerp(from, to, t * (2f - t));
		if (isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
		if (t >= 1f)
		{
			Destroy(this);
		}
	}
}
