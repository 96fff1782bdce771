using UnityEngine;
using Game.Core;
using Game.AI;
using Game.Common;

public class BossMusicTrigger : MonoBehaviour
{
	public GameObject bossMusicPrefab;

	bool registered;
	GameObject bossMusic;
	BaseAI baseAI;
    
	/// <summary>
	/// The registered flag makes repeat calls do nothing, so only one music object is made per
	/// boss.
	/// </summary>
	public void Engage()
	{
        if (InPlayableDungeon())
        {
            if (!registered)
            {
                baseAI = GetComponent<BaseAI>();
                baseAI.OnDied += OnDied;
                bossMusic = (GameObject)Instantiate(bossMusicPrefab);
                registered = true;
            }
        }
	}

    bool InPlayableDungeon()
    {
        if (ObjectManager.OM.dungeonRegistry.currentDungeon != null)
        {
            return ObjectManager.OM.dungeonRegistry.currentDungeon.dungeonIsPlayable;
        }
        // With no current dungeon, music plays only when a game manager exists.
        return GameManager.GetInstance() != null;
    }

	void OnDestroy()
	{
        if (baseAI != null)
        {
            baseAI.OnDied -= OnDied;
        }
	}

	void OnDied(BaseAI aiBase)
	{
		// Unsubscribes here and in OnDestroy, so a boss that dies and is later destroyed is not
		// unsubscribed twice with any effect.
		aiBase.OnDied -= OnDied;
        
		// Stop the music
		Destroy(bossMusic);
	}
}
