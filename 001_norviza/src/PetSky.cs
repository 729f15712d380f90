/*
 * Moves a flying pet that hovers at a fixed x while bobbing on a sine wave, and keeps it hidden
 * off screen until isReady is set. MoveAndUpdate runs each step; SetTargetY sets the climb
 * direction and which animation speed the next step applies.
 */
using UnityEngine;

public class PetSky : PetBase {
    public bool isReady;
    public float targetY;
    private bool _isTargeting;
    private float _nonTargetTime;
    private bool _isMotionUpdated;
    private int flyYPosSource = 0;

    private void Start () {
        this.targetY = this.y;
        this._isMotionUpdated = false;
        this._isTargeting = false;
        this._nonTargetTime = Time.time;
        this.flyYPosSource = 0;
    }

    public void MoveAndUpdate() {
        if (!this.isReady) {
            this.x = -1000;
            this.y = -1000;
            return;
        }
        
        this.y += this.dy;

        if (this._isMotionUpdated == false) {
            this._isMotionUpdated = true;
            if (this.dy < 0) {
                // fps is set once per SetTargetY call: 30 when rising, 20 when falling or still.
                this.ani.CurrentClip.fps = 20;
            }
            else if (this.dy > 0) {
                this.ani.CurrentClip.fps = 30;
            }
            else {
                this.ani.CurrentClip.fps = 20;
            }
        }
        this.x = 360;
        
        this.flyYPosSource += 4;
        // This overwrites the dy step above; the phase grows by 4 per call.
        this.y = 530 + MathDatas.Sin(this.flyYPosSource)*50;

        if (!this._isTargeting && this._nonTargetTime + 3 < Time.time) {
            // After three seconds without a target, aims at a random height from the int overload,
            // 600 through 759.
            this.SetTargetY(Random.Range(600,760),1);
        }

    }

    public void SetTargetY(float y_p, float speed_p) {
        this.targetY = y_p;
        this._isMotionUpdated = false;
        if (this.targetY < this.y) {
            this.dy = -speed_p;
            this._isTargeting = true;
        }
        else if (this.targetY > this.y) {
            this.dy = speed_p;
            this._isTargeting = true;
        }
        else {
            this.dy = 0;
            this._isTargeting = false;
            this._nonTargetTime = Time.time;
        }
    }
}
