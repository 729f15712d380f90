/*
 * Devil is a field object that, once started, reads the upcoming map hurdle data every frame and
 * briefly shows one of five talk objects when a hurdle entry points at it. Init parks the Devil
 * and all talk objects off screen. StartHovering turns on the per-frame CheckMap call in Update.
 * When CheckMap shows a talk, it raises that talk's pending counter and uses Invoke to schedule
 * the matching RemoveTalkN half a second later. RemoveTalkN lowers the counter, and only hides the
 * talk and sounds the alarm once no show is left pending.
 */
using UnityEngine;

public class Devil : FieldObject
{
    public bool isStart;
    public GameObject train;
    /// <summary>
    /// CheckMap indexes this array with hurdleVal[1], and Init and RemoveTalk0 to RemoveTalk4 index
    /// it 0 to 4, so all five slots must be filled.
    /// </summary>
    public FieldObject[] talks = new FieldObject[5];

    private float _rx;
    private float _ry;
    private float _trx;
    private float _try;
    private string _status;
    /// <summary>
    /// This holds, per talk, how many scheduled removals are still outstanding. A talk that is
    /// shown again before its first removal fires stays visible until the last removal runs.
    /// </summary>
    private int[] _removeStacks;
    private float _distance;
    private float[] hurdleVal;

    //----------------------------------------
    // public
    public void Init()
    {
        isStart = false;

        // Parks the Devil off screen at (-1000, -1000) until something moves it.
        x = -1000;
        y = -1000;
        RenderPosition();

        // Recreated on every Init, which resets all pending counts. The talks stack vertically at
        // y = 70 + i * 120, that is 70, 190, 310, 430 and 550, with x = 13000 off screen.
        _removeStacks = new int[5];
        for (int i = 0; i < 5; i++)
        {
            talks[i].x = 13000;
            talks[i].y = 70 + i * 120;
            talks[i].RenderPosition();
        }

    }

    //----------------------------------------
    private void Update()
    {
        // Map checks are skipped while the game is in play status and time scale is zero.
        if (Time.timeScale == 0.0f && main.playStatus == Main.STATUS_PLAY) return;

        if (isStart && main.player != null)
        {
            CheckMap();
        }
    }

    //----------------------------------------
    private void SetPosition()
    {
        // Bobs around y = 500, offset by MathDatas.Sin of the integer time * 120, scaled by 70.
        y = 500 + MathDatas.Sin((int)(Time.time * 120)) * 70;

        // Past distance 800000, x slides left from 1350. At 900000, _distance = 100000 and x =
        // 1350 - 0.5 * 950 = 875. At 1000000, x = 400.
        _distance = (float)main.distance - 800000;
        if (_distance > 0)
        {
            x = 1350 - _distance / 200000 * 950;
        }
        else
        {
            x = 1350;
        }

        RenderPosition();
    }

    //----------------------------------------

    public void StartHovering()
    {
        isStart = true;
        _status = "hovering";
    }

    public void GrapTrain()
    {
        train.SetActiveRecursively(true);
    }

    private void RemoveTalk0()
    {
        // RemoveTalk0 to RemoveTalk4 differ only in their index. CheckMap invokes them by the
        // built name "RemoveTalk" + index, so these names must not change.
        _removeStacks[0]--;

        if (_removeStacks[0] <= 0)
        {
            // The clamp keeps the counter from going negative when a removal fires after Init has
            // reset the counts.
            _removeStacks[0] = 0;
            talks[0].x = 13000;
            talks[0].RenderPosition();

            SoundManager.GetInstance().alarm.PlaySound(true);
        }
    }
    private void RemoveTalk1()
    {
        _removeStacks[1]--;

        if (_removeStacks[1] <= 0)
        {
            _removeStacks[1] = 0;
            talks[1].x = 13000;
            talks[1].RenderPosition();

            SoundManager.GetInstance().alarm.PlaySound(true);
        }
    }
    private void RemoveTalk2()
    {
        _removeStacks[2]--;

        if (_removeStacks[2] <= 0)
        {
            _removeStacks[2] = 0;
            talks[2].x = 13000;
            talks[2].RenderPosition();

            SoundManager.GetInstance().alarm.PlaySound(true);
        }
    }
    private void RemoveTalk3()
    {
        _removeStacks[3]--;

        if (_removeStacks[3] <= 0)
        {
            _removeStacks[3] = 0;
            talks[3].x = 13000;
            talks[3].RenderPosition();

            SoundManager.GetInstance().alarm.PlaySound(true);
        }
    }
    private void RemoveTalk4()
    {
        _removeStacks[4]--;

        if (_removeStacks[4] <= 0)
        {
            _removeStacks[4] = 0;
            talks[4].x = 13000;
            talks[4].RenderPosition();

            SoundManager.GetInstance().alarm.PlaySound(true);
        }
    }

    public void Ready(string type_p)
    {
        if (_status == "hovering")
        {
            // Only a hovering Devil moves to ready. Any other status is left as it is.
            _status = "ready";
        }
    }

    private void CheckMap()
    {
        // The loop below reads indices mapStartIndex + 25 through mapStartIndex + 34. Requiring
        // Count > mapStartIndex + 35 keeps all of them in range.
        if (main.mapHurdleData == null || main.mapHurdleData.Count < 35 ||
                    main.mapHurdleData.Count <= main.mapStartIndex + 35 || main.mapStartIndex < 0)
        {

            return;
        }

        // No talk is triggered while the player is dashing.
        if (main.player.isDash == false && main.mapHurdleData.Count > 10) {

            for (int i = 0; i < 10; i++)
            {
                // For example, with mapStartIndex 100 the loop looks at entries 125 to 134, a
                // window ahead of the current map position.
                hurdleVal = main.mapHurdleData[(main.mapStartIndex + i) + 25];

                if (hurdleVal != null)
                {
                    if (hurdleVal[0] > 0)
                    {
                        // Only a first value from 400 up to, but not including, 500 acts. Values
                        // under 400 and from 500 up do nothing here.
                        if (hurdleVal[0] < 100)
                        {
                        }
                        else if (hurdleVal[0] < 300)
                        {
                        }
                        else if (hurdleVal[0] < 400)
                        {
                        }
                        else if (hurdleVal[0] < 500)
                        {
                            // hurdleVal[1] picks the talk index, and -1 means none. The x != 1050
                            // test means a talk already on screen is not counted again by the
                            // other entries in the same window.
                            if (hurdleVal[1] > -1 && main.playStatus == Main.STATUS_PLAY && main.itemStatusManager.isHurdleLockOn == false  && talks[(int)hurdleVal[1]].x != 1050)
                            {

                                talks[(int)hurdleVal[1]].x = 1050;
                                talks[(int)hurdleVal[1]].RenderPosition();
                                _removeStacks[(int)hurdleVal[1]]++;
                                // The float index becomes text in the method name, so 2f gives
                                // "RemoveTalk2", which runs after 0.5 seconds.
                                Invoke("RemoveTalk" + hurdleVal[1], 0.5f);
                            }

                        }
                    }
                }
            }
        }
    }
}
