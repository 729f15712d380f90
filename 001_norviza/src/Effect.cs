/*
 * Shows an animation on the field and removes it through the effect field manager once it has
 * scrolled past x -400 or its animation has stopped. Init resets position, colour, scale and
 * rotation and starts the animation; SetTrackObject can then pin it to another object.
 * MoveAndUpdate runs each frame with the current field distance.
 */
using UnityEngine;
public class Effect : FieldObject {

    private float _startX;
    private float _startDistance;
    private FieldObject _trackingObject;
    private int _trackingDX;
    private int _trackingDY;

    public Effect()
    {

    }

    public void Init( string type_p, float startX_p, float startY_p,  float startDistance_p, float depth_p )
    {
        _startX = startX_p;
        _startDistance = startDistance_p;

        x = startX_p;
        y = startY_p;
        dx = 0;
        dy = 0;
        z = depth_p;
        _trackingObject=null;
        colorR = 1.0f;
        colorG = 1.0f;
        colorB = 1.0f;
        colorA = 1.0f;
        RenderColor();
        ResetScale();

        rotation = 0;
        RenderRotation();

        ani.Play(type_p);

    }
    public void MoveAndUpdate( float nowDistance_p )
    {

        _startX += dx * Time.deltaTime;

        // This tests x from the previous frame, because x is only recomputed below.
        if ( x < -400 )
        {
            main.effectFieldManager.RemoveNowSearchingObject();
        }
        else
        {
            
            if (_trackingObject != null)
            {
                x = _trackingObject.x + _trackingDX;
                y = _trackingObject.y + _trackingDY;
            }
            else
            {
                // Scrolls one unit left per unit of distance travelled; with start x 100 at
                // distance 50, distance 80 gives x 70.
                x = _startX - (nowDistance_p - _startDistance);
            }
            
            if ( ani.Playing == false ) main.effectFieldManager.RemoveNowSearchingObject();
        }
    }

    public void SetTrackObject(FieldObject fo, int dx, int dy, float downDepth)
    {
        _trackingObject = fo;
        _trackingDX = dx;
        _trackingDY = dy;
        // A positive downDepth puts the effect at that offset from the tracked object's depth.
        if (downDepth > 0)
        {
            z = fo.z + downDepth;
        } else
        {
            z = 200;    //プレイヤー以上深度なので注意
        }
       
    }

}
