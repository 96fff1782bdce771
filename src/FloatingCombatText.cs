/*
 * Shows a short-lived floating label: it starts two units above its spawn point, faces away from
 * the main camera, rises four units per second and destroys itself once more than 0.7 seconds of
 * fixed time have passed.
 */
using UnityEngine;
using Helpers;

public class FloatingCombatText : MonoBehaviour {
	
	float timeStamp;

	void Start ()
	{
		Transform t = this.transform;
		t.position = t.position + Vector3.up * 2f;
		this.timeStamp = global::UnityEngine.Time.fixedTime;

		Vector3 dir = this.transform.position - Camera.main.transform.position;
		// Overriding the vertical component with -1 gives the label a fixed downward tilt whatever
		// the camera height.
		dir.y = -1f;
		this.transform.rotation = Quaternion.LookRotation (dir);
	}

	void Update ()
	{
		var t = this.transform;
		t.position = t.position + Vector3.up * Time.deltaTime * 4f;

		if (Time.fixedTime - timeStamp > 0.7f)
		{
			Destroy (this.gameObject);
		}
	}

	public void SetText(string text, bool crit = false, bool error = false)
	{
		// Crits and errors both get 1.5x scale and yellow; only crits get an extra string
		// appended.
		if(crit || error)
		{
			var t = this.transform;
			t.localScale = t.localScale * 1.5f;
			this.GetComponent<TextMesh>().color = Color.yellow;
		}

		if(crit == true)
		{
			this.GetComponent<TextMesh>().text = text + StringTable.GetString2(86920);
		}
		else
		{
			this.GetComponent<TextMesh>().text = text;
		}
	}
}
