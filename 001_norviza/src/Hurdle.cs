/*
 * Handles one ground obstacle, either a pressable monster or an "icevolt" that cannot be pressed,
 * placed at a fixed spot on the track. Init sets the type, animation and pressability.
 * MoveAndUpdate scrolls it with the run distance, removes it through the given manager once it
 * passes the left edge, and each frame decides whether the player stomps it, breaks through it, is
 * shielded, or dies. Press lifts the player on top and calls Die, which marks it dead, plays
 * throttled effects and sound, spawns a coin and scores pressable hurdles. Die does not remove the
 * hurdle; it keeps scrolling until it leaves the screen.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class Hurdle : FieldObject {
    private Xint _monsterScore = (Xint)50;
    private float _startX;
    private float _startDistance;
    private bool _isEvented;
    public bool isChecked;
    public bool isPressable;
    public bool isDie;
    /// <summary>
    /// Shared by all hurdles; limits the pop effect and press sound to once per half second at
    /// performance level 1.
    /// </summary>
    private static float popEffectLockTime = 0;
    /// <summary>
    /// Player body centre from the previous frame, used to spot a player who dropped past the
    /// hurdle's top within one frame.
    /// </summary>
    private float playerLastY;
    private float _tmpFloat;
    private bool isUseSoundDelay;
    public Animation[] animations;

    public void Init(float startX_p, float startDistance_p, string type_p)  {
        this.z = 700;
        this._startX = startX_p;
        this._startDistance = startDistance_p;
        this.isChecked = false;
        this._isEvented = false;
        this.type = type_p;
        this.isDie = false;
        this.ani.Play(type_p);

        switch (type_p) {
            case "icevolt":
                this.isPressable = false;
                // Icevolt replays its clip and resets it to the first frame so it stays still
                // until MoveAndUpdate triggers it near the player.
                this.ani.Play("icevolt");
                this.ani.StopAndResetFrame();
                break;
            default:
                this.isPressable = true;
                // Extra animations run only at performance level 3 and are stopped otherwise.
                if (Options.staticPerformanceLevel == 3) {
                    for (int i = 0; i < this.animations.Length; i++) {
                        this.animations[i].Play();
                    }
                }
                else {
                    for (int i = 0; i < this.animations.Length; i++) {
                        this.animations[i].Stop();
                    }
                }
                break;
        }
    }

    public void MoveAndUpdate(float nowDistance_p, FieldObjectManager fieldObjectManager) {
        // No own velocity: x depends only on how far the player has run since the start distance.
        this.x = this._startX - (nowDistance_p - this._startDistance);
        if (this.x < -200) {
            fieldObjectManager.RemoveNowSearchingObject();
        }
        else if (!this.isChecked && this.main.player.isDied == false && this.isDie == false) {
            if ((this.main.itemStatusManager.isStartBooster == true || this.main.player.isDash == true) && this.x < this.main.player.x) {
                this.isChecked = true;
                Effect eff = this.main.CreateFieldEffect("pop", this.x + 20, this.y - 90);
                eff.dx = this.main.player.speed;
                this.Die();
            }
            else {
                // The hurdle is killed here, and its isDie flag then skips the hit test below in
                // this same call.
                if (this.main.isAllKilling) {
                    this.Die();
                }

                if (this.main.player.isBig == true) {
                    this.main.player.SetBodyIndex(Player.BODY_TYPE_ITEM);
                }

                if (!this.isDie && this.HitTest(this.main.player)) {
                    // Set before the outcome is chosen, so each hurdle resolves a collision at
                    // most once.
                    this.isChecked = true;
                    if (!this.main.player.CanDie()) {
                        this.Die();
                    }
                    else if (this.main.player.isDash == true || this.main.player.isLastBoosting == true || this.isPressable && (this.body_top < this.main.player.body_center_y || this.body_top < playerLastY)) {
                        // A player still moving up gets no press and no death; the hurdle is
                        // already checked, so the contact is simply ignored.
                        if (this.main.player.dy <= 0) {
                            this.Press();
                        }
                    }
                    else if (this.main.player.isDashAttack == true && this.main.player.isBig == false && this.isPressable) {
                        this.Press();
                    }
                    else if (this.main.itemStatusManager.isGhostOn) {
                    }
                    else if (this.main.itemStatusManager.isShieldOn == true) {
                        this.main.itemStatusManager.StopShield();
                        this.Press();
                    }
                    else {
                        if (this.main.player.isDied == false) {
                            // The log tag depends on pressability, which tells monsters apart from
                            // icevolt.
                            if (this.isPressable) {
                                PlayerInfo.GetInstance().WriteLog("DIE_MONSTER", (int)GameData.distance);
                            }
                            else {
                                PlayerInfo.GetInstance().WriteLog("DIE_ICEVOLT", (int)GameData.distance);
                            }
                        }
                        this.main.player.Die();
                        Tracer.Trace("PLAYER DIE : player y=" + main.player.y + ", player lastY=" + playerLastY);
                    }
                }
                this.main.player.SetBodyIndex(Player.BODY_TYPE_BASE);
            }
        }

        // Icevolt plays its clip once, the first time it comes within x 800 while still alive.
        if (this.type == "icevolt" && !this._isEvented && this.x < 800 && !this.isDie) {
            this._isEvented = true;
            this.ani.Play(0.3f);
            if (Options.staticPerformanceLevel == 3) {
                this.particle.Play();
            }
        }
        // Stored after all checks so the next frame compares against this frame's position.
        this.playerLastY = main.player.body_center_y;
    }

    public void Press() {
        if (!this.main.player.isDash) {
            // Sets the player's y to the hurdle top plus the player's centre-to-bottom gap plus
            // one. Example: top 150, centre 140, bottom 100 gives y = 191. This step is skipped
            // while dashing.
            this.main.player.y = this.body_top + (this.main.player.body_center_y - this.main.player.body_bottom) + 1;
            this.main.player.Press();
        }
        this.Die();
    }

    public void Die() {
        this.isDie = true;

        ani.Play("normal0_damage");
        if (popEffectLockTime < Time.time) {
            this.main.CreateFieldEffect("pop", this.x + 20, this.y - 90);

            if (Options.staticPerformanceLevel < 3) {
                // Below level 3 the press sound is played with its delay option; at level 3 it
                // plays without it.
                this.isUseSoundDelay = true;
            } else {
                this.isUseSoundDelay = false;
            }
            if (this.main.player.isBig == true) {
                SoundManager.GetInstance().pressBig.PlaySound(this.isUseSoundDelay);
            }
            else {
                SoundManager.GetInstance().press.PlaySound(this.isUseSoundDelay);
            }

            if (Options.staticPerformanceLevel == 1) {
                popEffectLockTime = Time.time + 0.5f;
            }
            
        }
        // The coin is placed just ahead of the player's right edge, at the hurdle's centre height.
        this.main.CreateFieldWingCoin(this.main.player.body_right + 20, this.body_center_y);
        // Only pressable hurdles give score and count as killed monsters, so icevolt gives
        // nothing.
        if (this.isPressable) {
            GameData.AddScore((int)this._monsterScore);
            this._tmpFloat = PlayerInfo.GetInstance().GetBonusMonsterScoreScale();
            if (this._tmpFloat > 1) {
                GameData.AddBonus((int)((this._tmpFloat - 1) * ((int)this._monsterScore)));
                this.main.CreateFieldLabel("+" + this._monsterScore, this.body_center_x, this.body_center_y, "*" + this._tmpFloat);
            }
            else {
                this.main.CreateFieldLabel("+" + this._monsterScore, this.body_center_x, this.body_center_y, null);
            }
            GameData.number_KilledMonster++;
        }
    }
}
