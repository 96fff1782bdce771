using UnityEngine;
using Game.AI;
using Common.Util;
/// <summary>
/// The main effect of the teleporter: the spawning of the gnomes and the yellow magical light
/// </summary>
public class TeleporterBehaviour : MonoBehaviour
{
    public ParticleSystem[] initialSystems;
    public GameObject mainEffectObject;
    public int nonCombatFramesToActivate  = 5;
    private int _nonCombatFrames = 0;

    void FixedUpdate()
    {
        // Activation needs nonCombatFramesToActivate consecutive fixed steps out of combat. Any
        // step in combat resets the count to zero.
        if (_nonCombatFrames < nonCombatFramesToActivate)
        {
            if (!AIManager.InCombat())
            {
                _nonCombatFrames += 1;
            }
            else
            {
                _nonCombatFrames = 0;
            }
        }
        else
        {
            // Once the threshold is reached, Activate runs on every fixed step after that and
            // reapplies the same state.
            Activate();
        }
    }

    void Activate()
    {
        foreach(ParticleSystem system in initialSystems)
        {
            system.enableEmission = false;
        }
        mainEffectObject.SetActive(true);
    }
}
