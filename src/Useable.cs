using UnityEngine;

/// <summary>
/// An empty component whose Start and Update do nothing.
/// </summary>
public class Useable : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
