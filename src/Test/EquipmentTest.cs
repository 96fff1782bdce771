/*
 * Spawns a row of test heroes from a prefab and straps copies of the toEquip items onto them. Each
 * SpawnModels run, which Start also triggers, first destroys all ModelSetup and SpeechBubble
 * objects. It then creates hero data for each character, instantiates the prefab and initializes
 * its model. Only characters after the first receive equipment.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Hero;
using Common.Util;
using Server;


namespace Test {
public class EquipmentTest : MonoBehaviour {
    public int                   numberOfCharacters;
    public GameObject            prefab;
    public GameObject[]          toEquip;
    List<GameObject>             spawnedCharacters;
    Vector3                      characterOffset;


    void Start() {
        SpawnModels();
    }

    public void SpawnModels() {
        // Clearing earlier objects lets repeated calls respawn without leaving duplicates behind.
        foreach (var item in FindObjectsOfType<ModelSetup>()) {
            Destroy(item.gameObject);
        }
        
        foreach (var item in FindObjectsOfType<SpeechBubble>()) {
            Destroy(item.gameObject);
        }

        spawnedCharacters = new List<GameObject>();

        for (int i = 0; i < numberOfCharacters; i++) {
            var heroData = Server.DServer.HeroFactory.CreateHero(0);
            var hero = new Hero(heroData);
            var character = Object.Instantiate(prefab) as GameObject;

            if (i > 0) {
                //we want to preserve the spawned one without the mesh updates
                spawnedCharacters.Add(character);
            }
            
            character.AddComponent("cs_enum_ModelSetupTestUpdateEachFrame");
            // Characters stand 3 units apart along world right, so index 2 sits 6 units from this
            // object.
            character.transform.position = transform.position + Vector3.right * i * 3f;

            hero.CreateCharacterController();
            hero.InitModel(character);
        }
        
        //now strap the items onto the characters
        foreach (var item in toEquip) {
            if (item != null) {
                foreach (var spawnedCharacter in spawnedCharacters) {
                    // A separate instance per character keeps each character's item independent.
                    var newItem = Object.Instantiate(item) as GameObject;
                    // Names beginning with sbs_For_ pick the left slot; all others the right.
                    string slotString = newItem.name.StartsWith("sbs_For_") ? "sbs_Toward_left" : "sbs_Toward_right";
                    MeshUtil.EquipThing(spawnedCharacter, newItem, newItem.name, slotString, false, null);
                }
            }
        }
    }
}
}
