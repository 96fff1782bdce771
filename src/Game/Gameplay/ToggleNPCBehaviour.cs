/*
 * Collects NPCs as the assigned NPCEventDispatchers report them and shows or hides them all when
 * the behaviour state changes. HIDE deactivates them and SHOW activates them, each at once or
 * after its own delay through Invoker. Handlers are subscribed in Awake, so only NPCs reported
 * after that are cached.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.NPC;

namespace Game.Gameplay
{
    /** BehaviorStateObject, toggles visible state of npc during BehaviorState.ACTION */
    public class ToggleNPCBehaviour : BehaviourStateObject
    {
		// ================================================================

        public float delayHide;
        public float delayUnHide;
        public NPCEventDispatcher[] npcComponents;
        public bool hideAfterSpawn;

        /// <summary>
        /// Grows with each batch and is never cleared in this class, so a GameObject reported twice
        /// is listed twice.
        /// </summary>
        private List<GameObject> cachedNPCs = new List<GameObject>();


		// ================================================================

        void Awake()
        {
            // if the npcs are created in runtime (e.g. enemy spawns), we need to cache the npcs
            foreach (NPCEventDispatcher dispatcher in this.npcComponents)
            {
                dispatcher.onNPCsAdded += this.OnNPCsAdded;
            }
        }

        void OnNPCsAdded(NPCEventDispatcher npcEventDispatcher, List<GameObject> npcs)
        {
            // Unsubscribes on the first report, so each dispatcher adds only its first batch of
            // NPCs.
            npcEventDispatcher.onNPCsAdded -= this.OnNPCsAdded;
            foreach (GameObject npc in npcs)
            {
                this.cachedNPCs.Add(npc);
                if (this.hideAfterSpawn)
                {
                    // With hideAfterSpawn set, new NPCs start hidden until a SHOW state arrives.
                    npc.SetActive(false);
                }
            }
        }
        
		// ================================================================

        protected override void OnStateChanged()
        {
            if(this.state == BehaviourState.HIDE)
            {
                if(this.delayHide <= 0)
                {
                    this.Hide();
                }
                else
                {
					Invoker.Invoke(this.Hide, this.delayHide);
                }
            }
            else if (this.state == BehaviourState.SHOW)
            {
                if (this.delayUnHide <= 0)
                {
                    this.UnHide();
                }
                else
                {
					Invoker.Invoke(this.UnHide, this.delayUnHide);
                }
            }
        }

        private void Hide()
        {
            this.ToggleObjects(false);
        }

        private void UnHide()
        {
            this.ToggleObjects(true);
        }

        private void ToggleObjects(bool active)
        {
            foreach (GameObject go in this.cachedNPCs)
            {
                // A cached NPC may have been destroyed since; Unity's null check skips it.
                if (go != null)
                {
                    go.SetActive(active);
                }
            }
        }
    }

}
