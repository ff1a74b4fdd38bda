/*
 * Extension helpers that collect direct-child components, map one digit to its Chinese numeral,
 * load a sprite with a fallback and evaluate a quadratic Bezier point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Utilities
{
    public static T[] Get_Childrens_Component<T>(this GameObject parent, bool destory = false, bool includeInactive = false) where T : Component
    {
        List<T> list = parent.GetComponentsInChildren<T>(includeInactive).ToList();
        List<T> result = new List<T>();

        for (int i = 0; i < list.Count; i++)
        {
            // Keeps only components whose parent is parent, which drops the parent's own
            // components and any deeper descendants.
            if (list[i].transform.parent == parent.transform)
            {
                result.Add(list[i]);
            }
        }

        // In destroy mode the direct children are destroyed immediately and null is returned
        // instead of an array.
        if (destory)
        {
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i] == parent)
                    continue;
                Object.DestroyImmediate(result[i].gameObject);
            }

            return null;
        }

        return result.ToArray();
    }

    #region 战斗
    public static string Number_To_Number_Chinese(string num)
    {
        string normalNumber = "123456789";
        string chineseNumber = "一二三四五六七八九";
        string result = "";
        //如果这里面含有数字
        int index = num.Length == 1 ? normalNumber.IndexOf(num) : -1;
        if (index > -1)
        {
            //获取到数字对应中文
            result = chineseNumber.Substring(index, 1);
        }
        return result;
    }
    #endregion
    public static Sprite Get_Sprite(this string name,string path = "Textures")
    {
        Sprite obj = Resources.Load<Sprite>(path+"/" + name);
        if (obj == null)
        {
            // Falls back to a sprite named empty under the same path, and returns null if that one
            // is missing too.
            obj = Resources.Load<Sprite>(path+"/" + "empty");
        }
        return obj;
    }

    public static Vector3 Get_Bezier_Pos(float t, Vector3 start, Vector3 center, Vector3 end)
    {
        // Quadratic Bezier weights: t = 0.5 gives 0.25 start + 0.5 center + 0.25 end.
        return (1 - t) * (1 - t) * start + 2 * t * (1 - t) * center + t * t * end;
    }
}
