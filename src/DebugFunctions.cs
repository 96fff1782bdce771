/*
 * A debug shortcut that moves the player one step past the current tutorial stage. A call made
 * while the intro dialog is open ends the intro and returns. A later call cleans up the tutorial
 * dungeon on the global map, or jumps to the next level anywhere else. Two flags make each of
 * these happen only once per component.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.Tracking;
using Common.UI.Dialogs;
using Game.Core;
using Game.Util;
using UIManagement;
using Tutorial;



public class DebugFunctions : MonoBehaviour
{

    private bool _introDisabled = false;
    private bool _autoplaySkip = false;

    public void GotoNextFloor()
    {



        // Skip tutorials if in dungeons

        if (Application.loadedLevelName == "TutorialDungeon_Path")
        {
            // Leaving the tutorial dungeon turns sequence skipping off and marks the advance as
            // spent, so later calls skip the level jump.
            TutorialManager tm = Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager;
            tm.SetSequenceSkipping(false);

            _autoplaySkip=true; 

        }
        else
        {
            if (_introDisabled == false)
            {
                UIManager um = Common.ObjectManager.ObjectManagerHub.Instance.UIManager;
       
                if (um.IsDialogOpen(DIALOG_TYPE.INTRO_DIALOG))
                {

                    // All five intro funnel steps are tracked before End, as if the intro had been
                    // played through.
                    string[] funnels = { "marty_dialog", "garden", "tuts", "twobreezy_dialog", "profile" }; 
                    foreach(string funnel in funnels)
                        Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.TrackFunnel(Funnel.Tutorial_Intro, funnel);

                    GameObject m = um.GetDialog(DIALOG_TYPE.INTRO_DIALOG);
                    IntroViewModel box = m.GetComponent<IntroViewModel>();
                    box.End();

                    _introDisabled = true;

                    return;
                }
            }

            if (_autoplaySkip==false)
            {
           

                 if (Application.loadedLevelName == "GLOBAL_MAP")
                 {

                   
                     TutorialDungeonControl.introSpeechSkip=true;
                     TutorialManager tm = Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager;
                     tm.TrackFunnel(Funnel.Tutorial_Game, "new_map_debug");

                     
                     TutorialDungeonCleanup tdc = GameObject.FindObjectOfType<TutorialDungeonCleanup>();
                     tdc.Cleanup();

                 }
                 else
                 {
                     Game.Util.LevelTransition.GoToNextLevel();
                     InputManager.IsCheating();
                 }
                
                // Set after either branch, so the map cleanup or level jump happens at most once
                // per component.
                _autoplaySkip = true; 
            }
            
        }
        
    }
}
