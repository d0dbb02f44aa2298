/*
 * Holds splines in keyed groups and returns one by key, at random, or by index into a flattened
 * list of all groups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SplineSelector : MonoBehaviour {
    [Serializable]
    public class SplineGroup{
        public string keyName;
        public BezierSpline[] splines;
    }

    public SplineGroup[] groups;

    private List<BezierSpline> everySplines;

    /// <summary>
    /// Flattens the groups in array order, so GetSpline indices count across groups: with groups of
    /// 3 and 2 splines, index 4 is the second group's second spline.
    /// </summary>
    private void Awake()
    {
        everySplines = new List<BezierSpline>();
        for (int i = 0; i < groups.Length; i++)
        {
            BezierSpline[] sp = groups[i].splines;
            everySplines.AddRange(sp);
        }
    }

    public BezierSpline GetSpline (int index)
    {
        return everySplines[index];
    }

    /// <summary>
    /// Compares keys exactly, case included, and the first matching group wins; an unknown key logs
    /// an error and returns null.
    /// </summary>
    public BezierSpline[] GetSplines(string key)
    {
        for (int i = 0; i < groups.Length; i++)
        {
            if (string.Equals(key, groups[i].keyName))
            {
                return groups[i].splines;
            }
        }

        Debug.LogError("Key dont exist.");
        return null;
    }

    public BezierSpline GetRandomSpline()
    {
        // The integer overload of Random.Range excludes its upper bound, so every index in the
        // list can be picked.
        return everySplines[UnityEngine.Random.Range(0, everySplines.Count)];
    }

    /// <summary>
    /// Returns null for an unknown key or an empty group, and the only spline when a group holds
    /// just one.
    /// </summary>
    public BezierSpline GetRandomForKey(string key)
    {
        BezierSpline[] splines = GetSplines(key);

        if (splines == null || splines.Length == 0)
        {
            return null;
        }

        if (splines.Length == 1)
        {
            return splines[0];
        }

        return splines[UnityEngine.Random.Range(0, splines.Length)];
    }
}
