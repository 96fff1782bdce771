/*
 * Starts the dungeon's 360 animation when a collider tagged "WINGDOOR" enters.
 */
using UnityEngine;
using Common.Util;

namespace Game.Level
{
    public class BossWingTransition : MonoBehaviour
    {
        void OnTriggerEnter(Collider col)
        {
            if (col.tag == "WINGDOOR")
            {
                DungeonUtil.OpenDungeon360Animation();
            }
        }
    }
}
