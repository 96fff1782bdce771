/*
 * Extends NPC combat handling for mini-bosses. Each frame after the base update, it refreshes the
 * damage display while the damage anchor is visible to the camera. Once per component, it shows an
 * ultimate-charging overlay the first time the player is in combat while this NPC's AI is in the
 * attack state.
 */
using Common.Util;
using Common.ObjectManager;
using Game.AI;
using Game.UI.HUDElements;

namespace Game.Core
{
    public class NPCMiniBossCombatController : NPCCombatController
    {
        /// <summary>
        /// Never reset, so the overlay appears at most once per component lifetime.
        /// </summary>
        private bool shownUltimateCharging = false;

        // Update is called once per frame
        protected override void Update () {
			base.Update ();

			if (this != null)
			{
			    // All of the extra behaviour requires the character to be an NPCController.
			    NPCController npcController = character as NPCController;
			    if (npcController != null)
			    {
			        var cameraControl = this.GetCameraControl();
			        if (cameraControl != null)
			        {
			            if (GameObjectUtil.GameObjectIsVisible(damageAnchor.gameObject, cameraControl.camera))
			            {
			                ShowDamageDisplay();
			            }
			        }

			        if (!shownUltimateCharging)
			        {
			            if (AIManager.GetInstance().IsPlayerInCombat())
			            {
			                if (baseAI.BaseFSM.GetCurrentState() == AISTATES.ATTACK )
			                {
			                    shownUltimateCharging = true;

			                    // The text combines a localized phrase with the NPC's name looked
			                    // up through its localizationID; the created overlay is not kept.
			                    TextOverlayBase overlay = TextOverlayBase.CreateOverlay(TextOverlayType.UltimateCharged,
			                        LocaUtil.GetText("LOC_ENEMY_IS_ULTIMATE_CHARGING") + "6776" + LocaUtil.GetText(npcController.localizationID), true, false);
			                }
			            }
			        }
			    }
			}
		}
	}
}
