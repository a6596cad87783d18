/*
 * Runs coroutines on components attached to one shared, persistent container object, which is
 * found by name or created on first use. ExecCoroutine adds a fresh component and starts the
 * routine through ExecProc; by default the component destroys itself when the routine completes.
 * StopAll disposes every such component on the container.
 */
using System;
using System.Collections;
using UnityEngine;

public class MCCoroutineObject : MonoBehaviour, IDisposable
{
    #region private
    private static readonly string CONTAINER_GO_NAME = "MCCoroutineContainer";
    private static GameObject _ParentObject = null;
    private static GameObject ParentGameObject
    {
        get
        {
            // Unity's overloaded == also reports a destroyed object as null, so a destroyed
            // container is searched for again or rebuilt.
            if (_ParentObject == null)
            {
                _ParentObject = GameObject.Find(CONTAINER_GO_NAME);
                if (_ParentObject == null)
                {
                    _ParentObject = new GameObject();
                    _ParentObject.name = CONTAINER_GO_NAME;
                    _ParentObject.transform.position = Vector3.zero;
                    DontDestroyOnLoad(_ParentObject);
                }
            }
            return _ParentObject;
        }
    }
    #endregion private
    #region static functions
    public static MCCoroutineObject Create()
    {
        return ParentGameObject.AddComponent<MCCoroutineObject>();
    }
    public static void ExecCoroutine(IEnumerator routine)
    {
        var icr = MCCoroutineObject.Create();
        icr.Exec(routine);
    }
    public static void StopAll()
    {
        foreach (var icr in ParentGameObject.GetComponentsInChildren<MCCoroutineObject>())
        {
            icr.Dispose();
        }
    }
    #endregion static functions
    #region public interface
    public bool IsEnd
    {
        get;
        set;
    }

    public bool DestroyAutomatically
    {
        get;
        set;
    }

    public MCCoroutineObject()
    {
        DestroyAutomatically = true;
    }

    public void Exec(IEnumerator main)
    {
        StartCoroutine(ExecProc(main));
    }

    public IEnumerator ExecProc(IEnumerator main)
    {
        // A component whose IsEnd is already true ignores new routines; Stop sets IsEnd back to
        // false so the component can run again.
        if (IsEnd)
        {
            yield break;
        }
        IsEnd = false;
        yield return StartCoroutine(main);
        IsEnd = true;
        if (DestroyAutomatically)
        {
            this.Dispose();
        }
    }

    public void Stop()
    {
        StopAllCoroutines();
        IsEnd = false;
    }

    public void Awake()
    {
        // Renames the host GameObject, which for components made by Create is the shared
        // container.
        gameObject.name = "MCCoroutineObject";
    }

    public void Dispose()
    {
        Stop();
        // Destroy removes only this component and leaves the shared container in place.
        Destroy(this);
    }
    #endregion public interface
}
