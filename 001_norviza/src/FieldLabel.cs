/*
 * FieldLabel wraps a UI label whose position, scale and color live in public float fields and
 * reach the transform and label only when a Render method is called. Init sets the text, position
 * and optional second line. MoveAndUpdate, called once per frame by its owner, drifts the label
 * upward and fades it. When the label has left the top or faded out, it asks the label manager to
 * recycle whichever label the manager is currently iterating over.
 */
using UnityEngine;

public class FieldLabel : MonoBehaviour
{

    public UILabel label;
    public UILabel label2;

    private Vector3 _position;
    private Vector3 _scale;
    private Color _color;
    private Transform _transform;

    public float x;
    public float y;
    public float z;
    public float scaleX;
    public float scaleY;
    public float scaleZ;
    public float colorR;
    public float colorG;
    public float colorB;
    public float colorA;

    //----------------------------------------
    public FieldLabel()
    {

    }


    //----------------------------------------
    private void Awake()
    {
        // Awake caches the transform and seeds x, y and z from the scene placement, so a
        // RenderPosition before Init keeps that placement.
        _transform = transform;
        x = _transform.localPosition.x;
        y = _transform.localPosition.y;
        z = _transform.localPosition.z;
        _position = new Vector3( x, y, z );

        scaleX = 1.0f;
        scaleY = 1.0f;
        scaleZ = 1.0f;
        _scale = new Vector3( 1.0f, 1.0f, 1.0f );

        colorR = 1.0f;
        colorG = 1.0f;
        colorB = 1.0f;
        colorA = 1.0f;
        _color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    //----------------------------------------
    public void Init(string text_p, float x_p, float y_p, float distance_p, float depths_p)
    {
        Init(text_p, x_p, y_p, distance_p, depths_p, null);
    }

    public void Init(string text_p, float x_p, float y_p, float distance_p, float depths_p, string subText_p)
    {

        label.text = text_p;

        x = x_p;
        y = y_p;
        // The depth argument becomes z. distance_p is not stored.
        z = depths_p;
        RenderPosition();

        colorA = 1;
        RenderColor();


        if (subText_p == null)
        {
            // Without sub-text, the second label is hidden. A recycled label that had a sub-text
            // before loses it here.
            label2.gameObject.SetActiveRecursively(false);
        }
        else
        {
            label2.gameObject.SetActiveRecursively(true);
            label2.text = subText_p;
        }

    }

    //----------------------------------------
    public void MoveAndUpdate(float distance_p)
    {

        // The label rises 20 units per second and loses 1 alpha per second, so it is removed after
        // about 0.99 seconds, having risen about 20 units.
        y += 20 * Time.smoothDeltaTime;
        RenderPosition();

        colorA -= Time.smoothDeltaTime;
        RenderColor();

        // RemoveNowSearchingObject removes the manager's current search index. This only removes
        // this label if the caller reached it through GetNextFieldLabel and has not moved on.
        if (y > 1300 || colorA <= 0.01f) Main.GetInstance().labelFieldManager.RemoveNowSearchingObject();
    }

    //----------------------------------------
    public void RenderPosition()
    {
        _position.x = x;
        _position.y = y;
        _position.z = z;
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
        // Alpha is applied only at performance level 3. At other levels the label stays opaque,
        // but colorA still falls and still triggers removal.
        if (Options.staticPerformanceLevel == 3)
        {
            _color.a = colorA;
        }
        else
        {
            _color.a = 1;
        }
        // Only the main label is tinted. label2 keeps its own color.
        label.color = _color;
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

}
