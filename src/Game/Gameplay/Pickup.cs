/*
 * Moves a spawned pickup along an arc to a landing spot, bobs its mesh, then pulls it toward the
 * player and collects it on contact. Init must run first, because Update reads the spawn timing it
 * sets. After the spawn phase and a half-second grace, Update steers toward a player transform
 * that all pickups share through a static field. Collection calls OnTriggered, hands a copy to the
 * UI through UIPickup.Create and destroys this object, and subclasses hook in through the virtual
 * methods.
 */
using System;
using Common.ObjectManager;
using Common.UI.Elements;
using Common.Util;
using UnityEngine;
using Common.Item;
using Game.Core;
using Tutorial;
using Common.Material;

namespace Game.Gameplay
{
	public class Pickup : MonoBehaviour
	{
		public bool hovers = true;
		public UIPositions.Positions moveToPosition;

		protected float spawnTime;

		protected MeshRenderer meshRenderer;
		protected MeshFilter meshFilter;

		private bool m_Approaching;
		private float m_Speed;

		private bool m_Collected;
	
		protected Transform cachedTransform;
		public AnimationCurve spawnAnimation;

		protected Vector3 spawnTarget;

		protected Vector3 spawnOrigin;

		protected float spawnDuration;
        protected float spawnHeight;
		public float rotationSpeed = 200;
        public Transform itemMesh;
        public float hoverStartY = 0;

        //hover effect vars
        protected float hoverPhase = 0f;

		/// <summary>
		/// Shared by every pickup; it stays null until the first Update that finds the player, and
		/// after that all instances reuse it.
		/// </summary>
		protected static Transform playerTransform = null;

		protected virtual void Awake()
		{
			cachedTransform = transform;
			meshRenderer = GetComponent<MeshRenderer>();
			meshFilter = itemMesh.GetComponent<MeshFilter>();
            // A random starting phase keeps neighbouring pickups from bobbing in step.
            hoverPhase = UnityEngine.Random.Range(0.0f, (float)Math.PI*2.0f);
		}

		private void Start()
		{
			if (GameManagerBase.PickupsAllowed) OnStart();
		}

		/// <summary>
		/// Flight time and arc height both scale with distance: a landing spot 26 units away gives
		/// a 2 s flight (26 / 13) that peaks at about 2.9 units (26 / 9).
		/// </summary>
		public virtual void Init(Vector3 origin, Vector3 spawnPos)
		{
			spawnTime = Time.time;
			spawnOrigin = origin;
			spawnTarget = spawnPos;
			float distance = Vector3.Distance(spawnTarget, spawnOrigin);
			spawnDuration = distance / 13.0f;
			spawnHeight = distance / 9.0f; 
		}

		protected virtual void OnStart()
		{
		}

		protected virtual bool OnlyPickUpIfFitsInventory()
		{
			return false;
		}

		protected virtual bool FitsInventory()
		{
			return true;
		}

		protected virtual string CantFitInventoryMessage()
		{
			return String.Empty;
		}


