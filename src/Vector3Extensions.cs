/*
 * Checks list membership using Unity's approximate Vector3 equality; an empty list gives false.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Vector3Extensions
{
    public static bool Contained(this Vector3 @this, List<Vector3> list)
    {
        foreach (var v in list)
            if (v == @this)
                return true;
        return false;
    }
}
