/*
 * Reparents each new effect object under one shared holder object and records it in a static
 * first-in, first-out list. Once the list grows past a quality-dependent cap, the oldest entry is
 * destroyed. When the game manager instance is a GameManager, each object also schedules its own
 * removal and destruction. ClearAll destroys every recorded object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game.Core;

/// <summary>
/// Simply garbage collection for limiting visual effect clutter through
/// destruction of game objects after a certain amount of objects have been created.
/// </summary>

public class AutoDestruct : MonoBehaviour
{
    private static LinkedList<GameObject> garbage = new LinkedList<GameObject>();

    /// <summary>
    /// Created on the first Start and then shared by every instance.
    /// </summary>
    private static GameObject entityManager;

    void Start()
    {
        if (AutoDestruct.entityManager == null)
        {
            AutoDestruct.entityManager = new GameObject("EffectsHolder");
        }
        transform.parent = AutoDestruct.entityManager.transform;

        LinkedListNode<GameObject> node = garbage.AddLast(gameObject);

        int tempMax;
        // The cap is 30 entries at low quality and 100 otherwise.
        if (QualityManager.qualityLevel == QualityManager.QualityLevel.LowQuality)
        {
            tempMax = 30;
        }
        else
        {
            tempMax = 100;
        }

        int maxSize = tempMax;

        GameManagerBase gameManager = GameManagerBase.GetInstance();

        if (gameManager != null)
        {
            if (gameManager is GameManager)
            {
                // The random term makes the delay between 10 and 12 seconds.
                Invoker.Invoke(new Action(DelayedDestruct), 10f + UnityEngine.Random.Range(0f, 2f));
            }
        }

        // Only one entry is removed per Start. For example, at a cap of 30, the 31st object's
        // Start destroys the first one.
        if (garbage.Count > maxSize)
        {
            GameObject.Destroy(garbage.First.Value);
            garbage.RemoveFirst();
        }
    }

    public static void ClearAll()
    {
        while (garbage.Count > 0)
        {
            GameObject.Destroy(garbage.First.Value);
            garbage.RemoveFirst();
        }
    }

    private void DelayedDestruct()
    {
        // Unity makes a destroyed component compare equal to null, so this stops the callback
        // after the cap or ClearAll has already destroyed the object.
        if (this == null)
        {
            return;
        }

        bool result = garbage.Remove(gameObject);

        GameObject.Destroy(gameObject);
    }
}
