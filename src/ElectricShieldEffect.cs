/*
 * Switches between two effect objects by state: Warning shows only the build-up effect, On shows
 * only the active one, and Off hides both.
 */
using UnityEngine;

public class ElectricShieldEffect : MonoBehaviour
{
	public GameObject effectBuildUp;
	public GameObject effectActive;

	public void SetState (State s)
	{
		if (s == State.Warning) {
			effectActive.SetActive (false);
			effectBuildUp.SetActive (true);
		} else {
			effectActive.SetActive (s == State.On);
			effectBuildUp.SetActive (false);
		}
	}

	public enum State
	{
		Off = 0,
		Warning = 1,
		On = 2,
	}
}
