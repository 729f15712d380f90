/*
 * Drives one fireball obstacle that flies toward the player by itself while also scrolling with
 * the run distance. Init resets its state, plays a launch sound and chooses between particles and
 * a sprite animation by performance level. MoveAndUpdate runs each frame with the current
 * distance, moves the fireball and settles boost, dash, item and collision outcomes. Each outcome
 * that destroys it goes through Die, which awards score, spawns a coin and removes it from the
 * fireball manager. A static lock time shared by all fireballs limits how often the explosion
 * effect and sound play.
 */
using UnityEngine;

public class Fireball : FieldObject {
    private Xint _monsterScore = (Xint)50;
    private float _startX;
    private float _startDistance;
    public bool isChecked;
    public bool isPressable;
    public bool isAlarmed;
    /// <summary>
    /// Static, so one throttle window covers every fireball; zero lets the first explosion always
    /// play.
    /// </summary>
    private static float popEffectLockTime = 0;
    private float _tmpFloat;

    public void Init(float startX_p, float startDistance_p) {
        this.z = 250;
        this._startX = startX_p;
        this._startDistance = startDistance_p;
        this.isChecked = false;
        this.isAlarmed = false;
        // Own speed toward the player, folded into _startDistance each frame rather than into x
        // directly.
        this.dx = -500;

        SoundManager.GetInstance().fireball.PlaySound();


        // Level 3 shows only the particle systems and hides the sprite object; other levels do the
        // reverse.
        if (Options.staticPerformanceLevel == 3) {
            particle.Play();
            particle2.Play();
            this.ani.gameObject.SetActiveRecursively(false);
        }
        else {
            particle.Stop();
            particle2.Stop();
            this.ani.gameObject.SetActiveRecursively(true);
        }
    }

	public void MoveAndUpdate(float nowDistance_p) {
        // Shrinking _startDistance adds the fireball's own motion. Example: startX 2000, distance
        // 100 to 600 over one second, _startDistance 100 to -400 gives x = 2000 - (600 + 400) =
        // 1000, so 500 from running and 500 from flight.
        this._startDistance += this.dx * Time.deltaTime;
        this.lastX = this.x;
        this.x = this._startX - (nowDistance_p - this._startDistance);

        if (!this.isAlarmed && this.x < 1600) {
            this.isAlarmed = true;
        }

        if (this.x < -300) {
            this.main.fireballFieldManager.RemoveNowSearchingObject();
        }
        else if (!this.isChecked) {
            // While boosting or dashing, a fireball the player has already overtaken is popped
            // with no hit test; the pop effect drifts at the player's speed.
            if ((this.main.itemStatusManager.isStartBooster == true || this.main.player.isDash == true) && this.x < this.main.player.x) {
                this.isChecked = true;
                Effect eff = this.main.CreateFieldEffect("pop", this.x + 20, this.y - 90);
                eff.dx = this.main.player.speed;
                this.Die();
            }
            else {
                // The player's body index is switched to the item type for the checks below and
                // reset to base at the end of this branch.
                if (this.main.player.isBig == true) {
                    this.main.player.SetBodyIndex(Player.BODY_TYPE_ITEM);
                }

                // Skips the overlap test entirely.
                if (this.main.isAllKilling) {
                    this.Die();
                }
                else if (this.main.itemStatusManager.isGhostOn || this.main.player.isLastBoosting) {
                }
                else if (this.body_left < this.main.player.body_right && this.main.player.body_left < this.body_right && this.main.player.body_top > this.body_bottom && this.body_top > this.main.player.body_bottom) {
                    // A player who cannot die still destroys the fireball on contact.
                    if (this.main.player.CanDie()) {
                        if (this.main.player.isDashAttack == true) {
                            this.Die();
                        }
                        else if (this.main.itemStatusManager.isShieldOn == true) {
                            this.main.itemStatusManager.StopShield();
                            this.main.player.Press();
                            this.Die();
                        }
                        else {
                            // Logs the death only once, before the player is marked dead.
                            if (this.main.player.isDied == false) {
                                PlayerInfo.GetInstance().WriteLog("DIE_FIREBALL", (int)GameData.distance);
                            }
                            this.Die();
                            this.main.player.Die();
                        }

                    }
                    else {
                        this.Die();
                    }
                }
                this.main.player.SetBodyIndex(Player.BODY_TYPE_BASE);
            }
        }
	}
    private void Die() {
        this.isChecked = true;
        // Effect and sound run only outside the lock window; score and coin below are granted
        // regardless.
        if (popEffectLockTime < Time.time) {
            this.main.CreateFieldEffect("damage", this.x - 70, this.y + 20);
            SoundManager.GetInstance().explosion.PlaySound(true);

            if (Options.staticPerformanceLevel == 1) {
                popEffectLockTime = Time.time + 0.5f;
            }
        }

        GameData.AddScore((int)this._monsterScore);
        this._tmpFloat = PlayerInfo.GetInstance().GetBonusMonsterScoreScale();
        if (this._tmpFloat > 1) {
            // Extra bonus is the part of the scaled score above the base. Example: scale 1.5 and
            // score 50 give a bonus of (int)(0.5 * 50) = 25.
            GameData.AddBonus((int)((this._tmpFloat - 1) * ((int)this._monsterScore)));
            this.main.CreateFieldLabel("+" + this._monsterScore, this.body_center_x, this.body_center_y, "*" + this._tmpFloat);
        }
        else {
            this.main.CreateFieldLabel("+" + this._monsterScore, this.body_center_x, this.body_center_y, null);
        }

        this.main.CreateFieldWingCoin(this.x, this.y);
        // Moved far off the left edge before it is removed from the manager.
        this.x = -1000;
        this.main.fireballFieldManager.RemoveNowSearchingObject();
    }
}
