// Stand-in for the Xft weapon trail effect (Xft.XWeaponTrail): a component that draws nothing.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
	}
}
