/*
 * Reads a set of test values back from two stores, Unity's plain PlayerPrefs and ObscuredPrefs,
 * and joins them into one text in savedGameData. Awake sets the ObscuredPrefs salt, which runs
 * before any read here. ReadSavedGame picks the store from its flag. The three Raw key names are
 * read from both stores, so each store holds its own value under them. OnApplicationQuit deletes
 * every key read here from both stores.
 */
using System;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Example of ObscuredPrefs usage.
/// </summary>
public class ObscuredPrefsTest : MonoBehaviour
{
	/// <summary>
	/// Passed to SetEncryptionSalt in Awake, so a value set in the inspector must be in place
	/// before Awake runs.
	/// </summary>
	public string encryptionKey = "P4s$W0rd";

	/// <summary>
	/// Each ReadSavedGame call replaces this whole text.
	/// </summary>
	internal string savedGameData = string.Empty;

	// deleting test keys
	private void OnApplicationQuit()
	{
		PlayerPrefs.DeleteKey("RawString");
		PlayerPrefs.DeleteKey("RawInt");
		PlayerPrefs.DeleteKey("RawFloat");

		// The obscured branch reads these three plain names too, so they are deleted here as well.
		ObscuredPrefs.DeleteKey("RawString");
		ObscuredPrefs.DeleteKey("RawInt");
		ObscuredPrefs.DeleteKey("RawFloat");
		ObscuredPrefs.DeleteKey("ObscuredBoolKey");
		ObscuredPrefs.DeleteKey("ObscuredUIntKey");
		ObscuredPrefs.DeleteKey("ObscuredLongKey");
		ObscuredPrefs.DeleteKey("ObscuredDoubleKey");
		ObscuredPrefs.DeleteKey("ObscuredVector3Key");
		ObscuredPrefs.DeleteKey("ObscuredRectKey");
		ObscuredPrefs.DeleteKey("ObscuredByteArrayKey");
	}

	private void Awake()
	{
		ObscuredPrefs.SetEncryptionSalt(encryptionKey);
	}

	// Using one single method for both - obscured and raw to ease comparison.
	public void ReadSavedGame(bool obscured)
	{
		if (obscured)
		{
			// The code below indexes elements 0 to 3, so this array must have at least four
			// entries.
			var byteArray = ObscuredPrefs.GetBytes("ObscuredByteArrayKey", 0, 4);
			savedGameData = "String: " + ObscuredPrefs.GetString("RawString") + "\n";
			savedGameData = savedGameData + "Int: " + ObscuredPrefs.GetInt("RawInt") + "\n";
			savedGameData = savedGameData + "Float: " + ObscuredPrefs.GetFloat("RawFloat") + "\n";
			savedGameData = savedGameData + "Bool: " + ObscuredPrefs.GetBool("ObscuredBoolKey") + "\n";
			savedGameData = savedGameData + "UInt: " + ObscuredPrefs.GetUInt("ObscuredUIntKey") + "\n";
			savedGameData = savedGameData + "Long: " + ObscuredPrefs.GetLong("ObscuredLongKey") + "\n";
			savedGameData = savedGameData + "Double: " + ObscuredPrefs.GetDouble("ObscuredDoubleKey") + "\n";
			savedGameData = savedGameData + "Vector3: " + ObscuredPrefs.GetVector3("ObscuredVector3Key") + "\n";
			savedGameData = savedGameData + "Rect: " + ObscuredPrefs.GetRect("ObscuredRectKey") + "\n";
			savedGameData = savedGameData + "Byte Array: " + byteArray[0] +
					 ", " + byteArray[1] +
					 ", " + byteArray[2] +
					 ", " + byteArray[3] +
					 ".";
		}
		else
		{
			// Only three keys are read here. The last line ends without a newline.
			savedGameData = "String: " + PlayerPrefs.GetString("RawString") + "\n";
			savedGameData = savedGameData + "Int: " + PlayerPrefs.GetInt("RawInt") + "\n";
			savedGameData = savedGameData + "Float: " + PlayerPrefs.GetFloat("RawFloat");
		}
	}
}
