using System.Linq;
using Common.Quest;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Util;
using Matrix;
using Game;
using UnityEngine;

namespace Server.DServer
{
  /// <summary>
  /// Keeps one JSON document under "Achievement", served by get and set: the player's
  /// achievements, each a row of the achievement table (Data/Achievements/achievements) with its
  /// progress and whether its reward was claimed. The objectives the server can judge count as
  /// the quests' do; "claim" (id) pays a reached achievement's reward once.
  /// </summary>
  public class AchievementHandler : DataStorageHandler
  {
    public const string AchievementTable = "Data/Achievements/achievements";

    public AchievementHandler()
    {
      storageKey = "Achievement";
    }

    protected override JObject NewData()
    {
      JArray achievements = JArray.Parse(Resources.Load<TextAsset>(AchievementTable).text);
      return new JObject { { "achievements", achievements } };
    }

    private JArray Achievements()
    {
      return Data == null ? new JArray() : Data["achievements"] as JArray ?? new JArray();
    }

    public override bool Handle(string method, Request req)
    {
      if (method != "claim")
      {
        return base.Handle(method, req);
      }
      JObject achievement = Achievements().OfType<JObject>().FirstOrDefault(a => a.Value<int>("id") == req.RawPayload.Value<int>("id"));
      JObject objective = achievement == null ? null : achievement.Value<JObject>("objective");
      if (objective == null || achievement.Value<bool>("claimed") || objective.Value<int>("currentValue") < objective.Value<int>("targetValue"))
      {
        req.HandleResponse(Error("no achievement to claim"));
        return true;
      }
      achievement["claimed"] = true;
      Handler<InventoryHandler>().Add(achievement.Value<JArray>("reward"));
      req.HandleResponse(new JObject { { "achievement", achievement.DeepClone() } });
      return true;
    }

    /// <summary>The achievements of the objective's type and tag count the amount (or take it, with set).</summary>
    public void Progress(QuestObjectiveType type, string tag, int amount, bool set)
    {
      foreach (JObject achievement in Achievements().OfType<JObject>())
      {
        QuestHandler.Advance(achievement.Value<JObject>("objective"), type, tag, amount, set);
      }
    }
  }
}
