/*
 * Swaps two list items in place and returns false, leaving the list untouched, when either index
 * is outside 0..Count-1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ListExtension
{
    public static bool Try_Swap<T>(this IList<T> list, int indexA, int indexB)
    {
        if (indexA < 0 || indexA >= list.Count)
            return false;
        if (indexB < 0 || indexB >= list.Count)
            return false;
        var tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
        return true;
    }
}
