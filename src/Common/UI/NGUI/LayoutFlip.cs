/*
 * Concrete Flip component that takes all its behaviour from its base.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.UI.Manager;

namespace Common.UI.NGUI
{
	public class LayoutFlip : Flip
	{
	}
}
