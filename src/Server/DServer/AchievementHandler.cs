using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Util;
using Matrix;
using Game;

namespace Server.DServer
{
  /// <summary>
  /// Keeps one JSON document under "Achievement", served by get and set.
  /// </summary>
  public class AchievementHandler : DataStorageHandler
  {
    public AchievementHandler()
    {
      storageKey = "Achievement";
    }
  }
}
