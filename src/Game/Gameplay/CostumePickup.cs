namespace Game.Gameplay
{
	using UnityEngine;
	using Common.ObjectManager;
	using Common.Item;
	using Common.Hero;
	using Common.Util;

	public partial class CostumePickup : Pickup
	{
		private int id;

		public GameObject heroPrefab;

		[HideInInspector]
		public GameObject costumeGO;

		private Costume costume;

		public void SetCostume(int id)
		{
			this.id = id;

			// Once a model exists, only the id is updated and no model is rebuilt.
			if (costumeGO) return;

			//must be done here since the hero is not ready in the editor.
			var h = HeroUtil.CreateSilentHero();

			this.costume =  ObjectManagerHub.Instance.Static.CostumeFactory.GetInstance(id) as Costume;
			this.costumeGO = costume.InstantiatePrefab();

			//when the player is at the sell vendor there is no hero instance, so update the costume visually only
			if (h == null)
			{
				// Without a hero, only the bare costume model is shown.
				costumeGO.transform.parent = itemMesh;
				GameObjectUtil.InitializeObject(costumeGO);
					
				//reset layer
				MeshUtil.SetLayerRecursively(costumeGO.transform, 0);
				return;
			}


			//set hero mesh
			GameObject heroMesh = GameObject.Instantiate(heroPrefab) as GameObject;
			
			h.SetSceneObject(heroMesh);
			h.ApplyItemModels(heroMesh);
			
			var hd = h.getHeroData();
			// Zero means no costume is equipped.
			if (hd.equippedCostume != 0)
			{
				string matName = (ObjectManagerHub.Instance.Static.CostumeFactory.GetInstance(hd.equippedCostume) as Costume).GetIdString();
				MeshUtil.ApplyMaterial(heroMesh, matName);
			}

			//set any equiped items on mesh
			EquipableItem[] equipables = h.GetEquippedItems();
			foreach (var equipable in equipables)
			{
				if (equipable != null)
				{
					string recipeID = equipable.ItemRecipeBlueprint().idString;
					string resultID = equipable.craftedItemData.itemVariation.ToString();
					// The material name is the blueprint id string followed by the result id.
					string currentMaterial = recipeID + resultID;
					
					MeshUtil.ApplyMaterial(heroMesh, currentMaterial);
				}
			}
				
			//set the costume mesh itself and put in correct layer
			MeshUtil.AttachEquipmentModel(heroMesh, costumeGO, costume.GetIdString(), Constants.CostumeMaterialType, false, null);
			string matToDisplay = costume.GetIdString();
			// Everything except the costume is hidden, so the pickup shows just that piece on the
			// hero model.
			this.DeactivateEverythingButCostume(heroMesh.transform, matToDisplay);
			
			//cleanup and move to final destination
			heroMesh.transform.parent = itemMesh;
			// Layer 0 is set after MeshUtil.AttachEquipmentModel has placed the costume on its own
			// layer.
			MeshUtil.SetLayerRecursively(heroMesh.transform, 0);
			GameObjectUtil.InitializeObject(heroMesh);

			// The model is shown at 60% size.
			heroMesh.transform.localScale = Vector3.one * 0.6f;
			// costumeGO now holds the whole hero model, so a later SetCostume returns early.
			this.costumeGO = heroMesh;
		}
		
		/// <summary>
		/// Hides every part of the model but those that wear the costume's material.
		/// </summary>
		private void DeactivateEverythingButCostume(Transform root, string material)
		{
			foreach (Renderer part in root.GetComponentsInChildren<Renderer>(true))
			{
				part.gameObject.SetActive(part.sharedMaterial != null && part.sharedMaterial.name == material);
			}
		}

		public override void CopyMaterialValues(GameObject go)
		{
			// The copy rebuilds its own model from the same id.
			go.GetComponent<CostumePickup>().SetCostume(id);
		}

		protected override bool FitsInventory()
		{
			// Costumes unlock instead of taking an inventory slot, so they can always be picked
			// up.
			return true;
		}

		protected override string CantFitInventoryMessage()
		{
			return string.Empty;
		}
		
		protected override bool OnlyPickUpIfFitsInventory()
		{
			return false;
		}

		protected override void AddToUI()
		{
			base.AddToUI();
			// Picking up a costume unlocks it on the character equipment.
			ObjectManagerHub.Instance.InventoryManager.GetHeroCostumes().UnlockCostume(id);
			SendMessageToPlayer("converter_unlocked: " + LocaUtil.GetText(costume.GetIdString()));
		}
		
		public override void OnCollectedTriggered()
		{
			
		}
		
		protected override void Update()
		{
			this.itemMesh.RotateAround(this.cachedTransform.position, Vector3.up, Time.deltaTime * rotationSpeed);
			
			base.Update();
		}

	}
}
