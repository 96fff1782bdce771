/*
 * Marker attribute with no members and an empty constructor.
 */
using UnityEngine;


namespace Common.Obfuscation
{
	public class DoNotRename : System.Attribute
	{
		public DoNotRename()
		{
		}
	}
}
