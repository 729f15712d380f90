/*
 * Runs a 3D particle effect that either scrolls with run distance or follows another field object
 * at a fixed offset. Init sets the position and starts the chosen particle system; MoveAndUpdate
 * is called each step and hands the effect to effect3DFieldManager for removal once it passes the
 * left edge.
 */
using UnityEngine;

public class Particle3D : FieldObject {
    private float _startX;
    private float _startDistance;
    private FieldObject _trackingObject;
    private int _trackingDX;
    private int _trackingDY;

    public ParticleSystem[] particles;

    public void Init(string type_p, float startX_p, float startY_p, float startZ_p, float startDistance_p) {
        this._startX = startX_p;
        this._startDistance = startDistance_p;
        this.x = startX_p;
        this.y = startY_p;
        this.z = startZ_p;
        this.dx = this.dy = 0;
        this._trackingObject = null;

        this.ResetScale();
        this.rotation = 0;
        this.RenderRotation();

        // Only "crash" selects a system, the first entry of particles.
        switch (type_p) {
            case "crash":
                this.particle = this.particles[0];
                break;
        }

        this.particle.Play();
    }

    public void MoveAndUpdate(float nowDistance_p) {
        this._startX += this.dx * Time.deltaTime;
        if (this.x < -400) {
            this.main.effect3DFieldManager.RemoveNowSearchingObject();
        }
        else if (this._trackingObject != null) {
            this.x = this._trackingObject.x + this._trackingDX;
            this.y = this._trackingObject.y + this._trackingDY;
        }
        else {
            this.x = this._startX - (nowDistance_p - this._startDistance);
        }
    }

    /// <summary>
    /// A positive downDepth sets depth relative to the tracked object's z; zero or less uses the
    /// fixed depth 200.
    /// </summary>
    public void SetTrackObject(FieldObject fo, int dx, int dy, float downDepth) {
        this._trackingObject = fo;
        this._trackingDX = dx;
        this._trackingDY = dy;

        if (downDepth > 0) {
            this.z = fo.z + downDepth;
        } else {
            this.z = 200;
        }

    }
}
