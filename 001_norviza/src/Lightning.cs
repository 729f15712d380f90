/*
 * Places a lightning bolt between two clouds from per-item data and scrolls it with run distance;
 * Init must run before MoveAndUpdate.
 */
using UnityEngine;

public class Lightning : FieldObject {
    public tk2dAnimatedSprite lightning;
    public tk2dAnimatedSprite cloud0;
    public tk2dAnimatedSprite cloud1;
    private float _startX, _startDistance, _ds;
    public bool isChecked;
    public float sizeScale, rotate;

    private void Start() {
    }

    /// <summary>
    /// datas_p needs at least four entries: [1] sets the height (y = 90 + 120 * value), [2] the
    /// angle and [3] the bolt's width scale.
    /// </summary>
    public void Init(float startX_p, float startDistance_p, float[] datas_p) {
        this._startX = startX_p;
        this.y = 90+datas_p[1]*120;
        this.rotate = datas_p[2];
        this.sizeScale = datas_p[3];

        this._startDistance = startDistance_p;
        this.isChecked = false;
        this._ds = -0.02f;
    }

    public void MoveAndUpdate(float nowDistance_p) {
        this.x = this._startX - (nowDistance_p - this._startDistance);
        this.transform.localRotation = new Quaternion(0,0,0,0);

        this.cloud0.transform.localRotation = new Quaternion(0,0,0,0);
        this.cloud1.transform.localRotation = new Quaternion(0,0,0,0);

        // Only the bolt stretches along x; the clouds are moved to ±100*sizeScale so they stay at
        // its ends, so a scale of 1.5 puts them at -150 and 150.
        this.lightning.transform.localScale = new Vector3(this.sizeScale,1,1);

        this.transform.Rotate(new Vector3(0,0,this.rotate));
        this.cloud0.transform.Rotate(new Vector3(0,0,-this.rotate));
        this.cloud1.transform.Rotate(new Vector3(0,0,-this.rotate));

        this.cloud0.transform.localPosition = new Vector3(-100*this.sizeScale,0,0);
        this.cloud1.transform.localPosition = new Vector3(100*this.sizeScale,0,0);
    }
}
