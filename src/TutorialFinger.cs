/*
 * Animates a finger marker over a list of local positions. The marker stays hidden at zero scale
 * until at least one point is added. The Start coroutine loops forever: it shows the marker at the
 * first point, eases it to each later point over 2 seconds, pauses 1 second, and starts again.
 * Points added during a pass are visited within that pass, because the loop rereads the list count
 * each step.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using MIRORIA;
using MIRORIA.Net;

public class TutorialFinger : MCView
{
    List<Vector3> List = null;
    

    //--------------------------------------------------
    // Unity event.
    //--------------------------------------------------
    void Awake()
    {
        List = new List<Vector3>();
        // Zero scale hides the marker until Start finds points.
        transform.localScale = Vector3.zero;
    }
    
    public void AddPoint(Vector3 pos)
    {
        List.Add(pos);
    }

    //--------------------------------------------------
    // Animation.
    //--------------------------------------------------
    IEnumerator Start()
    {
        while(true)
        {
            if (List.Count == 0)
            {
                yield return null;
                // Polls once per frame while there are no points.
                continue;
            }

            transform.localScale = Vector3.one;
            transform.localPosition = List[0];
            // With a single point the marker just sits there. Each pass then only waits the
            // 1-second pause.
            for(int i = 1; i < List.Count; ++i)
            {
                TweenPosition tw = TweenPosition.Begin(gameObject, 2.0f, List[i]);
                tw.method = UITweener.Method.EaseOut;
                while(tw.enabled) yield return null;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
