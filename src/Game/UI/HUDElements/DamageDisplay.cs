using System.Collections.Generic;
using UnityEngine;
using Game.Buff;
using Game.Core;

namespace Game.UI.HUDElements
{
	/// <summary>
	/// The display over a character in combat: its health bar (for enemies), the last hit it took
	/// (damage, dodged, blocked) and the names of the buffs on it.
	/// </summary>
	public class DamageDisplay : MonoBehaviour
	{
		/// <summary>How many damage labels the quality level allows at once.</summary>
		public static int allDamageLabelMaxInstances = 10;

		public UISlider healthBar;
		public UILabel damageLabel;
		public UILabel buffLabel;

		private readonly List<BaseBuff> buffs = new List<BaseBuff>();
		private float health = 1f;
		private bool healthBarVisible;

		public bool HealthBarVisible
		{
			get { return healthBarVisible; }
			set
			{
				healthBarVisible = value;
				healthBar.gameObject.SetActive(value);
			}
		}

		/// <summary>A display taken from the pool starts full, without text or buffs.</summary>
		public void Init()
		{
			buffs.Clear();
			health = 1f;
			damageLabel.text = string.Empty;
			UpdateBuffLabel();
		}

		public float GetHealth()
		{
			return health;
		}

		/// <summary>The share of hitpoints left, 0 to 1.</summary>
		public void SetHealth(float value, bool animated)
		{
			health = value;
			healthBar.value = value;
		}

		public void ShowDamage(Damage damage, float healthLeft)
		{
			damageLabel.text = Mathf.RoundToInt(damage.value).ToString();
			SetHealth(healthLeft, true);
		}

		public void ShowDodged()
		{
			damageLabel.text = Common.Util.LocaUtil.GetText("LOC_DODGED");
		}

		public void ShowBlocked()
		{
			damageLabel.text = Common.Util.LocaUtil.GetText("LOC_BLOCKED");
		}

		/// <summary>Only named buffs are shown.</summary>
		public bool CanDisplayBuff(BaseBuff buff)
		{
			return !string.IsNullOrEmpty(buff.GetName());
		}

		public void PushBuff(BaseBuff buff)
		{
			buffs.Add(buff);
			UpdateBuffLabel();
		}

		public void RemoveBuff(BaseBuff buff)
		{
			buffs.Remove(buff);
			UpdateBuffLabel();
		}

		private void UpdateBuffLabel()
		{
			List<string> names = new List<string>();
			foreach (BaseBuff buff in buffs)
			{
				names.Add(buff.GetName());
			}
			buffLabel.text = string.Join(" ", names.ToArray());
		}
	}
}
