// Stand-in for Dark Tonic's Master Audio plugin (namespace DarkTonic.MasterAudio): the callers only import its namespace.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
	}
}
