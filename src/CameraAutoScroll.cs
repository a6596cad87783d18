/*
 * Scrolls the map camera by itself while a tracked position sits near the view edge and keeps
 * moving outward. Init records where the movement began, Start decides per axis whether and which
 * way to scroll, and Update, called each frame, moves the camera at a speed that ramps up until
 * Stop, or until a Start that finds no need to scroll.
 */
using UnityEngine;

public class CameraAutoScroll
{
    private MapViewController mapVC;
    private Vector2 initialPos = Vector2.zero;
    private Vector2 scrollDir = Vector2.zero;
    private bool bScrolling = false;
    private float fScrollSpeed = 0.0f;

    public CameraAutoScroll( MapViewController vc )
    {
        mapVC = vc;
        bScrolling = false;
        initialPos = Vector2.zero;
        fScrollSpeed = 0.0f;
    }

    public void Init( Vector2 pos )
    {
        bScrolling = false;
        initialPos = pos;
        fScrollSpeed = 0.0f;
    }

    public void Start( Vector2 pos )
    {
        // While scrolling continues the speed is kept, so the ramp goes on; otherwise the
        // reference point and speed reset, so later displacement is measured from here.
        bScrolling = IsNeedScroll( pos, out scrollDir );
        if ( bScrolling )
            scrollDir.Normalize();
        else
        {
            initialPos = pos;
            fScrollSpeed = 0.0f;
        }
    }

    public void Stop()
    {
        bScrolling = false;
    }

    public bool Update()
    {
        if ( false == bScrolling )
            return false;


        ExecuteScroll();
        return true;
    }

    private bool IsNeedScroll( Vector2 pos, out Vector2 scroll_dir )
    {

        scroll_dir = Vector2.zero;
        if ( mapVC.MapCamera == null ) return false;
        Vector2 anchor_pos = mapVC.MapCamera.transform.localPosition;
        Vector2 visible_pos = ( pos - anchor_pos ) / mapVC.cameraScale;
        Vector2 need_for_scroll = pos - initialPos;
        Vector2 visible = mapVC.ViewSize;
        // Leaves a 160-unit margin on each side: with ViewSize.x 1280 the x threshold is
        // (1280-320)/2 = 480 from the camera.
        visible.x -= 320.0f;
        visible.y -= 320.0f;

        bool _x = false;
        bool _y = false;
    
        // An axis scrolls only past that threshold and when the dot product is positive, meaning
        // the point and its displacement share a sign; the scroll then runs opposite the
        // displacement.
        if ( Mathf.Abs( visible_pos.x ) < visible.x * 0.5f 
            || Vector2.Dot( new Vector2( visible_pos.x, 0.0f ), new Vector2( need_for_scroll.x, 0.0f ) ) <= 0.0f )
            scroll_dir.x = 0.0f;
        else 
        {
            scroll_dir.x = -need_for_scroll.x;
            _x = true;
        }

        if ( Mathf.Abs( visible_pos.y ) < visible.y * 0.5f 
            || Vector2.Dot( new Vector2( 0.0f, visible_pos.y ), new Vector2( 0.0f, need_for_scroll.y ) ) <= 0.0f )
            scroll_dir.y = 0.0f;
        else 
        {
            scroll_dir.y = -need_for_scroll.y;
            _y = true;
        }

        return _x || _y;
    }

    private void ExecuteScroll()
    {
        Vector2 move_amount = scrollDir * fScrollSpeed * Time.deltaTime;
        mapVC.ScrollCamera( move_amount );
        // Speed starts at 0, so the first call moves nothing; it grows by 8 per call and caps at
        // 256 after 32 calls.
        fScrollSpeed += 8.0f;
        if ( 256.0f < fScrollSpeed ) fScrollSpeed = 256.0f;

    }
}
