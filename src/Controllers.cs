/*
 * Keeps one object per type in a static registry, keyed by the generic argument used at the call
 * rather than the object's runtime type, so Get must name the same type that Add used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Controllers
{
    static Dictionary<System.Type, object> m_Dict = new Dictionary<System.Type, object>();

    public static void Add<T>(T controller) where T : class
    {
        if (controller == null)
        {
            Debug.LogError("add null controller");
        }
        // A null controller is still stored after the error is logged, and adding the same type
        // again replaces the earlier entry.
        m_Dict[typeof(T)] = controller;
    }

    public static T Get<T>() where T : class
    {
        Type tp = typeof(T);
        if (m_Dict.ContainsKey(tp))
        {
            return m_Dict[tp] as T;
        }
        return null;
    }
}
