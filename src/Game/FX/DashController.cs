using UnityEngine;
using System.Collections.Generic;
using Game.Util;

namespace Game.FX
{
	/// <summary>
	/// Keeps one pool of dashes per entry in dashPrefabs, indexed by dash type; dashPrefabs must
	/// not be empty.
	/// </summary>
	public class DashController : MonoBehaviour 
	{	[SerializeField] private DashInfo [] dashPrefabs;
		private float _timer = 0.0f;
		private int _currDashType = 1;
		private bool _active = false;
		private List<GameObject> [] _deactiveDashes;
		private List<GameObject> [] _activeDashes;
		public bool debugAlwaysActive = false;
		
		[System.Serializable]
		private sealed class DashInfo
		{
			public GameObject prefab;
			public float spawnFrequency = 2.0f;
		}
		
		public void Activate()
		{
			if (!_active)
			{
				// The type changes only when going from inactive to active, so repeated calls
				// while active keep the same trail.
				_currDashType = (_currDashType + 1) % dashPrefabs.Length;
			}
			
			if (!_active)
			{
				// One dash is shown at once and the timer restarts, so the next one comes a full
				// period later.
				_timer = 0.0f;
				ActivatePooledDash(_currDashType);
			}
			_active = true;
		}
		
		public void Deactivate()
		{
			_active = false;
		}
		
		// Use this for initialization
		void Awake () {
			_deactiveDashes = new List<GameObject>[dashPrefabs.Length ];
			_activeDashes = new List<GameObject>[dashPrefabs.Length ];
			
			for (int i = 0; i < dashPrefabs.Length; i++)
			{
				_deactiveDashes[i] = new List<GameObject>();
				_activeDashes[i] = new List<GameObject>();
				
				GameObject parentObject = new GameObject("DashParent" + i);
				
				// The parents are created in prefab order as children of this object; CreateDash
				// and ReturnDashToPool find them by child index, so no other child may come before
				// them.
				parentObject.transform.parent = transform;
				Common.Util.GameObjectUtil.InitializeObject(parentObject);
				
				//Need to pre instantiate a certain amount of prefabs so as to avoid
				//instantiating them during the game
				GameObject prefab = dashPrefabs[i].prefab;
				Game.Util.AnimateTiledTexture[] animationScript = prefab.GetComponentsInChildren<Game.Util.AnimateTiledTexture>(true);
				Game.Util.AnimateTiledTexture animatedTexture = animationScript[0];
				int nFrames = animatedTexture.NumFrames;
				// Pool size example: 24 frames at 12 fps live 2 s; at 2 spawns per second that is
				// ceil(4) + 1 = 5 dashes.
				float lifeTime = nFrames / animatedTexture._framesPerSecond;
				
				//Number of dashes of a specific type that can be onscreen at any moment at full speed
				int nDashesPerType = Mathf.CeilToInt(lifeTime * dashPrefabs[i].spawnFrequency) + 1;
				
				for (int j = 0; j < nDashesPerType; j++)
				{
					GameObject newBlast = CreateDash(i);
					
					GameObject blast = newBlast;
					blast.SetActive(false);
					_deactiveDashes[i].Add(blast);
					
					Game.Util.AnimateTiledTexture textureScroll = blast.GetComponent<Game.Util.AnimateTiledTexture>();
					textureScroll.Stop();
				}
			}
		}
		
		void OnAnimationComplete(GameObject dash)
		{
			ReturnDashToPool(dash);
		}
		
		// Update is called once per frame
		void Update () {
			// A destroyed Unity object compares equal to null, and animation callbacks can still
			// arrive afterwards.
			if (this == null) return;
			
			if (!_active && !debugAlwaysActive) return;
			
			_timer += Time.deltaTime;
			// At most one dash spawns per frame. The modulo keeps the leftover time, so with a 0.5
			// s period a timer of 0.6 carries 0.1 into the next cycle.
			if (_timer > 1.0f/dashPrefabs[_currDashType].spawnFrequency)
			{
				GameObject newDash = ActivatePooledDash(_currDashType);
				_timer %= 1.0f/dashPrefabs[_currDashType].spawnFrequency;
			}
		}
		
		GameObject CreateDash(int dashType)
		{
			//Create a new blast
			GameObject newBlastPrefab = dashPrefabs[dashType].prefab;
			GameObject newBlast = GameObject.Instantiate(newBlastPrefab) as GameObject;
			
			Transform parent = transform.GetChild( dashType);
			newBlast.transform.parent = parent;

			SetDashTransformValues(newBlast.transform);
			AnimateTiledTexture textureScroll = newBlast.GetComponentInChildren<AnimateTiledTexture>();
			textureScroll.RegisterCallback(OnAnimationComplete);
			
			return newBlast;
		}

		
		GameObject ActivatePooledDash(int dashType)
		{
			if (this == null) return null;
			
			//Grab the object if there is one in the pool
			int nDashes = _deactiveDashes[dashType].Count;
			GameObject newDash;
			if (nDashes > 0)
			{
				// Takes from the end of the list so the removal doesn't shift the other entries.
				newDash = _deactiveDashes[dashType][nDashes-1];
				
				_deactiveDashes[dashType].RemoveAt(nDashes-1);
				newDash.SetActive(true);
			}
			else
			{
				//If there was not an object, create one
				newDash = CreateDash(dashType);
			}
			
			//Play the dash
			newDash.GetComponentInChildren<AnimateTiledTexture>().Play();
			// The position is zeroed while the dash is still under its type parent, then it is
			// moved under the shared root, so it stays where it spawned while this object moves.
			newDash.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			newDash.transform.parent = Helpers.TransformHolder.Root;
			
			//Add the blast to the active dashes
			_activeDashes[dashType].Add(newDash);
			
			return newDash;
		}
		
		void ReturnDashToPool(GameObject dash)
		{
			if (this == null) return;
			
			// A dash found in no active list is only stopped and hidden, not pooled.
			int dashType = -1;
			for (int i = 0; i < _activeDashes.Length; i++)
			{
				if (_activeDashes[i].Contains(dash))
				{
					dashType = i;
					break;
				}
			}
			
			dash.GetComponentInChildren<AnimateTiledTexture>().Stop();
			dash.SetActive(false);
			
			//Move it to the deactive list
			if (dashType != -1)
			{
				_deactiveDashes[dashType].Add(dash);
				bool success = _activeDashes[dashType].Remove(dash);
				
				//Update the dashes parent
				dash.transform.parent = transform.GetChild(dashType);
				
				//Update the dash's transform based on the parent
				Vector3 worldScale = dash.transform.localScale;
				SetDashTransformValues(dash.transform);
				dash.transform.localScale = worldScale;
			}
		}
		
		void SetDashTransformValues(Transform dash)
		{
			dash.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
			dash.localPosition = Vector3.zero;
		}
		
		//Need to remove the callback to the anim tiled texture when destroying this object
		void OnDestroy()
		{
				AnimateTiledTexture [] animationScript = GetComponentsInChildren< AnimateTiledTexture >(true);
				
				foreach(AnimateTiledTexture a in animationScript)
				{
					a.UnRegisterCallback(OnAnimationComplete);
				}
		}
	}
}
