/*
 * Fills arena labels from a loaded highscore. SetArena starts the load, and OnHighscoreLoaded
 * writes the time, best score, rank and waves from the arena's info. The listenerAdded flag marks
 * a load in progress, so disabling the object meanwhile clears the manager's loading status.
 */
using Game.Arena;
using System.Xml.Serialization;
using UnityEngine;
using Common.ObjectManager;
using Common.Util;
public class WorldMapArenaInfo : MonoBehaviour
{
    public UILabel time;
    public UILabel wavesCleared;
    public UILabel highscore;
    public UILabel currentRank;

    private bool listenerAdded;

    public void SetArena(int arenaId)
    {
        listenerAdded = true;
        ObjectManagerHub.Instance.ArenaManager.LoadHighscore(arenaId, OnHighscoreLoaded);
    }

    private void OnHighscoreLoaded(ArenaHighscore arenaHighscore)
    {
        ArenaInfo arenaData = ObjectManagerHub.Instance.ArenaManager.GetArenaInfo(arenaHighscore.ArenaId);
        time.text = TextUtil.FormatTimeSpanWithUnits(arenaData.timer, new string[] { "ui.lb_time" });
        highscore.text = TextUtil.FormatInteger(arenaData.highest_score);     
        // A rank of -1 means unranked, and waves then show 0. Otherwise highest_wave is shown plus
        // one, so 4 shows 5.
        if(arenaHighscore.UserRank == -1)
        {
            currentRank.text = "ui.unranked";
            wavesCleared.text = TextUtil.FormatInteger(0);          
        }
        else
        {
            currentRank.text = TextUtil.FormatInteger(arenaHighscore.UserRank);
            wavesCleared.text = TextUtil.FormatInteger(arenaData.highest_wave+1);          
        }
        listenerAdded = false;

    }

    void OnDisable()
    {
        if(listenerAdded)
        {
            ObjectManagerHub.Instance.ArenaManager.ClearLoadingHighscoresStatus();
        }
    }



}
