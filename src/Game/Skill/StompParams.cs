/*
 * Holds per-prefab stomp tuning that StompAction reads from its start prefab.
 */
using UnityEngine;
using Game.Util;

namespace Game.Skill
{
    public class StompParams : MonoBehaviour
    {
        public float knockUpHeight = 2.0f;
        public float stompTime = 0.875f;
    }
}
