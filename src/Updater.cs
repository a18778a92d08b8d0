/*
 * Creates one persistent Updater GameObject on first Instance access and calls every registered
 * callback each frame with Time.deltaTime. AddFun and RemoveFun add and remove callbacks.
 */
using System;
using UnityEngine;

public class Updater : MonoBehaviour
{
    private static Updater instance;
    private Action<float> OnUpdate;
    public static Updater Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("Updater");
                instance = obj.AddComponent<Updater>();
                DontDestroyOnLoad(obj);
            }
            return instance;
        }
    }
    private void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate(Time.deltaTime);
        }
    }

    public void AddFun(Action<float> callback)
    {
        // A callback added twice runs twice per frame.
        OnUpdate += callback;
    }
    public void RemoveFun(Action<float> callback)
    {
        OnUpdate -= callback;
    }
}
