using UnityEngine;
using Game;
using Common.ObjectManager;
using Game.Core;
using Game.Skill;

public static class PlayerExtension
{
    /// <summary>
    /// Gets the instance of skill controller.
    /// </summary>
    /// <returns>The skill controller.</returns>
    /// <param name="mono">Mono.</param>
    public static SkillController GetSkillController(this MonoBehaviour mono)
    {
        // The mono argument is unused. It only allows the extension-call syntax. Each getter
        // returns null while there is no player.
        if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null)
        {
            return ObjectManagerHub.Instance.CombatStatus.mPlayer.SkillController;
        }

        return null;
    }

    /// <summary>
	/// Gets the instance of player combat controller
	/// </summary>
	/// <returns>The player combat controller.</returns>
	/// <param name="mono">Mono.</param>
    public static PlayerCombatController GetPlayerCombatController(this MonoBehaviour mono)
    {
        if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null)
        {
            return ObjectManagerHub.Instance.CombatStatus.mPlayer.CombatController;
        }

        return null;
    }

    /// <summary>
	/// Gets the instance of the player gameobject.
	/// </summary>
	/// <returns>The game object.</returns>
	/// <param name="mono">Mono.</param>
    public static GameObject GetPlayerObject(this MonoBehaviour mono)
    {
        if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null)
        {
            return ObjectManagerHub.Instance.CombatStatus.mPlayer.mObject;
        }
        return null;
    }

    /// <summary>
	/// Gets the instance of the player controller.
	/// </summary>
	/// <returns>The player controller.</returns>
	/// <param name="mono">Mono.</param>
    public static PlayerController GetPlayerController(this MonoBehaviour mono)
    {
        if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null)
        {
            return ObjectManagerHub.Instance.CombatStatus.mPlayer.PlayerController;
        }

        return null;
    }


    /// <summary>
	/// Gets the instance of speechbubble controller.
	/// </summary>
	/// <returns>The speech bubble controller.</returns>
	/// <param name="mono">Mono.</param>
    public static SpeechBubbleController GetSpeechBubbleController(this MonoBehaviour mono)
    {
        if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null)
        {
            return ObjectManagerHub.Instance.CombatStatus.mPlayer.SpeechBubbleController;
        }

        return null;
    }

    /// <summary>
    /// Gets the instance of camera controller.
    /// </summary>
    /// <returns>The camera control.</returns>
    /// <param name="mono">Mono.</param>
    public static CameraControl GetCameraControl(this MonoBehaviour mono)
    {
        // The camera comes from ObjectManagerHub.Game rather than from the player, but it is
        // returned only while a player exists.
        if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null)
        {
            return ObjectManagerHub.Instance.CameraControl;
        }

        return null;
    }

    public static bool HasPlayer()
    {
        return (ObjectManagerHub.Instance.CombatStatus.mPlayer != null);
    }
};
