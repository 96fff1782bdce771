/*
 * A floating power-up that picks one of three upgrades at start, shows the upgrade's name as text
 * and spins faster as the player nears. It applies the upgrade when the player touches it. The
 * index chosen in Start selects both the label and the upgrade case in OnTriggerEnter.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using System;
using Tutorial;

public class PowerUp : MonoBehaviour
{	
    private int _powerupIndex;		

	private static string[] _powerupNames = {
		"Strength",
		"Resolve",
		"Valour"
	};
								
	private GameObject _player;		

	private float _rotMinSpeed = 50.0f;
	private float _rotMaxSpeed = 50.0f;
	private float _minDist = 300.0f;			
	private float _maxDist = 7.5f;

	void Start ()
	{
		//run first in the 0-2 spectrum
        this._powerupIndex = UnityEngine.Random.Range(0, _powerupNames.Length);

        TextMesh mesh = this.GetComponent<TextMesh>();
		mesh.text = _powerupNames[this._powerupIndex];
    }

	void Update()
	{	
		//obtain a reference to the player object
		if (this._player == null)
		{
			// Until the player is found, the spin speed keeps its last value, which is 50 at
			// first.
			this._player = GameObject.FindGameObjectWithTag("Player");
		}
		else
		{
			//get the distance between player and power up
			//Using the distance to me the player, then calculate the amount of 'spin' on the object
			float distance = Vector3.Distance(this.transform.position, this._player.transform.position);
			// Spin speed in degrees per second runs from 300 at zero distance down to 50 at 7.5
			// units or more, since Lerp clamps t; at 3.75 units it is 175.
			this._rotMinSpeed = Mathf.Lerp(_minDist, _rotMaxSpeed, distance / _maxDist);
		}				
			
		//powerup spinning around with 'idle' action
		this.transform.Rotate( 0, this._rotMinSpeed*Time.deltaTime, 0);		
    }

	void OnTriggerEnter(Collider col)
	{
		Game.Core.CombatController cc = col.GetComponent<Game.Core.CombatController>();
		// Only colliders tagged Player that also carry a CombatController count.
		if (col.tag == "Player" && cc != null)
		{
            // The level-up message is spawned before the switch, which then sets its text to match
            // the upgrade.
            GameObject go = UnityEngine.Object.Instantiate(ResourceUtil.Load<GameObject>("Message_LevelUp", false)) as GameObject;
            switch (this._powerupIndex)
            {
                case 0:
                    // Strength
                    GameManagerBase.GetInstance().GetUpgradeManager().OnDamageUpgrade(1);
                    go.GetComponent<LevelUp>().SetMessage("ATTACK INCREASED!");
                    break;
                case 1:
                    // Resolve
                    GameManagerBase.GetInstance().GetUpgradeManager().OnRegenerationUpgrade(1);
                    go.GetComponent<LevelUp>().SetMessage("REGENERATION INCREASED!");
                    break;
                case 2:
                    // Valour
                    GameManagerBase.GetInstance().GetUpgradeManager().OnMaxHealthUpgrade(1);
                    go.GetComponent<LevelUp>().SetMessage("HEALTH INCREASED!");
                    break;
            }			

			// Plays the pickup effect at this position, then removes the power-up.
			UnityEngine.Object.Instantiate(ResourceUtil.Load<GameObject>("gameFX/pickuprgb", false), transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}
