/*
 * Animates the colors of listed particle systems and material color components through a queue of
 * timed nodes. On each fixed step, the last applied color moves toward the current node's target,
 * while alpha follows that node's curve. An empty queue is refilled with every palette color in
 * random order. EndAnimation stops the refilling and queues a single fade-out node, after which
 * colors go to transparent black and the animation halts. Enabling the component restarts from a
 * fade-in node.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game.Core;

namespace Game.Util
{
	public class ColorParamsAnimation : MonoBehaviour
	{
		#region ColorNode

		[Serializable]
		public class ColorNode
		{
			public Color color;
			public AnimationCurve alphaTween;
			public float time;

			public ColorNode(Color color, AnimationCurve tween, float time)
			{
				this.color = color;
				this.alphaTween = tween;
				this.time = time;
			}
		}

		#endregion

		private ColorNode node;

		private float startTime;

		private Color startColor;

		/// <summary>
		/// Pending nodes, taken from the front.
		/// </summary>
		private List<ColorNode> queue = new List<ColorNode>();

		public Color[] colorPalette;

		public AnimationCurve fadeInCurve;

		public AnimationCurve fadeOutCurve;

		public float fadeInTime = 1;

		public float fadeOutTime = 1;

		public float intervalTime = 0.5f;

		public Color endColor;

		/// <summary>
		/// Once set, the empty queue is no longer refilled.
		/// </summary>
		private bool hasSceneEnded = false;

		public List<ParticleSystem> particleSystems;

		public List<MaterialInstanceColor> instanceColors;

		public List<GameObject> nonLowQualityNodes;

		void OnDisable()
		{
			Color color = Color.black;
			color.a = 0;
			SetColor(color, true);
		}

		void OnEnable()
		{
			ValidateQualityNodes();
			RestartAnimation();
		}

		/// <summary>
		/// At low quality, removes the systems listed in nonLowQualityNodes and deactivates them.
		/// The index steps back after each removal so the next element is not skipped.
		/// </summary>
		private void ValidateQualityNodes()
		{
			for(int i=0;i<particleSystems.Count;i++)
			{
				ParticleSystem ps = particleSystems[i];
				
				if(QualityManager.qualityLevel == QualityManager.QualityLevel.LowQuality)
				{
					if(nonLowQualityNodes.Contains(ps.gameObject))
					{
						particleSystems.RemoveAt(i);
						ps.gameObject.SetActive(false);
						i--;
					}
				}
			}
		}

        void RestartAnimation()
        {
            Color color = Color.black;
            color.a = 0;
            SetColor(color, true);

            hasSceneEnded = false;
            // With node cleared, SetNextNodeActive refills the queue and starts its first node.
            node = null;

            SetNextNodeActive();

            // Only the first node of a restart gets the fade-in curve and time.
            node.alphaTween = this.fadeInCurve;
            node.time = this.fadeInTime;
        }

        void AddRandomQueue()
		{
			List<Color> colors = new List<Color>(colorPalette);

			int intervalCount = 0;
            while (colors.Count > 0)
			{
				int randomIndex = UnityEngine.Random.Range(0, colors.Count);
                Color randomColor = colors[randomIndex];
                // Both curve keys sit at time 0 with value 1, so alpha stays at 1. Each palette
                // color is shown for intervalTime seconds.
                queue.Add(new ColorNode(randomColor, AnimationCurve.Linear(0, 1, 0, 1), intervalTime));
				colors.RemoveAt(randomIndex);
				intervalCount++;
			}
        }
		
        void FixedUpdate()
        {
            if (node != null && Time.fixedTime >= startTime + node.time)
            {
                SetNextNodeActive();
            }

            SetColorByNodeTime();
        }
		
		void SetNextNodeActive()
		{
			if(!hasSceneEnded && queue.Count ==0)
			{
				AddRandomQueue();
			}
			
			if(queue.Count >0)
			{
				startTime = Time.fixedTime;
				node = queue[0];
				queue.RemoveAt(0);
			}
			else
			{
				// Reached only after EndAnimation's node has run.
				node = null;
				startTime = 0;
				Color color = Color.black;
				color.a = 0;
				SetColor(color, false);
			}
		}

        public void EndAnimation()
        {
            EndAnimation(endColor);
        }

        private void EndAnimation(Color color)
        {
            hasSceneEnded = true;
            
            // Pending palette nodes are dropped, but the current node runs to its end before the
            // fade-out node starts.
            queue.Clear();
            queue.Add(new ColorNode(color, fadeOutCurve, fadeOutTime));
        }
		
		void SetColorByNodeTime()
		{
			if(node == null)
			{
				return;
			}

			float time = Time.fixedTime - startTime ;
			// Clamped to 0..1. For example, 0.25 s into a 0.5 s node gives 0.5, which moves the
			// color halfway from the last applied color toward the target. A value of 1 lands
			// exactly on the target.
			float pct = Mathf.Max(0, Mathf.Min(1, time / node.time));
            Color color = Color.Lerp(startColor, node.color, pct);
			color.a = node.alphaTween.Evaluate(pct);
			
			SetColor(color);
		}

        void SetColor(Color color, bool force = false)
        {
            // A color equal to the last applied one is skipped. The force flag makes material
            // components use ForceSetColor.
            if (startColor != color)
            {
                foreach (ParticleSystem particleSystem in particleSystems)
                {
                    particleSystem.startColor = color;
                }

                foreach (MaterialInstanceColor mic in instanceColors)
                {
                    if (force)
                    {
                        mic.ForceSetColor(color);
                    }
                    else
                    {
                        mic.color = color;
                    }
                }

                startColor = color;
            }
        }
	}
}
