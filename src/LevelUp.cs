using UnityEngine;

/// <summary>
/// A floating message over the hero (a power-up taken): its text.
/// </summary>
public class LevelUp : MonoBehaviour
{
	public void SetMessage(string message)
	{
		GetComponent<TextMesh>().text = message;
	}
}
