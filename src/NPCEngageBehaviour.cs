using UnityEngine;
using Game.Audio;
using Game.Core;
using Game.AI;
using Common;

/// <summary>
/// Handles sfx and music when boss NPCs "engage" the player.
/// </summary>
public class NPCEngageBehaviour : MonoBehaviour {

    /// <summary>
    /// The optional boss music prefab
    /// </summary>
    public GameObject bossMusicPrefab;
    public bool taunt;
    public float tauntPauseTimeout;

    private bool hasEngaged = false;

    public SoundEffectType engageVoice;
    public int engageVoiceIndex = -1;
    private GameObject instance;
    private BaseAI ai;

    /// <summary>
    /// When the NPC is engaged this method is called, which will play the voice
    /// sound specified, and start the boss's music if there is one.
    /// </summary>
    public void EngageAnimation(Animator animator, int animationHash) {

        // With no current dungeon, the check falls back to whether a GameManagerBase instance
        // exists.
        if (!InPlayableDungeon()) return;

        if(!hasEngaged) {            
            ai = GetComponent<BaseAI>();
            ai.AIBaseEventHandler += OnDied;
            if (taunt) {
                animator.SetTrigger( animationHash );
                // The AI stays paused for tauntPauseTimeout seconds while the taunt animation
                // plays. Unpause then plays the engage voice, so that voice only plays when taunt
                // is set.
                ai.Pause( true );
                Invoker.Invoke( Unpause, tauntPauseTimeout );
            }
            if(bossMusicPrefab != null) {
               instance = GameObject.Instantiate(bossMusicPrefab) as GameObject;
            }

            hasEngaged = true;
        }
    }
    
    void Unpause() {
        ai = GetComponent<BaseAI>();
        ai.Pause( false );

        if( engageVoice != SoundEffectType.None ) {
            SfxManager sfxMan = Common.ObjectManager.ObjectManagerHub.Instance.SFXM;
            AudioSource voiceTeaseSource = sfxMan.PlayLibrarySoundByIndex( engageVoice, engageVoiceIndex, ai.transform.position, SoundChannelType.NPCVoiceEngage );
        }
    }

    private bool InPlayableDungeon() {
        if (Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null) {
            return Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.Started();
        } else  {
            return GameManagerBase.GetInstance() != null;
        }
    }

    void OnDestroy() {
        // ai is only set once the NPC has engaged, so nothing was subscribed otherwise.
        if (ai != null) {
            ai.AIBaseEventHandler -= OnDied;
        }
    }

    void OnDied( BaseAI aiBase ) {
        // Unsubscribes itself so the handler runs once.
        aiBase.AIBaseEventHandler -= OnDied;
        if (instance != null) {
            Destroy( instance );
        }
    }
}
