/*
 * Shows a friend's face panel that scrolls in from the right with the course and, once the player
 * overtakes it, is knocked upward and spins off screen. Init fills the data and starts the face
 * download, then StartFriendPanel resets the position; Update drives both phases until isStart
 * turns false.
 */
using UnityEngine;

public class FriendPanel : FieldObject {
    public PhotoDownLoader face;
    public SimpleFriendData friendData;
    private float _startX;
    public bool isStart;
    private int _lastUserNum;
    private bool _isFly;
    public int passingIndex;
    private float _startDistance;

    /// <summary>
    /// Activates the object and its children first so the face downloader and Update run, then
    /// restarts the panel.
    /// </summary>
    public void Init(SimpleFriendData friendData_p) {
        this.gameObject.SetActiveRecursively(true);
        this.friendData = friendData_p;
        this.face.init(this.friendData.faceurl);
        this.face.down(this.friendData.faceurl);
        this.StartFriendPanel();
    }

    public void StartFriendPanel() {
        this.isStart = true;
        this._isFly = false;
        this._startDistance = this.friendData.distance;
        this._startX = 1300;
        this.y = 300;
        this.rotation = 0;
        this.RenderRotation();
        this._lastUserNum++;
        if (this._lastUserNum > 6) {
            this._lastUserNum = 0;
        }
    }

    private void Update() {
        if (this.isStart) {
            if (this._isFly == false) {
                float nowDistance = (float) this.main.distance;
                // Moves one unit left per unit of run distance: a start distance of 5000 and a
                // current distance of 5400 give 1300 - 400 = 900.
                this.x = this._startX - (nowDistance - this._startDistance);
                if (this.x < -500) {
                    this.isStart = false;
                }
                if (this.main.player.x > this.x) {
                    // The _isFly switch makes the pop effect, sound and face-url record happen
                    // once per pass.
                    this._isFly = true;
                    this.dy = 1500;
                    this.main.CreateFieldEffect("pop", this.x + 120, this.y + 180);
                    SoundManager.GetInstance().passingFriend.PlaySound();
                    this.main.passingFriendFaceUrls.Add(this.friendData.faceurl);
                }
            }
            else if (this._isFly == true) {
                this.dy -= 100;
                this.x += 900 * Time.deltaTime;
                this.y += this.dy * Time.deltaTime;
                this.rotation += 2400 * Time.deltaTime;
                this.RenderRotation();
                if (this.y < -500) {
                    this.isStart = false;
                }
            }
            this.RenderPosition();
        }
    }
}
