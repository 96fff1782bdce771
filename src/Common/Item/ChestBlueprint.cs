/*
 * Serializable chest data: a drop spec id and the allowed key item ids, the first of which is the
 * default key.
 */
using System;
using Blueprint.Factory;
namespace Common.Item
{
    [Serializable]
    public class ChestBlueprint : BlueprintBase
    {
        public int dropspec_id;

        public int[] keys_allowed;

        public int GetFirstKeyId()
        {
            // Throws when keys_allowed is null or empty.
            return keys_allowed[0];
        }
    }
}
