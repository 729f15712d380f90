/*
 * A cloud obstacle that keeps its place on the field by distance and is checked against the player
 * on each update. It is removed past x -300. If all-kill is on, or the player cannot die, or a
 * shield is used up, it pops. Ghost or last boost lets it pass. Otherwise it kills the player
 * once.
 */
using UnityEngine;

/**
 * 먹구름(독구름) : 밟을 수 없는 장애물
 */
public class Cloud : FieldObject
{
	private float _startX;
	private float _startDistance;
	public bool isChecked;

	public void Init(float startX_p, float startDistance_p)
	{
		z = 250;
		_startX = startX_p;
		_startDistance = startDistance_p;
		isChecked = false;
	}

	public void MoveAndUpdate(float nowDistance_p)
	{
		x = _startX - (nowDistance_p - _startDistance);
		if (x < -300)
		{
			main.cloudFieldManager.RemoveNowSearchingObject();
		}
		else if (!isChecked && main.player.isDied == false)
		{
			if (main.player.isBig == true)
			{
				main.player.SetBodyIndex(Player.BODY_TYPE_ITEM);
			}
			if (main.isAllKilling)
			{
				Die();
			}
			else if (main.itemStatusManager.isGhostOn || main.player.isLastBoosting)
			{
			}
			else if (HitTest(main.player))
			{
				if (!main.player.CanDie())
				{
					Die();
				}
				else if (main.itemStatusManager.isShieldOn == true)
				{
					main.itemStatusManager.StopShield();
					Die();
				}
				else
				{
					isChecked = true;
					PlayerInfo.GetInstance().WriteLog(PlayerInfo.LOG_DIE_CLOUD, (int)GameData.distance);
					main.player.Die();
				}
			}
			main.player.SetBodyIndex(Player.BODY_TYPE_BASE);
		}
	}

	private void Die()
	{
		isChecked = true;
		main.CreateFieldEffect("pop", x + 20, y - 90);
		x = -1000;
		main.cloudFieldManager.RemoveNowSearchingObject();
	}
}
