/*
 * Plays a scripted walk that leads the player through a list of waypoints while a camera tweener
 * moves between shots. Start waits for the preloader to be destroyed if it is open.
 * CheckForCutScene then decides whether to play, locks input and hides the game UI. Nodes are
 * taken from the front of the list: CheckForNextNode waits, WalkToNextNode sets the target, and
 * LateUpdate pushes the player there and asks for the next node. An empty list ends in a last
 * camera tween and ReturnToPlay.
 */
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;
using Common.Settings;
using Game.UI.HUDElements;
using Game.Core;
using Game.UI;
using System;
using System.Collections.Generic;
using Tutorial;
using UnityEngine;

namespace Game.Gameplay
{
    public class MovePlayerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// One waypoint. After waitSecs the player is pushed toward target and the camera tweens to
        /// camTarget, which is skipped when null. As the walk begins, every trigger's object is set
        /// to its mapped state.
        /// </summary>
        [Serializable]
        public class AnimationNode
        {
            public float waitSecs;
            public Transform target;
            public Transform camTarget;
            public BehaviourMapping[] triggers;
        }

        public float stopAtDiff = 1f;
        public float waitSecsAfterStart = 2f;

        PlayerController pc;
        public TweenTransform camTweener;
        /// <summary>
        /// Set once the node list runs out, which stops LateUpdate from pushing the player.
        /// </summary>
        bool finished;
        Transform currentTarget;
        public List<AnimationNode> nodes;
        CutsceneUI cutsceneUI;

        public bool debugTrigger = false;

        void Start()
        {
            if (Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER))
            {
                // The check is deferred until a dialog event reports that the preloader was
                // destroyed.
                Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(CheckForPreloaderClose);
            }
            else
            {
                CheckForCutScene();
            }
        }

        void CheckForPreloaderClose(DialogEvent e)
        {
            if (e.GetDialogType() == DIALOG_TYPE.PRELOADER && e.EventType == DialogEventType.Destroyed)
            {
                // The listener is removed first, so a later preloader close cannot start the
                // sequence a second time.
                Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(CheckForPreloaderClose);
                CheckForCutScene();
            }
        }
        
        void CheckForCutScene()
        {
            var run = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon;
            // ReturnToPlay writes iapIntervals into this same per-dungeon count, so once the
            // sequence has played in a dungeon, this check returns early. Without a dungeon, the
            // sequence plays only when debugTrigger is set.
            if (run != null)
            {
                var completed = SettingsUtil.getIAPCountFromDungeon(run);
                if (completed >= run.iapIntervals)
                    return;
            } else if (!debugTrigger) {
                return;
            }

            pc = this.GetPlayerObject().GetComponent<PlayerController>();
            GameManagerBase.GetInstance().InputManager.SetTutorialPause(true);
            Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.StartRoomLock);
            cutsceneUI = CutsceneUI.Spawn(gameObject);
            Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.GAME_UI, false);
            // LateUpdate does nothing during this delay because currentTarget is still null.
            Invoker.Invoke(CheckForNextNode, waitSecsAfterStart);
        }

        void CheckForNextNode()
        {
            if (nodes.Count > 0)
            {
                var node = nodes[0];
                // A waitSecs of zero or less walks at once. The node stays in the list until
                // WalkToNextNode removes it.
                if (node.waitSecs > 0f)
                {
                    Invoker.Invoke(WalkToNextNode, node.waitSecs);
                }
                else {
                    WalkToNextNode();
                }
            } else {
                finished = true;
                if (camTweener != null) // Camera Tweener
                {
                    camTweener.AddOnFinished(StopCameraTweens);
                    var cc = Common.ObjectManager.ObjectManagerHub.Instance.CameraControl;

                    var t = this.GetPlayerObject().transform;
                    var obj = new GameObject();
                    // The closing shot sits at the player's position plus the camera's offset
                    // scaled by zoom, looking at a point one unit above the player. For example,
                    // an offset of (0, 10, -10) at zoom 1 gives player + (0, 10, -10), facing
                    // along (0, -9, 10).
                    obj.transform.position = t.position + cc.vOffset * cc.fZoomFactor;
                    obj.transform.rotation = Quaternion.LookRotation(t.position - obj.transform.position + Vector3.up);
                    TweenCameraTo(obj.transform);

                } else {
                    ReturnToPlay();
                }
            }
        }

        void WalkToNextNode()
        {
            // The head is removed here rather than in CheckForNextNode, so the node stays queued
            // during its wait and nodes[0] is still that node.
            var node = nodes[0];
            nodes.RemoveAt(0);
            currentTarget = node.target;
            TweenCameraTo(node.camTarget);
            foreach (var event_trigger in node.triggers)
            {
                event_trigger.obj.ApplyState(event_trigger.state);
            }
        }

        void TweenCameraTo(Transform to)
        {
            if (to != null && camTweener != null)
            {
                var cc = Common.ObjectManager.ObjectManagerHub.Instance.CameraControl;
                // Each tween starts where the previous one was aimed. On the first call there is
                // no previous target, so it starts from the cut-scene layer's transform.
                camTweener.from = camTweener.to;
                if (camTweener.from == null)
                    camTweener.from = cc.cutSceneLayer.transform;
                camTweener.to = to != null?
                    to : cc.cutSceneLayer.transform;
                // The tweener claims the cut-scene layer only if nothing holds it. If another
                // transform already fixes the layer, the tween is set up but not played.
                if (cc.cutSceneLayer.FixedTransform == null)
                    if (to != null)
                        cc.cutSceneLayer.FixedTransform = camTweener.transform;
                if (cc.cutSceneLayer.FixedTransform == camTweener.transform)
                {
                    camTweener.ResetToBeginning();
                    camTweener.PlayForward();
                }
            }
        }

        void StopCameraTweens()
        {
            var cc = Common.ObjectManager.ObjectManagerHub.Instance.CameraControl;
            cc.cutSceneLayer.FixedTransform = null;
            ReturnToPlay();
        }

        void ReturnToPlay()
        {
            var run = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon;
            if (run != null)
            {
                // Storing iapIntervals makes the count reach the threshold that CheckForCutScene
                // tests, so later starts in this dungeon skip the sequence.
                SettingsUtil.setIapCountInDungeon(run, run.iapIntervals);
            }

            Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.StartRoomLock);
            // The controls come back unless a tutorial action still holds them.
            Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.Restore();
            cutsceneUI.FadeOutAndDestroy();
            Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.GAME_UI, true);
        }

        void LateUpdate()
        {
            if (!finished) // Player Pushing
            {
                if (pc != null)
                {
                    if (currentTarget != null)
                    {
                        var diff = currentTarget.position - pc.transform.position;
                        if (diff.magnitude > stopAtDiff)
                        {
                            // The full remaining vector is passed every frame. Once the distance
                            // falls to stopAtDiff or below, the target is cleared and the next
                            // node is requested.
                            pc.MoveRelative(diff);
                        }
                        else
                        {
                            currentTarget = null;
                            CheckForNextNode();
                        }
                    }
                }
            }
        }
    }
}
