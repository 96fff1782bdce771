using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Util;
using Matrix;
using Common.Hero;
using System.Dynamic;
using Game;

namespace Server.DServer
{
  /// <summary>
  /// Keeps no data, so Load and Save read and write nothing.
  /// </summary>
  public class CraftingHandler : RequestHandler
  {
    private static Dictionary<string, int> routeMapping = new Dictionary<string, int>()
    {
      { "getRecipes", 0 }
    };

    public CraftingHandler()
    {
      storageKey = "Crafting";
    }

    public override void Load(string gameId)
    {
    }

    public override void Save(string gameId)
    {
    }

    public override bool Handle(string method, Request req)
    {
      int route;
      // Only "getRecipes" is handled. A null or other method returns false for the server to log.
      if (method != null && routeMapping.TryGetValue(method, out route))
      {
        switch (route)
        {
          case 0:
            GetRecipes(req);
            break;
          default:
            return false;
        }
        return true;
      }
      else
      {
        return false;
      }
    }

    private void GetRecipes(Request req)
    {
      var responce = new JObject();
      // Every call answers with this same fixed value, whatever the request holds.
      responce["recipes"] = 1337;

      req.HandleResponse(responce);
    }
  }
}
