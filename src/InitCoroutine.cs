/*
 * Hosts the shared ICT timer list and drives it from Unity: Timer and Timer2 create and register
 * timers, Update calls Invoke on each every frame, and application pause and resume call Pause2
 * and Resume2. Closed timers are dropped from the list on the next pass. The list is created in
 * the first instance's Awake, so timers can be made only after that. The same instance also runs
 * the remote image download coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitCoroutine : MonoBehaviour
{
    public static List<ICT> Timers { get; private set; }

    static InitCoroutine instance;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            // A second component is destroyed before reaching the list creation, so timers already
            // registered are kept.
            Destroy(this);
            return;
        }

        Timers = new List<ICT>();
    }

    void OnApplicationPause(bool isPause)
    {
        doTimers(delegate(ICT timer)
            {
                if (isPause)
                {
                    timer.Pause2();
                }
                else
                {
                    timer.Resume2();
                }
            }
        );
    }

    void Update()
    {
        doTimers(delegate(ICT timer)
            {
                timer.Invoke();
            }
        );
    }

    void doTimers(ICTAction action)
    {
        if (Timers.Count > 0)
        {
            // The pass walks a copy, so removing closed timers, or a timer action registering new
            // ones, does not change the list being walked; new timers are first handled on the
            // next pass.
            new List<ICT>(Timers).ForEach(delegate(ICT timer)
                {
                    if (timer.IsClosed)
                    {
                        Timers.Remove(timer);
                    }
                    else if (action != null)
                        action(timer);
                }
            );
        }
    }

    public static ICT Timer(float interval, Action action, ICTType type = ICTType.Normal, bool ignoreTimeScale = true)
    {
        ICT timer = new ICT(interval, action, type, ignoreTimeScale);

        Timers.Add(timer);

        return timer;
    }

    public static ICT Timer2(float interval, Func<bool> func, ICTType type = ICTType.Normal, bool ignoreTimeScale = true)
    {
        ICT timer = new ICT(interval, func, type, ignoreTimeScale);

        Timers.Add(timer);

        return timer;
    }

    public static void FetchAndShowRemoteImage(string url, FASRICallback callback)
    {
        instance._FetchAndShowRemoteImage(url, callback);
    }

    void _FetchAndShowRemoteImage(string url, FASRICallback callback)
    {
        StartCoroutine(_FetchAndShowProfileImage2(url, callback));
    }

    IEnumerator _FetchAndShowProfileImage2(string url, FASRICallback callback)
    {
        Debug.Log("Fetch remote image from url: " + url);

        // Send request
        WWW www = new WWW(url);

        // Fetch response
        yield return www;

        // On error the callback is not called; only a log line is written.
        if (www.error == null)
        {
            Debug.Log("Fetch remote image success: " + www.texture);
            callback(www.texture);
        }
        else
        {
            Debug.Log("Fetch remote image fail: " + www.error);
        }
    }
}
