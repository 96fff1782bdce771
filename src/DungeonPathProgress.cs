/*
 * Marks a dungeon path on the world map as progressed by switching the dots along a spline between
 * active and inactive. The dungeon nodes are placed on the spline's control vertices. Each
 * dungeon's position in that list is turned into a spline segment, and each segment ends at a dot
 * index taken from the spline's segment end indices. The dots can be switched on at once, from the
 * first dot through the end of the chosen segment. They can also be animated one segment at a
 * time, with each dot queued through Invoker at a growing delay. SetDungeonToUnlock stores the
 * dungeon that the next AnimateUnlock animates towards.
 */
using System;
using UnityEngine;
using Common;
using Common.ObjectManager;

public class DungeonPathProgress : MonoBehaviour
{
	public Curves.BSpline spline;

	/// <summary>
	/// Delay step between two consecutive dots in an animated segment. The n-th dot of the segment
	/// is queued at n times this value.
	/// </summary>
	public float dotUnlockDelay = 0.25f;

	/// <summary>
	/// First dot of the segment being animated. Only AnimateSegmentToDungeon sets and reads it.
	/// </summary>
	private int segmentStartIndex;

	/// <summary>The dungeon whose unlock plays next; -1: none.</summary>
	private int dungeonToUnlock = -1;

	public void UnlockToCurrentDungeon(bool reset = false)
	{
		if (reset)
		{
			Reset();
		}
		// GetLastUnlockedDungeonIndex is already one less than the count of vertices before the
		// first locked dungeon, and the conversion takes off one more. A path with no unlocked
		// dungeon gives a negative segment, which UnlockDots ignores.
		int lastActiveSplineSegment = CVIndexToSegmentIndex(GetLastUnlockedDungeonIndex());
		UnlockDots(lastActiveSplineSegment);
	}

	public void UnlockToPreviousDungeon(int dungeonId, bool reset = false)
	{
		if (reset)
		{
			Reset();
		}
		// Unlike AnimateUnlock, this adds no +1, so it stops one segment earlier. Example: a
		// dungeon on the third vertex gives index 1, which becomes segment 0.
		int lastActiveSplineSegment = CVIndexToSegmentIndex(GetDungeonIndex(dungeonId));
		UnlockDots(lastActiveSplineSegment);
	}

	public void Reset()
	{
		// Turns off every dot on the curve, so the Unlock methods can rebuild progress from
		// scratch.
		GameObject[] dotsOnCurve = spline.dotsOnCurve;
		foreach (GameObject gameObject in dotsOnCurve)
		{
			gameObject.GetComponent<WorldMapQuad>().SetStateActive(false, true);
		}
	}

	private void UnlockDots(int lastActiveSplineSegment)
	{
		// A negative segment means nothing is unlocked, and every dot keeps its current state.
		if (lastActiveSplineSegment >= 0)
		{
			int lastDotIndex = spline.segmentEndIndices[lastActiveSplineSegment];
			for (int i = 0; i <= lastDotIndex; i++)
			{
				spline.dotsOnCurve[i].GetComponent<WorldMapQuad>().SetStateActive(true, true);
			}
		}
	}

	private void AnimateSegmentToDungeon(int lastActiveSplineSegment, Action onFinished)
	{
		// A segment starts right after the previous segment's last dot. Segment 0 starts at dot 0.
		if (lastActiveSplineSegment > 0)
		{
			segmentStartIndex = spline.segmentEndIndices[lastActiveSplineSegment - 1] + 1;
		}
		else
		{
			segmentStartIndex = 0;
		}
		// Example: with segment end indices [4, 9, 14] and segment 2, dots 10 through 14 are
		// queued at 0, 0.25, … and 1.0 with the default delay. A negative segment still queues dot
		// 0, and onFinished then gets a delay of 0.
		int lastDotIndex = ((lastActiveSplineSegment >= 0) ? spline.segmentEndIndices[lastActiveSplineSegment] : 0);
		for (int i = segmentStartIndex; i <= lastDotIndex; i++)
		{
			WorldMapQuad quad = spline.dotsOnCurve[i].GetComponent<WorldMapQuad>();
			Invoker.Invoke(quad.SetStateActive, dotUnlockDelay * (i - segmentStartIndex));
		}
		// onFinished gets the same delay as the last dot, so it is queued together with that dot.
		Invoker.Invoke(onFinished, dotUnlockDelay * (lastDotIndex - segmentStartIndex));
	}

