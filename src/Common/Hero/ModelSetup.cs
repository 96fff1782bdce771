/*
 * Builds a hero's visible model by instantiating each part prefab, applying skin-tone UVs to all
 * but hair parts, and attaching the copy under the Bip001 bone.
 */
using UnityEngine;

using Helpers;
using Common.Util;

namespace Common.Hero {


	public class ModelSetup : MonoBehaviour {

		public GameObject[] parts;
		public bool classAnimations;
		
		public void Init( HeroData data ) {

			foreach( GameObject part in parts ) {

				GameObject instance = GameObject.Instantiate (part) as GameObject;
				if( part.name.Contains( "Hair" ) == false ) { // DONOT wanna Skintone hair!
					MeshUtil.SetAllMeshUvs( instance, data.skinToneX, data.skinToneY );
				}
				MeshUtil.AttachEquipmentModel( gameObject, instance, string.Empty, "Bip001", false, HeroDataHolder.Value );
			}

			if( classAnimations == true ) {
				
				Animator animator = GetComponent< Animator >();
				// The parameter is the class enum value plus one, so enum value 0 sets 1.
				animator.SetInteger("Class", (int)data.heroClass + 1);
			}
		}
	}
}
