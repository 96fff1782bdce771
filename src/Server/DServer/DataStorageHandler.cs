using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Util;
using Game;
using Matrix;

namespace Server.DServer
{
  /// <summary>
  /// Holds one JSON string per handler. "get" answers with it parsed, and "set" replaces it. It is
  /// persisted only through Save.
  /// </summary>
  public abstract class DataStorageHandler : RequestHandler
  {
    private static Dictionary<string, int> routeMapping = new Dictionary<string,int>()
    {
      { "get", 0 },
      { "set", 1 }
    };

    private string dataString = string.Empty;
    
    protected DataStorageHandler()
    {

    }
    
    public override bool Handle(string method, Request req)
    {
      int route;
      if(method != null && routeMapping.TryGetValue(method, out route))
      {
        switch(route)
        {
          case 0:
            HandleGetData(req);
            break;
          case 1:
            // The whole request body becomes the stored text. No response is sent for set.
            HandleSetData(req.RawPayload.ToString());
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
    
    private void HandleGetData(Request req)
    { 
      JObject responce = null;
      // An empty store answers null, not an empty object. Stored text that is not a JSON object
      // makes Parse throw.
      if (!string.IsNullOrEmpty (this.dataString)) {
        responce = JObject.Parse (this.dataString);
      }
      req.HandleResponse (responce);
    }
    
    private void HandleSetData(string data)
    {
      this.dataString = data;
    }

    public override void Load(string gameId)
    {
      this.dataString = ReadPreference(gameId);
    }

    public override void Save(string gameId)
    {
      WritePreference(gameId, dataString);
    }
  }
}
