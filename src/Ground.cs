/*
 * On start, hands the shared material of its first child's first child to the MaterialScroll on
 * the same object.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var scroll = GetComponent<MaterialScroll>();
		scroll.material =  GetChildMaterial();
	}

	Material GetChildMaterial(){ 
		var image = transform.GetChild(0);
		if(image != null){ 
			var table = image.transform.GetChild(0); 
			if(table != null){ 
				return table.renderer.sharedMaterial;
			}
		}
		return null;
	}
}
