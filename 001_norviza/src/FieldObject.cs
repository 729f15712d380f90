/*
 * FieldObject is the base for movable game pieces. Logical position, scale, color and rotation
 * live in public fields and reach the transform and sprite only through the Render methods. Awake
 * copies each BoxCollider's local bounds into offset arrays and then destroys the colliders. From
 * then on, collision uses those offsets: body_left and the other body properties give edges as
 * position plus offset times scale, for the box chosen by the body index. A delegate object can
 * stand in for all of these. HitTest compares edges, and HitTestUseLastPosX widens the box by the
 * horizontal move since the previous render. Gravity helpers advance dy and y while isAir is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldObject : MonoBehaviour
{
    //FieldObjectManagerで管理すると、自動で３D世界に出現したり、消えてくれたり便利です。
    //使うときは、FieldObjectManagerオブジェクトのtargetObjectのところに
    //prefab化したゲームオブジェクトをドラックしないといけないので忘れないように注意してください。

    private Main _main;
    private Transform _transform;

    private Vector3 _position;
    /// <summary>
    /// This holds the rendered position from before the latest RenderPosition. Only
    /// HitTestUseLastPosX reads it.
    /// </summary>
    private Vector3 _positionLast;
    private Vector3 _scale;
    private Color _color;
    private Quaternion _rotation;

    public float x;
    public float y;
    public float z;
    public Xfloat scaleX;
    public Xfloat scaleY;
    public float scaleZ;
    public float rotation;
    public float colorR;
    public float colorG;
    public float colorB;
    public float colorA;
    public string type;
    public float lastX;
    public float lastY;
    public float lastZ;
    /// <summary>
    /// The margins shift only the rendered transform. Body edges and hit tests use x and y without
    /// them.
    /// </summary>
    public float marginX;
    public float marginY;
    public float marginZ;
    public bool isImAfterImage;
    private int _afterImageCount;
    public float dx;
    public float dy;

    /// <summary>
    /// Stored as a nonzero random number whose sign carries the value: positive means true and
    /// negative means false.
    /// </summary>
    private Xint _isAir = 0;
    public bool isAir
    {
        get
        {
            if (_isAir > 0) return true;
            return false;
        }

        set
        {
            if (value == true)
            {
                // Random.Range(1, 100000) with integers returns 1 to 99999, so true stores 2 to
                // 100000 and false stores -2 to -100000, never zero.
                _isAir = Random.Range(1, 100000) + 1;
            }
            else
            {
                _isAir = -(Random.Range(1, 100000) + 1);
            }
        }
    }

    private int _bodyIndex;         //どのボディを使用しているのか
    public bool isParticleAutoStop = true;

    private int _bodyTotalNum;      //ボディの総数
    private float[] _body_left;
    private float[] _body_right;
    private float[] _body_top;
    private float[] _body_bottom;
    private float[] _body_centerX;
    private float[] _body_centerY;

    private FieldObject _bodyDelegateObject;

    public float keepFramePosX;
    public float keepFramePosY;

    public tk2dAnimatedSprite ani;
    public BoxCollider body;
    public List<BoxCollider> bodies;
    public ParticleSystem particle;//particle effect for meet
    public ParticleSystem particle2;//particle effect for background
    private float _lastDeltaTime;
    //----------------------------------------
    private void Awake()
    {
        isImAfterImage = false;
        _bodyIndex = 0;

        // The object starts grounded, so gravity has no effect until isAir is set to true.
        isAir = false;

        _transform = transform;
        // A first entry in bodies replaces any body set in the Inspector.
        if (bodies.Count > 0) body = bodies[0];

        x = _transform.localPosition.x;
        y = _transform.localPosition.y;
        z = _transform.localPosition.z;
        _position = new Vector3(x, y, z);
        _positionLast = new Vector3(x, y, z);

        scaleX = 1.0f;
        scaleY = 1.0f;
        scaleZ = 1.0f;
        _scale = new Vector3(1.0f, 1.0f, 1.0f);

        colorR = 1.0f;
        colorG = 1.0f;
        colorB = 1.0f;
        colorA = 1.0f;
        _color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        rotation = 0.0f;
        _rotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);

        dx = 0.0f;
        dy = 0.0f;

        // Each collider gives left = center.x - extents.x, top = center.y + extents.y, and so on,
        // with y growing upward. For example, center (0, 5) with extents (10, 20) gives left -10,
        // right 10, top 25 and bottom -15.
        if (body != null)
        {
            _body_left = new float[bodies.Count];
            _body_right = new float[bodies.Count];
            _body_top = new float[bodies.Count];
            _body_bottom = new float[bodies.Count];
            _body_centerX = new float[bodies.Count];
            _body_centerY = new float[bodies.Count];

            for (int i = 0; i < bodies.Count; i++)
            {
                SetBody(
                    bodies[i].center.x - bodies[i].extents.x,
                    bodies[i].center.x + bodies[i].extents.x,
                    bodies[i].center.y + bodies[i].extents.y,
                    bodies[i].center.y - bodies[i].extents.y,
                    bodies[i].center.x,
                    bodies[i].center.y,
                    i
                    );

                body.enabled = false;
                bodies[i].enabled = false;
                // When the loop ends, this equals bodies.Count, the number of valid body indices.
                _bodyTotalNum = i + 1;
            }

        }
        else
        {
            _body_left = new float[1];
            _body_right = new float[1];
            _body_top = new float[1];
            _body_bottom = new float[1];
            _body_centerX = new float[1];
            _body_centerY = new float[1];

            // With no collider, the default box is 20 wide and 40 tall, centered on the object.
            SetBody(-10, 10, 20, -20, 0, 0, 0);
            _bodyTotalNum = 1;
            _bodyIndex = 0;
        }

        InitKeepFramePos();

        // The particle is stopped on wake unless isParticleAutoStop has been cleared.
        if (particle != null && isParticleAutoStop) particle.Stop();

        // The colliders are destroyed here, but their offsets stay in the arrays, so hit tests
        // keep working without physics.
        RemoveColiderBodies();
    }

    public void RemoveColiderBodies()
    {
        // Leaves body null and every bodies entry null. FieldObjectManager calls this again on
        // prefilled objects.
        if (body != null)
        {
            DestroyObject(body.gameObject);
            body = null;
        }

        if (bodies != null)
        {
            for (int i = 0; i < bodies.Count; i++)
            {
                if (bodies[i] != null)
                {
                    DestroyObject(bodies[i].gameObject);
                    bodies[i] = null;
                }
            }
        }

    }

    //----------------------------------------
    public void SetSprite(tk2dAnimatedSprite sprite_p)
    {
        ani = sprite_p;
    }

    //----------------------------------------
    public void SetPos(float x_p, float y_p)
    {
        x = x_p;
        y = y_p;
    }

    //----------------------------------------
    public void Move(float dx_p, float dy_p)
    {
        x += dx_p;
        y += dy_p;
    }

    //----------------------------------------
    public void MoveGravityDrop(float g_p)
    {
        if (isAir)
        {
            // Adds a fixed g every call, so the fall speed depends on how often this is called.
            dy += g_p;
            Move(0, dy);
        }
    }


    public void MoveGravityDropWithDeltaTime(float g_p)
    {
        if (isAir)
        {
            float scale = 60;
            // The scale is 64 at 60 frames per second and 60 at 30 frames per second. The per-call
            // velocity change g * dt * scale is then about 1.07 g at 60 fps and 2 g at 30 fps.
            scale += (4 - (Time.deltaTime - 0.0166666f) / 0.0166666f * 4);


            _lastDeltaTime = Time.deltaTime;
            dy += g_p * _lastDeltaTime * scale;
            Move(0, dy * _lastDeltaTime * scale);
        }
    }

    //----------------------------------------
    public bool HitTest(FieldObject fo)
    {
        // Uses strict comparisons, so boxes that only touch at an edge do not hit. Top is greater
        // than bottom because y grows upward.
        if (body_top > fo.body_bottom && body_bottom < fo.body_top && body_left < fo.body_right && body_right > fo.body_left)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //----------------------------------------
    public bool HitTestUseLastPosX(FieldObject fo)
    {
        float hitTestingLeft;
        float hitTestingRight;

        // Positive when the object moved left since the last render. For example, last x 110 and
        // now 100 gives 10, so the right edge reaches back to where it was before. A move right
        // instead extends the left edge.
        float nowWithLast = _positionLast.x - _position.x;

        if (nowWithLast > 0)
        {
            hitTestingLeft = body_left;
            hitTestingRight = body_right + nowWithLast;
        }
        else
        {
            hitTestingLeft = body_left + nowWithLast;
            hitTestingRight = body_right;
        }

        if (body_top > fo.body_bottom && body_bottom < fo.body_top && hitTestingLeft < fo.body_right && hitTestingRight > fo.body_left)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //----------------------------------------
    public void RenderPosition()
    {
        // The previous render is saved before it is overwritten. Calling this twice in one step
        // makes the last position equal the current one, so HitTestUseLastPosX loses the sweep.
        _positionLast.x = _position.x;
        _positionLast.y = _position.y;
        _positionLast.z = _position.z;

        _position.x = x + marginX;
        _position.y = y + marginY;
        _position.z = z + marginZ;
        _transform.localPosition = _position;
    }

    //----------------------------------------
    public void RenderScale()
    {
        _scale.x = scaleX;
        _scale.y = scaleY;
        _scale.z = scaleZ;
        _transform.localScale = _scale;
    }

    //----------------------------------------
    public void RenderColor()
    {
        _color.r = colorR;
        _color.g = colorG;
        _color.b = colorB;
        // Alpha is applied only at performance level 3. Other levels force opacity.
        if (Options.staticPerformanceLevel == 3)
        {
            _color.a = colorA;
        }
        else
        {
            _color.a = 1;
        }
        // ani must be assigned before any color call, including ResetColor and SetVisible.
        ani.color = _color;
    }

    //----------------------------------------
    public void RenderRotation()
    {
        // Resets to identity and then rotates about z by rotation degrees, so rotation is
        // absolute, not cumulative.
        _transform.localRotation = _rotation;
        _transform.Rotate( Vector3.forward, rotation );
    }

    //----------------------------------------
    public void ResetScale()
    {
        scaleX = 1.0f;
        scaleY = 1.0f;
        scaleZ = 1.0f;
        RenderScale();
    }

    //----------------------------------------
    public void ResetColor()
    {
        colorR = 1.0f;
        colorG = 1.0f;
        colorB = 1.0f;
        colorA = 1.0f;
        RenderColor();
    }

    //------------------------------
    public void SetBody(float left_p, float right_p, float top_p, float bottom_p, float center_x_p, float center_y_p, int index_p)
    {
        // index_p must be below the array length set in Awake, which is bodies.Count or 1.
        _body_left[index_p] = left_p;
        _body_right[index_p] = right_p;
        _body_top[index_p] = top_p;
        _body_bottom[index_p] = bottom_p;
        _body_centerX[index_p] = center_x_p;
        _body_centerY[index_p] = center_y_p;
    }

    //----------------------------------------
    public void SetBodyDelegateObject(FieldObject delegater_p)
    {
        _bodyDelegateObject = delegater_p;
    }

    //----------------------------------------
    public void RemoveBodyDelegateObject()
    {
        _bodyDelegateObject = null;
    }

    //----------------------------------------
    public void SetVisible(bool v)
    {

        if (v)
        {
            colorA = 1;
            RenderColor();
        }
        else
        {
            // Visibility is carried only by alpha, so hiding takes effect only at performance
            // level 3, where RenderColor applies colorA.
            colorA = 0;
            RenderColor();
        }

    }

    //----------------------------------------
    public void InitKeepFramePos()
    {
        keepFramePosX = 0;
        keepFramePosY = 0;
    }

    //----------------------------------------
    public void KeepFramePos()
    {
        // Adds up the velocity since the last InitKeepFramePos, giving the travel over that span.
        keepFramePosX += dx;
        keepFramePosY += dy;
    }

    //----------------------------------------
    public Main main
    {
        get
        {
            if (_main == null)
            {
                // Fetched lazily, so it is looked up on first use rather than in Awake.
                _main = Main.GetInstance();
            }
            return _main;
        }
    }

    //----------------------------------------

    public void SetBodyIndex(int index_p)
    {
        if (_bodyDelegateObject == null)
        {
            // When no delegate is set, an out-of-range index is ignored and the current box stays.
            // With a delegate, the index goes to the delegate instead.
            if (0 <= index_p && index_p < _bodyTotalNum)
            {
                _bodyIndex = index_p;
            }
        }
        else
        {
            _bodyDelegateObject.SetBodyIndex(index_p);
        }
    }

    //----------------------------------------
    public int GetFrame()
    {
        if (ani == null) return 0;
        if (ani.previousFrame < 0) return 0;
        // Clamps the frame to 0 through the clip length minus 1. Returns 0 when no sprite is set.
        if (ani.previousFrame >= ani.CurrentClip.frames.Length) return ani.CurrentClip.frames.Length - 1;
        return ani.previousFrame;
    }

    //----------------------------------------

    public float body_left
    {
        get
        {
            if (_bodyDelegateObject == null)
            {
                // For example, x = 100, left offset -10 and scaleX 2 give an edge at 80.
                return x + _body_left[_bodyIndex] * scaleX;
            }
            else
            {
                return _bodyDelegateObject.body_left;
            }
        }
    }
    public float body_right
    {
        get
        {
            if (_bodyDelegateObject == null)
            {
                return x + _body_right[_bodyIndex] * scaleX;
            }
            else
            {
                return _bodyDelegateObject.body_right;
            }
        }
    }
    public float body_top
    {
        get
        {
            if (_bodyDelegateObject == null)
            {
                // Vertical edges scale with scaleY, the same way the horizontal edges use scaleX.
                return y + _body_top[_bodyIndex] * scaleY;
            }
            else
            {
                return _bodyDelegateObject.body_top;
            }
        }
    }
    public float body_bottom
    {
        get
        {
            if (_bodyDelegateObject == null)
            {
                return y + _body_bottom[_bodyIndex] * scaleY;
            }
            else
            {
                return _bodyDelegateObject.body_bottom;
            }
        }
    }

    public float body_center_x
    {
        get
        {
            if (_bodyDelegateObject == null)
            {
                return x + _body_centerX[_bodyIndex] * scaleX;
            }
            else
            {
                return _bodyDelegateObject.body_center_x;
            }

        }
    }
    public float body_center_y
    {
        get
        {
            if (_bodyDelegateObject == null)
            {
                return y + _body_centerY[_bodyIndex] * scaleY;
            }
            else
            {
                return _bodyDelegateObject.body_center_y;
            }

        }
    }


}
