/*
 * Component with no members; attaching it adds no behaviour.
 */
using UnityEngine;

namespace Common.UI.Elements
{
	public class HUDTextSpawner : MonoBehaviour
	{
	}
}
