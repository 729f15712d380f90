using UnityEngine;
using lormevex;

// A row of the lists of friends (GameUser) that listGrid fills: the lobby's weekly ranking, last week's ranking (isLastWeek)
// and the ruby gift list (isGift); the scene tells them apart.
public class RankingPanel : MonoBehaviour
{
	public PhotoDownLoader face;
	public UILabel lblRank;
	public UILabel lblName;
	public UILabel lblScore;
	public UIButton btnSend;	// a life to a friend (weekly ranking), ruby (gift list)
	public bool isLastWeek;
	public bool isGift;

	int _idx;
	public string uid;

	GameUser _keepedData;

	public void setIndex(int idx)
	{
		_idx = idx;
	}

	public void setData(object Obj)
	{
		_keepedData = (GameUser)Obj;
		uid = _keepedData.userID;

		UIEventListener.Get(btnSend.gameObject).onClick -= OnClickSend;
		UIEventListener.Get(btnSend.gameObject).onClick += OnClickSend;
		UIEventListener.Get(gameObject).onClick -= OnClickPreview;

		face.init(_keepedData.image_url);
		lblName.text = UIManager.GetShortID(_keepedData.nickname);
		if (isGift)
			return;

		UIEventListener.Get(gameObject).onClick += OnClickPreview;
		lblRank.text = (_idx + 1).ToString();
		lblScore.text = UIManager.GetCommaScore(isLastWeek ? _keepedData.myLastWeekScore : _keepedData.weekScore);
		btnSend.gameObject.SetActiveRecursively(!isLastWeek && uid != GAME_DATA.localUser.userID);
	}

	public void setLoad()
	{
		face.down(_keepedData.image_url);
	}

	void OnClickSend(GameObject go)
	{
		if (isGift)
			UISystemPopup.OpenPopupShopGiftGold(uid, _keepedData.nickname);
		else
			NetworkManager.GetInstance().SendShoes(uid);
	}

	// the friend's character, ride and pet of that week
	void OnClickPreview(GameObject go)
	{
		UIManager.GetInstance().previewPanel.Open(_keepedData.nickname, isLastWeek ? _keepedData.myLastWeekOptsList : _keepedData.weekOptionsList);
	}

	// a life can be sent again once the friend's timer has run out
	void Update()
	{
		if (_keepedData != null && !isGift && btnSend.gameObject.activeSelf)
			btnSend.isEnabled = NetworkManager.GetInstance().GetLeftTick(uid) <= 0;
	}
}