	private int GetLastUnlockedDungeonIndex()
	{
		// Starts at -1 and counts every vertex before the first locked dungeon, empty vertices
		// included. Example: [null, unlocked, unlocked, locked] returns 2. With no locked dungeon,
		// it returns the vertex count minus one.
		int index = -1;
		foreach (GameObject placedOnCV in spline.GetPlacedOnCVs())
		{
			if (null != placedOnCV && !placedOnCV.GetComponent<WorldMap.WorldMapDungeonNode>().IsUnlocked())
			{
				return index;
			}
			index++;
		}
		return index;
	}

	private int GetDungeonIndex(int dungeonId)
	{
		// Returns the matching vertex's position minus one. If no dungeon matches, it returns the
		// vertex count minus one.
		int index = -1;
		foreach (GameObject placedOnCV in spline.GetPlacedOnCVs())
		{
			if (null != placedOnCV && placedOnCV.GetComponent<WorldMap.WorldMapDungeonNode>().dungeonId == dungeonId)
			{
				return index;
			}
			index++;
		}
		return index;
	}

	public WorldMap.WorldMapDungeonNode GetDungeonByIdString(string dungeonIdString)
	{
		foreach (GameObject placedOnCV in spline.GetPlacedOnCVs())
		{
			if (null != placedOnCV)
			{
				WorldMap.WorldMapDungeonNode component = placedOnCV.GetComponent<WorldMap.WorldMapDungeonNode>();
				// Each node's id string comes from the dungeon blueprint. The first node whose
				// blueprint id string matches is returned, and null is returned when none matches.
				string idString = Common.ObjectManager.ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprint(component.dungeonId).idString;
				if (idString.Equals(dungeonIdString))
				{
					return component;
				}
			}
		}
		return null;
	}

	/// <summary>The node of the dungeon on this path; null when the path has none.</summary>
	public WorldMap.WorldMapDungeonNode GetDungeon(int dungeonId)
	{
		foreach (GameObject placedOnCV in spline.GetPlacedOnCVs())
		{
			if (null != placedOnCV && placedOnCV.GetComponent<WorldMap.WorldMapDungeonNode>().dungeonId == dungeonId)
			{
				return placedOnCV.GetComponent<WorldMap.WorldMapDungeonNode>();
			}
		}
		return null;
	}

	/// <summary>The path (branch) that leads to the dungeon: this one, when the dungeon is on it.</summary>
	public DungeonPathProgress GetBranch(int dungeonId)
	{
		return GetDungeon(dungeonId) != null ? this : null;
	}

	/// <summary>The ids of the unlocked dungeons along the path, in path order.</summary>
	public System.Collections.Generic.List<int> GetActiveDungeons()
	{
		System.Collections.Generic.List<int> active = new System.Collections.Generic.List<int>();
		foreach (GameObject placedOnCV in spline.GetPlacedOnCVs())
		{
			if (null != placedOnCV && placedOnCV.GetComponent<WorldMap.WorldMapDungeonNode>().IsUnlocked())
			{
				active.Add(placedOnCV.GetComponent<WorldMap.WorldMapDungeonNode>().dungeonId);
			}
		}
		return active;
	}

	/// <summary>The next unlock animation runs the path up to this dungeon.</summary>
	public void SetDungeonToUnlock(int dungeonId)
	{
		dungeonToUnlock = dungeonId;
	}

	public void AnimateUnlock(Action onFinished)
	{
		// The dungeon whose unlock plays ends the animated segment; without one, the last
		// unlocked dungeon does (GetDungeonIndex counts one less).
		int lastUnlockedDungeonIndex = dungeonToUnlock < 0 ? GetLastUnlockedDungeonIndex() : GetDungeonIndex(dungeonToUnlock) + 1;
		// Here the +1 above cancels the -1 of the conversion, so a chosen dungeon on the third
		// vertex animates segment 2.
		int lastActiveSplineSegment = CVIndexToSegmentIndex(lastUnlockedDungeonIndex);
		AnimateSegmentToDungeon(lastActiveSplineSegment, onFinished);
	}

	/// <summary>
	/// Segment k joins vertex k and vertex k+1. A dungeon index therefore maps to the segment that
	/// ends at it.
	/// </summary>
	private int CVIndexToSegmentIndex(int cvIdx)
	{
		return cvIdx - 1;
	}
}
