/*
 * Plays boss music while this object's AI is alive: Engage spawns the music prefab once, the AI's
 * event destroys it again, and OnDestroy unhooks the handler if the object goes first.
 */
using UnityEngine;
using Game.Core;
using Game.AI;

public class BossMusicTrigger : MonoBehaviour
{
	public GameObject bossMusicPrefab;

	bool registered;
	GameObject bossMusic;
	BaseAI baseAI;
    
	public void Engage()
	{
        if (InPlayableDungeon())
        {
            // The registered flag makes repeated Engage calls subscribe and spawn music only once.
            if (!registered)
            {
                baseAI = GetComponent<BaseAI>();
                baseAI.AIBaseEventHandler += OnDied;
                bossMusic = (GameObject)Instantiate(bossMusicPrefab);
                registered = true;
            }
        }
	}

    bool InPlayableDungeon()
    {
        if (Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon != null)
        {
            return Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.Started();
        }
        // Without a dungeon, an existing GameManager counts as playable.
        return GameManager.GetInstance() != null;
    }

	void OnDestroy()
	{
        if (baseAI != null)
        {
            baseAI.AIBaseEventHandler -= OnDied;
        }
	}

	void OnDied(BaseAI aiBase)
	{
		aiBase.AIBaseEventHandler -= OnDied;
        
		// Stop the music
		Destroy(bossMusic);
	}
}
