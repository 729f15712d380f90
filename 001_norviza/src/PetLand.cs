/*
 * Moves a ground pet that runs ahead of the player and hops when the heights of land tiles ahead
 * differ. It stays off-screen until isReady is set. Jump, Land and UpdateMotion switch the isJump
 * and isAir states and the animation rate; MoveAndUpdate applies them each frame.
 */
using UnityEngine;

public class PetLand : PetBase {
    public bool isReady;
    public bool isJump;
    public float lastCheckedLandY;

    private void Start () {
        this.isJump = false;
        this.isAir = true;
    }

    public void Jump() {
        this.Jump(false);
    }

    public void Jump(bool isDrop) {
        this.isJump = true;
        this.isAir = true;
        if (isDrop) {
            // A drop starts at zero vertical speed; a normal jump starts at 7.
            this.ani.CurrentClip.fps = 60;
            this.dy = 0;
        }
        else {
            this.ani.CurrentClip.fps = 60;
            this.dy = 7;
        }
    }

    public void Land(){
        this.isJump = false;
        this.isAir = false;
        this.dy = 0;
        // Run animation rate rises with player speed. Example: speed 750 gives 17 + 150 / 15 = 27;
        // speed 900 would give 37 and is clamped to 32; speeds at or below 600 stay at 17.
        this.ani.CurrentClip.fps = 17 + (int)(this.main.player.speed - 600) / 15;
		if (this.ani.CurrentClip.fps < 17) {
			this.ani.CurrentClip.fps = 17;
		}
		else if (this.ani.CurrentClip.fps > 32) {
			this.ani.CurrentClip.fps = 32;
        }
    }

    public void UpdateMotion() {
        if (this.isJump) {
            if (this.dy < 0) {
                // isJump clears once the pet starts falling, but isAir stays set.
                this.isJump = false;
            }
        }
    }

    public void MoveAndUpdate() {
        if (!this.isReady) {
            this.x = -1000;
            this.y = -1000;
            return;
        }
        if (!this.isAir) {
            // On the ground, the pet jumps when land tiles 11 and 13 differ in height.
            if (this.GetLandLevel(11) != this.GetLandLevel(13)) {
                this.Jump();
                if (this.nowPetData.code == "PET_L_005") {
                    if (Random.Range(0, 2) == 0) {
                        this.ani.Play("run");
                    }
                    else {
                        this.ani.Play("run2");
                    }
                }
            }
        }
        else {
            // While falling below y 100, the pet jumps again if tile 16 is higher than tile 11.
            if (this.dy < 0 && this.y < 100) {
                if (this.GetLandLevel(11) < this.GetLandLevel(16)) {
                    this.Jump();
                }
            }
        }
        // Eases x halfway toward 625 on each call.
        this.x += (625 - this.x) * 0.5f;
        if (this.main.playStatus == Main.STATUS_INTRO) {
            this.x = this.main.player.x + 500;
            this.y = 230;
        }
        else if (this.y == 1200 && this.isAir == false) {
            this.Jump(true);
        }

        this.UpdateMotion();
        if (this.y > 400) {
            this.y = 400;
        }
    }

    public bool isCliff(int landIndex_p) {
        // A zero map entry at this offset from the map start counts as a cliff.
        if (this.main.mapData[this.main.mapStartIndex + landIndex_p] == 0) {
            return true;
        }
        return false;
    }

    public float GetLandLevel(int landIndex_p) {
        return this.main.lands[landIndex_p].y;
    }
}
