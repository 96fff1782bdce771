using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Util;
using Game;
using Matrix;

namespace Server.DServer
{
  /// <summary>
  /// Holds one JSON document per handler and player. "get" answers with it, and "set" replaces
  /// it. It is persisted only through Save. A handler of a game area keeps its state in it, and a
  /// player with nothing stored starts from NewData.
  /// </summary>
  public abstract class DataStorageHandler : RequestHandler
  {
    private static Dictionary<string, int> routeMapping = new Dictionary<string,int>()
    {
      { "get", 0 },
      { "set", 1 }
    };

    protected JObject Data;

    /// <summary>The player whose document Data is.</summary>
    protected string player = string.Empty;
    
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
            // The whole request body becomes the stored document. No response is sent for set.
            HandleSetData(req.RawPayload);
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
      // An empty store answers null, not an empty object. The answer is a copy, so the caller
      // cannot change what is stored.
      req.HandleResponse (Data == null ? null : (JObject)Data.DeepClone());
    }
    
    private void HandleSetData(JObject data)
    {
      this.Data = data == null ? null : (JObject)data.DeepClone();
    }

    /// <summary>
    /// The document of a player with nothing stored; null: none.
    /// </summary>
    protected virtual JObject NewData()
    {
      return null;
    }

    /// <summary>
    /// A player's document: the current player's Data, another's as stored (NewData when none
    /// is).
    /// </summary>
    protected JObject DataOf(string playerId)
    {
      if (playerId == player)
      {
        return Data;
      }
      string stored = ReadPreference(playerId);
      return string.IsNullOrEmpty(stored) ? NewData() : JObject.Parse(stored);
    }

    /// <summary>
    /// Highscore entries of the players' scores in the order given: ranked from 1 and named by
    /// their nicknames.
    /// </summary>
    protected static JArray Ranking(IEnumerable<KeyValuePair<string, int>> scores)
    {
      return new JArray(scores.Select((score, i) => new JObject
      {
        { "rank", i + 1 }, { "user_id", score.Key }, { "name", Handler<PlayerHandler>().NicknameOf(score.Key) }, { "score", score.Value }
      }));
    }

    public override void Load(string gameId)
    {
      player = gameId;
      // Stored text that is not a JSON object makes Parse throw.
      string dataString = ReadPreference(gameId);
      this.Data = string.IsNullOrEmpty(dataString) ? NewData() : JObject.Parse(dataString);
    }

    public override void Save(string gameId)
    {
      WritePreference(gameId, Data == null ? string.Empty : Data.ToString(Formatting.None));
    }
  }
}
