using Common.Util;
using Common.Hero;
using Matrix;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Server
{
  /// <summary>
  /// Local backend. Requests given to SendRequest(Request) wait in a list until Connect or
  /// ProcessPendingRequests routes them, while the three-argument SendRequest routes at once.
  /// </summary>
  public class DummyServer : Server
  {
    private List<Request> memorizedRequests;
    private Dictionary<string, DServer.RequestHandler> requestHandlers;
    private string[] handlerNames;
    private string gameID;

    /// <summary>
    /// The game's commands that do not name their handler as "key/method", and the handler
    /// method that answers each. A command of a new area is one more line here and a case in its
    /// handler.
    /// </summary>
    private static readonly Dictionary<string, string> routes = new Dictionary<string, string>
    {
      { "get_skill", "skill/get_skill" },
      { "getHeroList", "hero/all" },
      { "sacrificeHero", "hero/revive" },
      { "reviveHero", "hero/resurrect" },
      { "request-name", "hero/resurrect" },
      { "withdrawHero", "hero/withdraw" },
      { "setCurrentHeroes", "hero/other" },
      { RerollHero.Command, "hero/reroll" },
      { DraftHero.Command, "hero/draft" },
      { Common.Material.HeroTraitUnlocker.Command, "hero/unlock_trait" },
      { "get_training_partner_list", "hero/partners" },
      { "GetPaidCurrencyInfo", "inventory/get" },
      { "upgradeBuilding", "building/upgrade" },
      { "cmd_save_inventory", "item/sell" },
      { "craftWeapon", "item/upgradeWithOrb" },
      { Village.Familytree.ServerMessages.FAMILY, "family/get" },
      { Village.Familytree.ServerMessages.FAMILY_UPGRADE, "family/upgrade" },
      { ScriptLocalization.content_quest_path, "quest/get" },
      { Helpers.StringTable.GetString2(20089), "message/pickup" },
      { Helpers.StringTable.GetString2(20177), "message/read" },
      { Helpers.StringTable.GetString2(20224), "message/delete" },
      { "ClientVariablesRequest", "player/get_variables" },
      { "VariableChangeRequest", "player/set_variable" },
      { "setplayername/add", "player/set_nickname" },
      { Common.Social.FriendManager.RespondCommand, "player/respond_friend" },
      { "1DGFF1", "item/sell" },
      { Common.Social.FriendManager.AllCommand, "player/friends" },
      { Common.Social.FriendManager.FindCommand, "player/find_player" },
      { Common.Social.FriendManager.RequestCommand, "player/request_friend" },
      { Common.Social.FriendManager.RemoveCommand, "player/remove_friend" },
      { Helpers.StringTable.GetString2(28071), "store/catalog" },
      { Helpers.StringTable.GetString2(28322), "store/validate" }
    };

    /// <summary>
    /// The handlers that hold the current player's data; the others read it when first used.
    /// </summary>
    private HashSet<DServer.RequestHandler> loadedHandlers = new HashSet<DServer.RequestHandler>();

    public DummyServer()
    {
      DServer.RequestHandler.Server = this;
      memorizedRequests = new List<Request> ();
      requestHandlers = new Dictionary<string, DServer.RequestHandler> ();

      string[] handlers = new string[]
      {
        "AchievementHandler",
        "AnchorHandler",
        "CraftingHandler",
        "GetXPHandler",
        "HeroHandler",
        "InventoryHandler",
        "PartyHandler",
        "PlayerHandler",
        "LoginHandler",
        "TrapperHandler",
        "ArenaHandler",
        "BuildingHandler",
        "DungeonHandler",
        "FamilyTreeHandler",
        "ItemHandler",
        "LootHandler",
        "MessageHandler",
        "QuestHandler",
        "SkillHandler",
        "StatHandler",
        "TimedChestHandler",
        "ShopHandler",
        "StoreHandler"
      };
      handlerNames = handlers;
      gameID = string.Empty;
      
      foreach(var h in handlerNames)
      {
        // Handler classes must live in the Server.DServer namespace. A name that does not resolve
        // is logged and skipped.
        Type t = Type.GetType("Server.DServer." + h);
        if(t != null)
        {
          var handler = (DServer.RequestHandler)Activator.CreateInstance(t);
          // Keyed by storage key, not class name, so URLs start with that key, e.g.
          // "Achievement/get". Two handlers with the same key make Add throw.
          requestHandlers.Add(handler.GetStorageKey(), handler);
        }
        else
        {
          Logger.LogError("Unable to find a handler called " + h);
        }
      }
      // Runs only after every handler has been registered.
      GameServer.InitDone();
    }

    #region Server Methods Implementation

    public int RetryCount
    {
      get { return -1; }
    }

    public bool IsConnected
    {
      get { return false; }
    }

    public bool IsBusy
    {
      get { return false; }
    }

    public void Connect()
    {
      ProcessPendingRequests();
    }

    public Request SendRequest(string act, JObject json, ServerCallback callback = null, RequestType reqType = RequestType.Normal, ServerCallback prio_callback = null)
    {
      Request req = new Request(act, json, callback, reqType, prio_callback);
      return SendRequest(req);
    }

    public Request SendRequest(Request req)
    {
      // Not routed here. The request comes back unanswered until pending requests are processed.
      memorizedRequests.Add(req);
      return req;
    }

    public Request SendRequest(string act, JObject json, ServerCallback callback)
    {
      Request req = new Request(act, json, callback);
      // Routed immediately, so a malformed URL returns null instead of the request.
      return RouteRequest(req);
    }

    public void OnInitialize()
    {
      // DO NOTHING
    }

    public Request RouteRequest(Request req)
    {
      Logger.Log("Processing request: "
        + req.Command + ", " + req.RawPayload);

      // The URL needs exactly one '/': "Crafting/getRecipes" gives tag "Crafting" and method
      // "getRecipes". Both "a" and "a/b/c" are rejected.
      string command;
      string[] tags = (routes.TryGetValue(req.Command, out command) ? command : req.Command).Split('/');
      if (tags.Length != 2)
      {
        Logger.LogError("Invalid url: " + req.Command);
        req.TryHandleError(DServer.RequestHandler.Error("Invalid url: " + req.Command));
        return null;
      }
      string tag = tags[0];
      string method = tags[1];
      
      if (requestHandlers.ContainsKey(tag))
      {
        DServer.RequestHandler handler = requestHandlers[tag];
        // An unknown method, or a handler that fails, is logged and answered as an error; the
        // requests after it are answered as usual.
        bool handled = false;
        try
        {
          handled = Use(handler).Handle(method, req);
        }
        catch (Exception e)
        {
          Logger.LogError("Request " + req.Command + " failed: " + e);
        }
        if (!handled)
        {
          Logger.LogError("Can't not process request: " + req.Command);
          req.TryHandleError(DServer.RequestHandler.Error("Can't process request: " + req.Command));
        }
      }
      else
      {
        Logger.LogError("Unable to find a handler for: " + tag);
        req.TryHandleError(DServer.RequestHandler.Error("Unable to find a handler for: " + tag));
      }
      
      // Return Request to be immediately processed
      return req;
    }

    public void QueueRequest(Request req)
    {
      // DO NOTHING
    }

    public void SetUserId(string GameID)
    {
      // The data of the user before is kept; each handler reads this user's data when first used.
      SaveAllHandlers();
      gameID = GameID;
      loadedHandlers.Clear();
    }

    /// <summary>
    /// The handler of the type, holding the current user's data.
    /// </summary>
    public T GetHandler<T>() where T : DServer.RequestHandler
    {
      foreach (var item in requestHandlers.Values)
      {
        if (item is T)
        {
          return (T)Use(item);
        }
      }
      return null;
    }

    private DServer.RequestHandler Use(DServer.RequestHandler handler)
    {
      if (loadedHandlers.Add(handler))
      {
        handler.Load(gameID);
      }
      return handler;
    }

    public void SetAuthToken(string token)
    {
      // DO NOTHING
    }

    // Executing request immediately here.
    public void ProcessPendingRequests()
    {
      // Requests sent from the callbacks of these wait for the next call. The handlers' data is
      // stored after each batch, so it survives a restart.
      List<Request> pending = memorizedRequests;
      memorizedRequests = new List<Request>();
      foreach (Request req in pending)
      {
        RouteRequest(req);
      }
      if (pending.Count > 0)
      {
        SaveAllHandlers();
      }
    }

    public void SaveAllHandlers()
    {
      // Uses the current gameID, which stays empty until SetUserId is called. Only the handlers
      // that read their data are written back.
      foreach (var item in loadedHandlers)
      {
        item.Save(gameID);
      }
    }

    #endregion


    public void Reset()
    {
      SaveAllHandlers();
    }
  }   
}
