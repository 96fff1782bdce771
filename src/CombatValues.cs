/*
 * Groups a combatant's statistics into one serializable object with no behaviour of its own:
 * health, mana, a damage range and type, attack speed and range, armor, defensive chances and
 * per-element resistances.
 */
using System.Linq; using UnityEngine; using CodeStage.AntiCheat.ObscuredTypes; namespace Game.Core {
/// <summary>
/// Serializable lets Unity save and edit these values as a nested field of a component or asset.
/// </summary>
[System.Serializable] public class CombatValues {
public ObscuredFloat hitpoints, mana, minDamage, maxDamage;
	/// <summary>
	/// Damage type done. 
	/// </summary>
	public DamageType damageType;
	public ObscuredFloat attackSpeed;
	public ObscuredFloat attackRange;
	public ObscuredFloat armor;
	public ObscuredFloat critChance;
	public ObscuredFloat blockChance;
	public ObscuredFloat blockValue;
	public ObscuredFloat dodgeChance;
	public ObscuredFloat physicalResistance;
	public ObscuredFloat fireResistance;
	public ObscuredFloat coldResistance;
	public ObscuredFloat holyResistance;
	public ObscuredFloat lightningResistance;
	public ObscuredFloat arcaneResistance;
	public ObscuredFloat poisonResistance;
}}
