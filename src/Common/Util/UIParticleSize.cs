using UnityEngine;
using System.Collections.Generic;


namespace Common.Util{
	using Material = UnityEngine.Material;
	public class UIParticleSize : MonoBehaviour {
		
	
		public float sizeMod;
		public int renderQueue = 4000;

		private List<Material> createdMaterials = new List<Material>();

		void Start () { 

			// Only objects on layers 12 or 9 are resized and get copied materials.
			if(gameObject.layer == 12 || gameObject.layer == 9){ 

				// Passing true includes inactive particle systems, while the renderer lookup below
				// only finds active ones.
				foreach(ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)){ 
					p.startSize *= this.sizeMod;
				}


				var renderers = GetComponentsInChildren<Renderer>();
				foreach(var s in renderers) {
					// Each renderer gets its own copy, so the render queue change leaves the
					// shared asset untouched.
					var copyMaterial = new Material(s.sharedMaterial);
					copyMaterial.renderQueue = renderQueue;
					s.material = copyMaterial;
		
					// Keep track of created materials so we can clean them up later
					createdMaterials.Add(copyMaterial);
				}
			} 

		}

		void OnDestroy()
		{
			// Ensure all materials created are cleared up when this object is destroyed
			foreach (var material in createdMaterials)
				Object.Destroy(material);
		}

	}
} 
