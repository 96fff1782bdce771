using Game.Core;
using UnityEngine;

namespace Game.UI
{
	/// <summary>
	/// The HUD's boss bar: its fill follows the boss's hitpoints, and a divider sprite marks each
	/// given health fraction along the bar.
	/// </summary>
	public class BossHealthBar : MonoBehaviour
	{
		public UISprite fill;

		public UISprite dividerPrefab;

		public CombatController Npc { get; set; }

		public void SetDividers(float[] dividers)
		{
			if (dividerPrefab == null || fill == null)
			{
				return;
			}
			foreach (float divider in dividers)
			{
				UISprite sprite = NGUITools.AddChild(fill.gameObject, dividerPrefab.gameObject).GetComponent<UISprite>();
				sprite.transform.localPosition = new Vector3(fill.width * (divider - fill.pivotOffset.x), 0f, 0f);
				sprite.gameObject.SetActive(true);
			}
		}

		private void Update()
		{
			if (Npc != null && fill != null)
			{
				fill.fillAmount = Mathf.Clamp01(Npc.Hitpoints / Npc.MaxHitpoints);
			}
		}
	}
}
