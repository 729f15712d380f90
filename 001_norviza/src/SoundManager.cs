/*
 * Holds one SoundObject per game sound as inspector fields, reached through the static instance
 * that Awake sets. StopBGM stops whatever SoundObject.lastBGM holds, if anything.
 */
using UnityEngine;

// The game's sounds, one SoundObject each.
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Awake sets this; GetInstance returns null before then, and if several managers exist, the
	/// last to wake wins.
	/// </summary>
	private static SoundManager instance;

	public SoundObject alarm;
	public SoundObject allkill;
	public SoundObject bgm_play;
	public SoundObject bomb;
	public SoundObject booster;
	public SoundObject bridge;
	public SoundObject combine;
	public SoundObject combine_fail;
	public SoundObject combine_success_legend;
	public SoundObject combine_success_rare;
	public SoundObject combine_success_superrare;
	public SoundObject die0;
	public SoundObject die1;
	public SoundObject die2;
	public SoundObject explosion;
	public SoundObject feverStart;
	public SoundObject fireball;
	public SoundObject gameover;
	public SoundObject jump;
	public SoundObject jump2;
	public SoundObject jump2_big;
	public SoundObject jump2_pet;
	public SoundObject jump_big;
	public SoundObject jump_pet;
	public SoundObject landing_big;
	public SoundObject landing_pet;
	public SoundObject landing_small;
	public SoundObject magnet;
	public SoundObject missionSuccess;
	public SoundObject newRecord;
	public SoundObject opening;
	public SoundObject passingFriend;
	public SoundObject press;
	public SoundObject pressBig;
	public SoundObject speedup;
	public SoundObject summon;

	public static SoundManager GetInstance()
	{
		return instance;
	}

	public static void StopBGM()
	{
		// This static method needs no instance; it does nothing if no BGM has been recorded yet.
		if (SoundObject.lastBGM != null)
			SoundObject.lastBGM.Stop();
	}

	void Awake()
	{
		instance = this;
	}
}
