using UnityEngine;

// Shows the player's coins (money) and/or ruby (gold) on its labels; a viewer may have only one of them.
public class UIMoneyViewer : MonoBehaviour
{
	public UILabel lblMoney;
	public UILabel lblGold;

	public void RefreshValues()
	{
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		if (lblMoney != null)
			lblMoney.text = UIManager.GetCommaScore(playerInfo.getMyMoney());
		if (lblGold != null)
			lblGold.text = UIManager.GetCommaScore((int)playerInfo.gold);
	}
}
