/*
 * Rank-up popup comparing the player with the ranker just overtaken. Open wires both buttons,
 * plays the "rankup" animation and sound, fills the panels from RankingManager and shows the
 * before-ranks. SwitchRank then shows the after-ranks. OK closes this popup and the result popup.
 * Send-shoes asks for confirmation, and on confirm closes and sends a boast to the target's
 * userId.
 */
using UnityEngine;

public class UIPopupRankup : MonoBehaviour
{
	public RankupPanel targetPanel;
	public RankupPanel myPanel;
	
	public UIButton btnOk;
	public UIButton btnSendShoes;
	
	public UILabel lblInfo;
	
	/// <summary>
	/// Set in Open and read by SwitchRank, so Open must run first.
	/// </summary>
	private int beforeMyRank;
	private int afterMyRank;
	private int beforeTargetRank;
	private int afterTargetRank;
	
	public void Open(int step_p)
	{
		this.gameObject.SetActiveRecursively(true);
		
		UIEventListener.Get(this.btnOk.gameObject).onClick -= new UIEventListener.VoidDelegate(this.OnClickOk);
		UIEventListener.Get(this.btnOk.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickOk);
		
		UIEventListener.Get(this.btnSendShoes.gameObject).onClick -= new UIEventListener.VoidDelegate(this.OnClickSendShoes);
		UIEventListener.Get(this.btnSendShoes.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickSendShoes);
		
		lblInfo.text = string.Format(TextDatas.POPUP_RANKUP, step_p.ToString());
		animation.Play("rankup");
		SoundManager.GetInstance().newRecord.PlaySound();

		RankerData myRank = RankingManager.GetInstance().GetMyRankerData();
		RankerData loserRank = RankingManager.GetInstance().GetMyLoserRankerData();
		
		// With current rank 3 and step 2: target before 3, mine before 5; mine after 3, target
		// after 4.
		beforeTargetRank = myRank.rank;
		beforeMyRank = beforeTargetRank + step_p;
		
		afterMyRank = myRank.rank;
		afterTargetRank = afterMyRank + 1;
		
		myPanel.SetRankerData(myRank);
		targetPanel.SetRankerData(loserRank);
		
		myPanel.lblRank.text = beforeMyRank.ToString();
		targetPanel.lblRank.text = beforeTargetRank.ToString();
		
		// OnClickSendShoes and SendShoes read targetPanel.rankerData, which only this assignment
		// sets.
		myPanel.rankerData = myRank;
		targetPanel.rankerData = loserRank;
	}
	
	public void OnClickOk(GameObject go)
	{
		this.gameObject.SetActiveRecursively(false);
		UIManager.GetInstance().popupResult.popupObject.SetActiveRecursively(false);
	}
	
	void OnClickSendShoes(GameObject go)
	{
		string text = TextDatas.GetInstance().GetTextFromServer("SENDMSGPOPUP_WIN", null, targetPanel.rankerData.name);
		// Fills the {leftfspoint} placeholder with the friend points left for today.
		text = text.Replace("{leftfspoint}", PlayerInfo.GetInstance().friendLeftTodayPoint.ToString());
		UISystemPopup.OpenPopup("", text, "ok_cancel", this.SendShoes);
	}

	void SendShoes()
	{
		// OnClickOk ignores its argument, so passing null is harmless.
		OnClickOk(null);
		NetworkManager.GetInstance().SendRankBoast(targetPanel.rankerData.userId);
	}
	
	public void SwitchRank()
	{
		myPanel.lblRank.text = afterMyRank.ToString();
		targetPanel.lblRank.text = afterTargetRank.ToString();
	}
}
