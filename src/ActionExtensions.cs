/*
 * Extension methods that call an Action only when it is non-null, so callers can fire unassigned
 * callbacks without their own null check.
 */
using System;
public static class ActionExtensions {

    public static void SafeInvokeCallback(this Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    public static void SafeInvokeCallback<T>(this Action<T> callback, T arg)
    {
        if (callback != null)
        {
            callback(arg);
        }
    }

}
