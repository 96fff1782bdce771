/*
 * Shows a cubelet pickup whose look and inventory item come from an id and a tier, and makes its
 * mesh tumble in random quarter turns. SetCubelet finds the matching entry in cubeletRefList to
 * set the mesh, glow and colours. Update eases each turn along rotationAnimation and then picks
 * the next turn.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Util;
using Game.Util;
using UnityEngine;

namespace Game.Gameplay
{
	using Common.Hero;
	using Common.Item;
	public class CubeletPickup : ItemPickup
	{
		private CUBELET_IDs id;
		private int tier;
		public ParticleSystem particles;

		//newer cubelet look
		private float transA = 0.0f;//zero to one
		private Quaternion source;
		private Quaternion target;
		public AnimationCurve rotationAnimation;
		
		public MaterialInstanceColor[] instanceColors;
		public ParticleSystem[] additionalParticles;

		#region CubeletList

		[System.Serializable]
		public struct CubeletRef
		{
			public int tier;
			public Color color;
			public float glowSize;
			public Mesh mesh;
		}

		[System.Serializable]
		public struct CubeletRefList
		{
			public CUBELET_IDs id;
			public List<CubeletRef> refs;
		}

		public List<CubeletRefList> cubeletRefList = new List<CubeletRefList>();
		#endregion
		
		protected override void Awake()
		{
			base.Awake();
			
			source = Quaternion.identity;
			SetNextRotationTarget();
		}

		public void SetCubelet(CUBELET_IDs id, int tier, int amount)
		{
			foreach(CubeletRefList crl in cubeletRefList)
			{
				if(crl.id == id)
				{
					List<CubeletRef> refs = crl.refs;
					foreach (var r in refs)
					{
						if(r.tier == tier)
						{
							meshFilter.mesh = r.mesh;
							particles.startSize = r.glowSize;
							particles.startColor = r.color;
							foreach (var c in instanceColors)
							{
								c.color = r.color;
							}

							foreach (ParticleSystem p in additionalParticles)
							{
								p.startColor = r.color;
							}
							// This only leaves the tier loop, so the rest of the id lists are
							// still scanned. With no match, the look stays as it was, but the item
							// id and amount are still set.
							break;
						}
					}
				}
			}
			this.id = id;
			this.tier = tier;
			itemId = InventoryManager.GetCubeletItemId(this.id, this.tier);
			this.itemAmount = amount;
		}
		
		public override void CopyMaterialValues(GameObject go)
		{
			go.GetComponent<CubeletPickup>().SetCubelet(id, tier, itemAmount);
		}

		protected override void Update()
		{
			base.Update();
			
			// At 1.5 per second, a turn takes about 0.67 seconds. Clamp01 returns exactly 1, which
			// the equality check below relies on.
			transA = Mathf.Clamp01(transA + (Time.deltaTime * 1.5f));
			var val = rotationAnimation.Evaluate(transA);
			var euler = Quaternion.Lerp(source, target, val).eulerAngles;
			
			this.itemMesh.localEulerAngles = euler;
			if(transA == 1.0f)
			{
				source = target;
				SetNextRotationTarget();
			}
		}

		void SetNextRotationTarget()
		{
			this.transA = 0.0f;
			Vector3 euler = this.itemMesh.localEulerAngles;

			float amm = 0;
			while(amm == 0)
			{
				// The integer Range excludes 3, giving -2 to 2, and the loop rejects 0. The turn
				// is therefore -180, -90, 90 or 180 degrees about a randomly chosen local axis.
				amm = Random.Range(-2, 3) * 90;
			}
			euler[Random.Range(0, 3)] += amm;

			target = Quaternion.Euler(euler);
		}
	}
}
