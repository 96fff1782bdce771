/*
 * Returns a fixed RGB color for each of seven damage types and throws for any other value.
 */
using Game.Core;

public class DamageUtil
{
    // UI

    public static UnityEngine.Color GetDamageTypeColor(Game.Core.DamageType id)
    {
		switch(id){
			case Game.Core.DamageType.ARCANE:return Common.Util.ColorUtil.FromRgb(181, 63, 255);
			case Game.Core.DamageType.COLD:return Common.Util.ColorUtil.FromRgb(148, 235, 51);
			case Game.Core.DamageType.FIRE:return Common.Util.ColorUtil.FromRgb(255, 196, 0);
			// C# has no octal literals, so 075 here is decimal 75.
			case Game.Core.DamageType.HOLY:return Common.Util.ColorUtil.FromRgb(188, 255, 075);
			case Game.Core.DamageType.LIGHTNING:return Common.Util.ColorUtil.FromRgb(0, 240, 255);
			case Game.Core.DamageType.PHYSICAL:return Common.Util.ColorUtil.FromRgb(255, 120, 125);
			case Game.Core.DamageType.POISON:return Common.Util.ColorUtil.FromRgb(230, 255, 0);
			default: throw new System.ArgumentOutOfRangeException("id");
		}
    }
}
