/*
 * Defines the stats an item effect can touch and how its amount combines, then a serializable
 * record holding one such effect.
 */
using Matrix;

namespace Common.Item
{
    public enum ITEM_EFFECT_MODIFIER
    {
        SET,
        ADD,
        ADD_PERCENTAGE
    }

    public enum ITEM_EFFECT_TYPE
    {
        /// <summary>
        /// STRENGTH is value 0, so a new ItemEffect defaults to a STRENGTH effect with modifier SET
        /// and value 0.
        /// </summary>
        STRENGTH,
        DEXTERITY,
        INTELLECT,
        HEALTH,
        MANA,
        HEALTH_REGEN,
        MANA_REGEN,
        HEALTH_ON_HIT,
        MANA_ON_HIT,
        CRIT_CHANCE,
        CRIT_DAMAGE,
        DODGE_CHANCE,
        BLOCK_CHANCE,
        BLOCK_VALUE,
        ARMOR,
        STR_SCALING,
        DEX_SCALING,
        INT_SCALING,
        PHYSICAL_RESISTANCE,
        FIRE_RESISTANCE,
        COLD_RESISTANCE,
        HOLY_RESISTANCE,
        LIGHTNING_RESISTANCE,
        ARCANE_RESISTANCE,
        POISON_RESISTANCE
    }

    /// <summary>
    /// One attribute an item, trait or level gives: its type, how it applies and its amount.
    /// </summary>
    [System.Serializable]
    public class ItemEffect
    {
        public ITEM_EFFECT_TYPE type;
        public ITEM_EFFECT_MODIFIER modifier;
        /// <summary>
        /// The amount applied to type as modifier directs; it is a float, so fractional amounts
        /// fit.
        /// </summary>
        public float value;
    }
}
