// Stand-in for Anti-Cheat Toolkit's injection detector (CodeStage.AntiCheat.Detectors.InjectionDetector): only its allowed-assembly entry type, which the callers name.
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public class InjectionDetector : MonoBehaviour
	{
		public class AllowedAssembly
		{
		}
	}
}
