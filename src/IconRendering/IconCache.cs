/*
 * Gathers renderable icons from hero equipment, inventory and loot into three priority buckets. It
 * then keeps only as many as fit the icon render area and updates the rendering-state factory for
 * them. RebuildCache runs the full pass in a fixed order: clear the buckets, fill them, then
 * flatten and truncate them into the visible list. Prefilter then records each icon's earlier
 * visibility before re-registering it, so a switch is processed for icons that were not visible
 * before. GetIconCount reports the size of the truncated list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Common.Item;
using Common.ObjectManager;
using Common.Util;

using IconRendering;

namespace IconRendering
{
	public class IconCache
	{
		public enum Priority
		{
			High	= 0,
			Medium	= 1,
			Low		= 2
		}

		/// <summary>
		/// One list per Priority, indexed by the enum's numeric value.
		/// </summary>
		List<IRenderableIcon>[] mIconGroups;

		List<IRenderableIcon> mVisibleIcons = new List<IRenderableIcon>();
		List<bool> mPrevVisibleState = new List<bool>();

		public IconCache()
		{
			// Sized by the number of Priority members, so every value has a bucket.
			mIconGroups = new List<IRenderableIcon>[Enum.GetValues(typeof(Priority)).Length];
			for (int i = 0; i < mIconGroups.Length; i++)
			{
				mIconGroups[i] = new List<IRenderableIcon>();
			}
		}


		public void RebuildCache()
		{
			foreach (List<IRenderableIcon> group in mIconGroups)
			{
				group.Clear();
			}

			// Each utility call below receives this cache; the buckets were cleared first so
			// nothing repeats across rebuilds.
			RefreshLoot();

			CacheHeroIcons();

			CacheInventoryIcons();

			PurgeInvisibleIcons();

			Prefilter();
		}

		private void CacheHeroIcons()
		{
			HeroUtil.CacheHeroEquipmentIcons(this);
		}

		private void CacheInventoryIcons()
		{
			ItemUtil.CacheInventoryIcons(this);
		}

		public void AddIcon(IRenderableIcon icon, Priority priority)
		{
			mIconGroups[(int)priority].Add(icon);
		}

		/// <summary>
		/// Public; on its own it adds loot icons without clearing the buckets or recomputing the
		/// visible list.
		/// </summary>
		public void RefreshLoot()
		{
			LootUtil.CacheIcons(this);
		}

		// Collect the icons of all groups, limited to the maximum amount that fits on screen.
		private void PurgeInvisibleIcons()
		{
			ObjectManagerHub	om = ObjectManagerHub.Instance;
			Static			sm = om.Static;
			PlayerSettings	ps = sm.PlayerSettings;
			IconRenderSettings	irs = ps.IconRendering;

			// Icons per side of a square grid: Size 512 with Padding 64 gives 8, so at most 64
			// icons.
			float num = Mathf.Round((float)(irs.Size / irs.Padding));
			float num2 = Mathf.Pow(num, 2.0f);
			int maxIcons = (int)num2;

			mVisibleIcons.Clear();
			// Groups are appended in array order High, Medium, Low, so truncation drops
			// Low-priority icons first.
			foreach (List<IRenderableIcon> source in mIconGroups)
			{
				mVisibleIcons.AddRange(source);
			}

			if (mVisibleIcons.Count > maxIcons)
			{
				mVisibleIcons = mVisibleIcons.GetRange(0, maxIcons);
			}
		}

		// Issue new render commands if necessary.
		// Update render states.
		private void Prefilter()
		{
			// Must run before re-registration, to capture each icon's state from before this
			// rebuild; its list lines up by index with mVisibleIcons for PrepareFrame.
			CalcPrevVisibilityState();
			ReUpdateRenderState();
			PrepareFrame();
		}

		private void CalcPrevVisibilityState()
		{
			mPrevVisibleState.Clear();
			for (int i = 0; i < mVisibleIcons.Count; i++)
			{
				IRenderableIcon icon = mVisibleIcons[i];
				mPrevVisibleState.Add(ObjectManagerHub.Instance.RenderingStateFactory.GetVisibilityOfIcon(icon));
				if (ObjectManagerHub.Instance.RenderingStateFactory.HasRenderState(icon.GetDisplayName()))
				{
					ObjectManagerHub.Instance.RenderingStateFactory.ResolveRenderState(icon);
				}
			}
		}

		private void ReUpdateRenderState()
		{
			foreach(IRenderableIcon icon in mVisibleIcons)
			{
				ObjectManagerHub.Instance.RenderingStateFactory.RegisterVisibleIcon(icon.GetDisplayName(),false,true);
				ObjectManagerHub.Instance.RenderingStateFactory.ResolveRenderState(icon);
			}
		}

		private void PrepareFrame()
		{
			for (int i = 0; i < mVisibleIcons.Count; i++)
			{
				// Only icons that were not visible before this rebuild get a switch processed.
				if (!mPrevVisibleState[i])
				{
					ObjectManagerHub.Instance.RenderingStateFactory.ProcessSwitch(mVisibleIcons[i]);
				}
			}
		}

		public int GetIconCount()
		{
			// Counts icons after truncation to the grid limit.
			return mVisibleIcons.Count;
		}
	}
}
