using Newtonsoft.Json.Linq;

namespace Game.Arena
{
    /// <summary>
    /// Json helpers of the arena's requests.
    /// </summary>
    public static class Util
    {
        public static JToken ToJToken(object value)
        {
            return JToken.FromObject(value);
        }
    }
}
