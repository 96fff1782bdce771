using UnityEngine;
using Blueprint.Factory;

namespace Game.Core
{
/// <summary>
/// Loads the blueprint file named by GetFileName.
/// </summary>
public class WeaponComboInfo : BlueprintLoader
{

	    /// <summary>
    /// The name of the .json file containing the blueprints
    /// </summary>
    public override string GetBlueprintKey()
    {
		return "WeaponComboInfoBlueprints";
    }
    
    /// <summary>
    /// Create a blueprint object from a json description
    /// </summary>
    protected override BlueprintBase ParseBlueprint(Newtonsoft.Json.Linq.JObject desc)
    {
        // Each JSON entry becomes a PlayerAttackComboData, with fields matched by name.
        return desc.ToObject<PlayerAttackComboData>();
    }
}
}
