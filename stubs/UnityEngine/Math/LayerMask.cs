// Stand-in for UnityEngine.LayerMask (Unity engine): a 32-bit layer mask plus Unity's built-in layer names.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		private int m_Mask;

		/// <summary>
		/// Only these built-in names resolve here. Layers named in the project settings, which
		/// Unity's NameToLayer finds, give -1 in this stub.
		/// </summary>
		private static readonly string[] s_LayerNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI"
		};

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			for (int i = 0; i < s_LayerNames.Length; i++)
			{
				if (s_LayerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
			{
				throw new ArgumentNullException("layerNames");
			}
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
