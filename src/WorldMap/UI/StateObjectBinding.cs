/*
 * Serializable pairing of a DungeonState value with a GameObject.
 */
using UnityEngine;
using System;

namespace WorldMap.UI
{
  [Serializable]
  public class StateObjectBinding
  {
    public DungeonState state;
    public GameObject go;
  }
}
