/*
 * Detects a two-finger pinch and reports how much the finger spacing changed each frame. Update
 * captures both fingers by id on the first two-touch frame. On later frames it compares the old
 * and new spacing and passes the difference to OnScaled. When the touch count leaves two, or a
 * captured finger is replaced, OnScalingFinished fires and capture restarts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraScaling
{
    public Action OnScalingFinished;
    public Action<float> OnScaled;

    private enum State
    {
        None,
        On,
    }

    private State state = State.None;
    private Dictionary<int, Vector2> touches;

    public CameraScaling()
    {
        touches = new Dictionary<int, Vector2>();
    }

    /// <summary>
    /// True for any count above one, even when Update is not handling a pinch.
    /// </summary>
    public bool IsScaling { get { return Input.touchCount > 1; } }
    public bool IsEnabled { get; set; }

    public bool Update()
    {
        if (Input.touchCount <= 0)
        {
            // Finger ids are kept until every touch lifts, so IsScalingFinger still reports a
            // lifted finger while another finger remains down.
            touches.Clear();
        }

        if(Input.touchCount != 2)
        {
            if(state != State.None)
            {
                if(OnScalingFinished != null)
                {
                    OnScalingFinished();
                }
                state = State.None;
            }
            return false;
        }

        // When disabled the state is left unchanged, so no finish callback fires here.
        if (IsEnabled == false)
        {
            return false;
        }

        switch(state)
        {
        case State.None:
            {
                touches.Clear();
                for(int i = 0; i < 2; ++i)
                {
                    Touch touch = UnityEngine.Input.GetTouch(i);
                    touches[touch.fingerId] = touch.position;
                }
                state = State.On;
            }
            break;
        case State.On:
            {
                Vector2[] positions = new Vector2[2];
                Vector2[] currentPositions = new Vector2[2];
                touches.Values.CopyTo(positions, 0);
                for(int i = 0; i < 2; ++i)
                {
                    Touch touch = UnityEngine.Input.GetTouch(i);
                    if(touches.ContainsKey(touch.fingerId) == false)
                    {
                        state = State.None;
                        if(OnScalingFinished != null)
                        {
                            OnScalingFinished();
                        }
                        return false;
                    }
                    currentPositions[i] = touch.position;
                    touches[touch.fingerId] = currentPositions[i];
                }

                // Dictionary order may differ from touch order, but the distance between two
                // points is the same either way. OnScaled gets old minus new spacing: 200 then 180
                // gives 20, which is positive when the fingers close.
                var vp = positions[0] - positions[1];
                var vc = currentPositions[0] - currentPositions[1];

                if(OnScaled != null)
                {
                    OnScaled(vp.magnitude - vc.magnitude);
                }
            }
            break;
        }

        return true;
    }

    public bool IsScalingFinger(int fingerId)
    {
        return touches.ContainsKey(fingerId);
    }

}
