/*
 * Serializable hero class blueprint whose incoming-damage multiplier defaults to 1.0.
 */
#pragma warning disable 1591

using System;

namespace Common.Hero
{
    [Serializable]
    public class HeroClassBlueprint : Blueprint.Factory.BlueprintBase
    {
        public float damage_in_multiplier = 1.0f;
    }
}
