/*
 * A costume copied from its CostumeBlueprint. The id serves as both id and type id, and idString
 * serves as the type name. InstantiatePrefab loads the named prefab from the costume resource
 * folder and returns a new instance of it.
 */
using System;

using Common.Type;
using Common.Util;

using UnityEngine;
using Object = UnityEngine.Object;
using Logger = Common.Util.Logger;
namespace Common.Item
{
    public class Costume : IType
    {
        public int id;

        public string prefabName;

        public bool removesHair;

        public bool removesBeard;

        public int basePriceSkulls;

        /// <summary>
        /// The default is replaced by the blueprint's idString in the constructor.
        /// </summary>
        public string idString = "costume";

        public Costume(CostumeBlueprint blueprint)
        {
            id = blueprint.id;
            idString = blueprint.idString;
            prefabName = blueprint.prefab;
            removesHair = blueprint.removesHair;
            removesBeard = blueprint.removesBeard;
            basePriceSkulls = blueprint.basePriceSkulls;
        }

        private static string ASSET_DIRECTORY_COSTUMES = "Prefabs/Costumes";

        public int GetId()
        {
            return id;
        }

        public string GetIdString()
        {
            return idString;
        }

        public int GetTypeId()
        {
            return id;
        }

        public string GetTypeName()
        {
            return idString;
        }

        public GameObject InstantiatePrefab()
        {
            // The resource path joins the folder and the prefab name, for example
            // "Prefabs/Costumes/Knight" for the prefab name "Knight".
            GameObject gameObject = ResourceUtil.Load<GameObject>(string.Format("{0}/{1}", ASSET_DIRECTORY_COSTUMES, prefabName), false);
            if (gameObject != null)
            {
                return Object.Instantiate(gameObject) as GameObject;
            }
            // A missing prefab logs a warning and returns null, so callers must handle a null
            // result.
            Logger.LogWarning(string.Format("trying to load costume 3Dmodel {0} failed", prefabName), LoggerCategory.NO_CATEGORY);
            return null;
        }
    }
}
