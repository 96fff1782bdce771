/*
 * Unity trigger that reports the current dungeon floor as completed when a collider with a given
 * tag first enters; HasTriggered keeps each instance from reporting twice.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.Tracking;

namespace Tracking
{
    public class DungeonTrackingStepTrigger : MonoBehaviour
    {
        bool HasTriggered;

        void OnTriggerEnter(Collider col)
        {
            if (col.tag == Helpers.StringTable.GetString2(30405))
            {
                if (!HasTriggered)
                {
                    ObjectManagerHub.Instance.currentActivity.mDungeon.DungeonStats.TrackDungeonFloorCompleted();
                    HasTriggered = true;
                }
            }
        }
    }
}