		protected virtual void Update()
		{
			if (m_Collected)
				return;

			if (!GameManagerBase.PickupsAllowed)
				return;

            if (hovers && !m_Collected)
            {
                {
                    // adjust t to account for the sway animation
                    float swayAnimationLength = spawnDuration + .2f;
                    float totalAnimLength = spawnDuration + .7f;
                    float t = Time.time - spawnTime;
                                                         // set hoverTime = 0 before the swayAnimationLength, set it to 1 after the totalAnimLength.
                    float hoverTime = Mathf.Pow(Mathf.Clamp01((t - swayAnimationLength) / (totalAnimLength - swayAnimationLength)), 2f);
                                    


                    hoverPhase += Time.deltaTime * 2f;

                    float verticalHover = 0.7f;
                    // The sine is mapped into the range 0 to 0.7, then scaled by the fade-in.
                    float hoverAmount = (Mathf.Sin(hoverPhase) * verticalHover + verticalHover) * .5f;
                    hoverAmount *= hoverTime;
                    itemMesh.transform.localPosition = new Vector3(0, (hoverAmount + hoverStartY), 0);
                }
            }

			if (Time.time - spawnTime < spawnDuration)
			{
				float normalisedTime = (Time.time - spawnTime) / spawnDuration;
				// Raising t to the power 0.75 front-loads the horizontal motion, so the item slows
				// as it nears the target.
				Vector3 newPosition = Vector3.Lerp(spawnOrigin, spawnTarget, Mathf.Pow(normalisedTime, 0.75f));
				cachedTransform.position = newPosition;

				newPosition = Vector3.zero;
				// The curve sets the vertical profile over the flight, scaled by spawnHeight, and
				// moves only the mesh, not the root.
				newPosition.y = spawnAnimation.Evaluate(normalisedTime)*spawnHeight;
				itemMesh.localPosition = newPosition;
			}

			if(Time.time - spawnTime < spawnDuration + .5f) {
				//Ignore pickup up items while in spawn animation.
				return;
			}

			// Nothing is attracted or collected until the inventory UI exposes a GlowFX, and
			// OnUpdate is also skipped until then.
			if (GetGlowTarget() == null)
			{
				return;
			}

			if (playerTransform != null)
			{
				float distance = Vector3.Distance(cachedTransform.position, playerTransform.position);

				// An item counts as fitting unless a subclass both opts into the fit check and
				// reports no room.
				bool fitsInventory = !OnlyPickUpIfFitsInventory() || FitsInventory();

				float range = 11f;
				float closeRange = 7f;
				// Beyond 11 units the item stays put unless it is already approaching. Within 7
				// units, or once approaching, it accelerates. Between 7 and 11 units it drifts at
				// min(10, 20 / distance), for example 2 units/s at distance 10.
				if (distance > range && !m_Approaching)
				{
					m_Speed = 0.0f;
				}
				else if (distance <= closeRange || m_Approaching)
				{
					if (fitsInventory)
					{
						// Nothing clears m_Approaching, so the item keeps chasing even after the
						// player moves beyond 11 units.
						m_Approaching = true;
						// At distance 4 this adds min(10, 5) * 20 = 100 units/s each second, and
						// the speed is then held between 1 and 25.
						m_Speed += Mathf.Min(10.0f, 20.0f / distance) * Time.deltaTime * 20.0f;
						m_Speed = Mathf.Min(m_Speed, 25.0f);
						m_Speed = Mathf.Max(m_Speed, 1.0f);
					}
				}
				else if (fitsInventory)
				{
					m_Speed = Mathf.Min(10.0f, 20.0f / distance);
				}

				if (fitsInventory)
				{
					cachedTransform.position = cachedTransform.position + Vector3.Normalize(playerTransform.position - cachedTransform.position) * m_Speed * Time.deltaTime;

					if (distance <= 1f)
					{
						PlayerPickup(playerTransform.gameObject);
					}
				}
				else if (distance <= 2f)
				{
					// An item that doesn't fit never moves, and it shows the full-inventory
					// message on every frame the player is within 2 units.
					ObjectManagerHub.Instance.DialogManager.ActionButtons.ShowHUDMessage(CantFitInventoryMessage(),true);
				}
			}
            else
            {
                // The lookup repeats each frame until the player exists; the frame that finds the
                // player skips attraction.
                GameObject goplayer = PlayerExtension.GetPlayerObject(this);
                if (goplayer != null)
                {
                    playerTransform = goplayer.transform;
                }
            }

			OnUpdate();
		}

		protected virtual void OnUpdate()
		{
		}

		public void PlayerPickup(GameObject playerGo)
		{
			if (m_Collected) Logger.LogError("Already collected item!", LoggerCategory.NO_CATEGORY);
			m_Collected = true;
			OnTriggered(playerGo);
			    AddToUI();
			Destroy(gameObject);
		}

		protected virtual void OnTriggered(GameObject player)
		{
		}

		virtual protected IGlowableUIElement GetGlowTarget()
		{
			var targetTransform = ObjectManagerHub.Instance.DialogManager.GetPosition(UIPositions.Positions.INVENTORY);
			if (targetTransform != null)
			{
				return targetTransform.GetComponentInChildren<GlowFX>();
			}
			return null;
		}

		virtual protected void AddToUI()
		{

            if (GameManagerBase.PickupsAllowed == false)
            {
                return;
            }

			Pickup item = UIPickup.Create(gameObject, moveToPosition, GetGlowTarget());
			// The UI copy is marked collected so that its own Update returns at once instead of
			// running the spawn and attraction logic again.
			item.m_Collected = true;
		}

		public virtual void CopyMaterialValues(GameObject go)
		{
		}

		public virtual void OnCollectedTriggered()
		{
		}

		protected void SendMessageToPlayer(string message)
		{
			if (ObjectManagerHub.Instance.DialogManager.ActionButtons != null)
			{
				ObjectManagerHub.Instance.DialogManager.ActionButtons.ShowHUDMessage(message, false);
			}
		}

        /// <summary>
        /// With a player, the amount is added locally and sent to the server as loot. With no
        /// player, it is added locally only while the tutorial is being cleaned up; otherwise only
        /// a warning is logged.
        /// </summary>
        protected void AddCurrencyToInventory(CURRENCY_IDs currency, int amount)
        {
            if (ObjectManagerHub.Instance.Player != null)
            {
                ObjectManagerHub.Instance.InventoryManager.GetCurrencies().ModifyCurrency((int)currency, amount);
                // The pickup reaches the server as it is taken.
                Game.Loot.Base taken = new Game.Loot.Base();
                taken.AddCurrency(new Currency(currency, amount));
                Server.GameServer.Send(Game.Loot.LootManager.AddLootCommand, taken.ToJObject());
            }
            else if (TutorialManager.ShouldCleanupTutorial())
            {
                ObjectManagerHub.Instance.InventoryManager.GetCurrencies().ModifyCurrency((int)currency, amount);
            }
            else
            {
                LogAddToInventoryWarning();
            }
        }

        protected void LogAddToInventoryWarning()
        {
            Logger.LogWarning("OnTriggered: " + gameObject.name + " is used. AddCurrencyToInventory was called outside the tutorial, please investigate!", LoggerCategory.NO_CATEGORY);
        }
	}
}
