/*
 * Stars, wing coins and items on the field move with the run's distance, and a hit by the player
 * or a ready pet collects them. Stars gain score and fever, wing coins gain bonus money, and items
 * start their effect. Stars that share an itemGroup are counted in main.coinGroupGets and
 * main.coinGroupNums, and CheckGroupEnd pays a star-combo bonus once every star in the group is
 * handled and none was missed.
 */
using UnityEngine;

/**
 * 필드의 별(코인) 1~9, 날개코인 10, 아이템 11:자석 12:부스터 13:다리 14:거대화
 */
public class Coin : FieldObject
{
	private const int KIND_WING = 10;
	private const int KIND_MAGNET = 11;
	private const int KIND_BOOSTER = 12;
	private const int KIND_BRIDGE = 13;
	private const int KIND_BIG = 14;

	private Xint _coinScore = (Xint)10;
	private int _kind;
	private float _startX;
	private float _startDistance;
	private bool _isChecked;

	public int itemGroup;

	public void Init(int kind_p, float startX_p, float startY_p, float startDistance_p)
	{
		z = 650;
		_kind = kind_p;
		_startX = startX_p;
		_startDistance = startDistance_p;
		x = startX_p;
		y = startY_p;
		_isChecked = false;
		itemGroup = -1;
		ani.Play("coin" + kind_p);
	}

	public bool IsCoin()
	{
		return _kind < KIND_WING;
	}

	public void MoveAndUpdate(float nowDistance_p)
	{
		x = _startX - (nowDistance_p - _startDistance);
		// A grouped star that leaves unpicked marks its group failed and drops out of the count,
		// so the group can still end, but with no bonus.
		if (x < -200)
		{
			if (!_isChecked && itemGroup > -1)
			{
				main.coinGroupFails[itemGroup] = true;
				main.coinGroupNums[itemGroup]--;
				CheckGroupEnd();
			}
			main.coinFieldManager.RemoveNowSearchingObject();
			return;
		}
		if (_isChecked || main.player.isDied)
		{
			return;
		}

		//자석, 날개코인은 플레이어에게 날아감
		if (_kind <= KIND_WING && x < main.player.x + 500 && (_kind == KIND_WING || main.itemStatusManager.isMagnetOn))
		{
			// The pull shifts _startX so that the distance-based x keeps it. For example, player.x
			// 100 and x 400 lower _startX by 90, so x becomes 310 on this update.
			_startX += (main.player.x - x) * 0.3f;
			y += (main.player.body_center_y - y) * 0.3f;
			x = _startX - (nowDistance_p - _startDistance);
		}

		if (main.player.isBig == true)
		{
			main.player.SetBodyIndex(Player.BODY_TYPE_ITEM);
		}
		if (HitTest(main.player) || (main.petSky.isReady && HitTest(main.petSky)) || (main.petLand.isReady && HitTest(main.petLand)))
		{
			Get();
		}
		main.player.SetBodyIndex(Player.BODY_TYPE_BASE);
	}

	private void Get()
	{
		_isChecked = true;
		if (IsCoin())
		{
			GameData.AddScore((int)_coinScore);
			main.fever += 3;
			UIManager.GetInstance().UpdateFeverGauge();
			if (itemGroup > -1)
			{
				main.coinGroupGets[itemGroup]++;
				CheckGroupEnd();
			}
		}
		else if (_kind == KIND_WING)
		{
			GameData.money_bonus += 1;
			GameData.number_WingStarBonus++;
		}
		else
		{
			switch (_kind)
			{
				case KIND_MAGNET: main.itemStatusManager.StartMagnetItem(PlayerInfo.GetInstance().magnetPercent, true); break;
				case KIND_BOOSTER: main.itemStatusManager.StartBoosterItem(true); break;
				case KIND_BRIDGE: main.itemStatusManager.StartBridgeItem(true); break;
				case KIND_BIG: main.itemStatusManager.StartBombItem(true); break;
			}
			main.effGetItem.x = x;
			main.effGetItem.y = y;
			main.effGetItem.RenderPosition();
			main.effGetItem.particle.Play();
		}
		// The coin is moved off-screen before it is removed from the field manager.
		x = -1000;
		main.coinFieldManager.RemoveNowSearchingObject();
	}

	/**
	 * 같은 묶음의 별을 모두 처리했으면 스타콤보 보너스
	 */
	private void CheckGroupEnd()
	{
		// Missed stars lower the count, so gets equal nums once every star is picked or missed.
		if (main.coinGroupGets[itemGroup] < main.coinGroupNums[itemGroup])
		{
			return;
		}
		if (main.coinGroupNums[itemGroup] > 0 && !main.coinGroupFails[itemGroup])
		{
			// With 5 stars, bonusFever = 5 × 3 × 0.2 = 3, and the score added is 3 × the combo
			// scale, truncated.
			float bonusFever = main.coinGroupNums[itemGroup] * 3 * 0.2f;
			main.fever += bonusFever;
			GameData.AddScore((int)(bonusFever * PlayerInfo.GetInstance().GetBonusStarComboScale()));
			GameData.number_StarComboBonus++;
		}
		main.coinGroupGets[itemGroup] = 0;
		main.coinGroupNums[itemGroup] = 0;
	}
}
