/*
 * Unity's JsonUtility cannot handle a bare list at the top level, so these helpers wrap the list
 * in an object whose Items field holds it. The JSON therefore takes the form {"Items":[...]}.
 */
using System.Collections.Generic;
using UnityEngine;

public static class JsonHelper
{
    public static List<T> FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(List<T> array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(List<T> array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    /// <summary>
    /// The Items field name sets the JSON key that FromJson expects.
    /// </summary>
    [System.Serializable]
    private class Wrapper<T>
    {
        public List<T> Items;
    }
}
