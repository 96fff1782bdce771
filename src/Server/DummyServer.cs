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

    public DummyServer()
    {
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
        "TrapperHandler"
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
      string[] tags = req.Command.Split('/');
      if (tags.Length != 2)
      {
        Logger.LogError("Invalid url: " + req.Command);
        return null;
      }
      string tag = tags[0];
      string method = tags[1];
      
      if (requestHandlers.ContainsKey(tag))
      {
        DServer.RequestHandler handler = requestHandlers[tag];
        // An unknown tag or method is only logged. The request is still returned.
        if (!handler.Handle(method, req))
        {
          Logger.LogError("Can't not process request: " + req.Command);
        }
      }
      else
      {
        Logger.LogError("Unable to find a handler for: " + tag);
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
      gameID = GameID;
      // Replaces each handler's in-memory data with what was stored for this user.
      foreach (var item in requestHandlers.Values)
      {
        item.Load(gameID);
      }
    }

    public void SetAuthToken(string token)
    {
      // DO NOTHING
    }

    // Executing request immediately here.
    public void ProcessPendingRequests()
    {
      // Nothing routed here may add to the list while it is being iterated. It is cleared only
      // after every request has been routed.
      foreach (Request req in memorizedRequests)
      {
        RouteRequest(req);
      }
      memorizedRequests.Clear();
    }

    public void SaveAllHandlers()
    {
      // Uses the current gameID, which stays empty until SetUserId is called.
      foreach (var item in requestHandlers.Values)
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
