// Stand-in for NGUI's EventDelegate (NGUI is not available here): a callback list entry, kept as target + method name when it can be serialized.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps a callback with its MonoBehaviour target and method name so it can be serialized, and
/// calls a parameterless method by reflection when no delegate is cached; NGUI's EventDelegate also
/// takes parameters and one-shot entries, which this stub lacks, so Execute never removes an entry.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCachedCallback;

    public EventDelegate(Callback call)
    {
        mCachedCallback = call;
        if (call != null && call.Target is MonoBehaviour mb)
        {
            mTarget = mb;
            mMethodName = call.Method.Name;
        }
    }

    void Run()
    {
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
            return;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                try
                {
                    m.Invoke(mTarget, null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }

    bool Matches(Callback call)
    {
        return mCachedCallback == call || (call.Target is MonoBehaviour mb && mb == mTarget && call.Method.Name == mMethodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in list.ToArray())
            del?.Run();
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return null;
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return null;
        EventDelegate found = list.Find(d => d.Matches(callback));
        if (found != null)
            return found;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d.Matches(callback)) > 0;
    }
}
