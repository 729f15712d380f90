/*
 * Runs the result screen at the end of a run. Open reads the final distance, points, total score
 * and coins from GameData as targets, resets the displayed counters, binds the buttons and
 * schedules delayed popups. Each frame, Update advances a step counter: it counts distance, then
 * points, then total score, then coins up toward their targets. After that it reveals the
 * passing-friend faces one by one, with Invoke("FaceStep") timing each reveal. The item panel lets
 * the player select one of four slots and buy it through NetworkManager. The return and shop
 * buttons close the screen and pass control back to Main.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupResult : MonoBehaviour
{
	public UILabel lblBestScore;
	public UILabel lblDistance;
	public UILabel lblScore;
	public UILabel lblScoreBonusPercent;
	public UILabel lblTotalScore;
	public UILabel lblGetCoin;
	public UILabel lblGetCoinBonusPercent;
	public UILabel lblBonusCoin;
	public UILabel lblLeftShoes;
	
	public PhotoDownLoader[] faces;
	public GameObject[] faceObjects;
	public ParticleSystem[] faceOpenEffects;
	
	public GameObject popupObject;
	public UIPopupBestScore popupBestScore;
	public UIPopupRankup popupRankup;
	public UIPopupSaleMarket popupSaleMarket;
	public UIPopupAcceptAdrees popupAcceptAdress;
		
	public UILabel lblMyMoney;
	public UILabel lblMyGold;
	public UILabel lblLastSpurtInfo;
	
	public UILabel[] itemNums = new UILabel[4];
	public UICheckbox[] itemSlots = new UICheckbox[4];
	
	public UILabel lblItemName;
	public UILabel lblItemInfo;
	public UILabel lblItemMoney;
	public UIButton returnBtn;
	public UIButton btnReady;
	public UIButton btnBuyItem;
	
	
	public UIButton btnLevelUp;
	
	public GameObject itemInfoPanel;
	
	

	/// <summary>
	/// The displayed values climb from these fields toward the _target fields. _nowDistance is a
	/// float so the distance label can show tenths.
	/// </summary>
	private float _nowDistance = 0;
	private int _nowPoint = 0;
	private int _nowTotalScore = 0;
	private int _nowCoin = 0;
	
	private int _targetDistance = 0;
	private int _targetPoint = 0;
	private int _targetTotalScore = 0;
	private int _targetCoin = 0;
	private int _bonusMoney = 0;
	
	private bool _isOpen = false;
	
	/// <summary>
	/// _step drives Update. Steps 0 to 3 count up, 4 passes straight to 5, 5 loads the faces, 6 and
	/// 8 wait for FaceStep, and 7 reveals the next face. _faceIndex starts at -1, so the first
	/// increment in step 7 reaches index 0.
	/// </summary>
	private int _step = 0;
	private int _faceIndex = 0;
	
	private int _selectedItemSlot = 0;
	
	private bool _isCheckedBest = false;
	public bool isBest = false;
	
	private bool _isRankup = false;
	private bool _isCheckedRankup = false;
	
	private bool _isCheckedAdressAccept = false;
	
	/// <summary>
	/// Filled from RankingManager in Open. Any value above 0 marks a rank-up, and the value is
	/// passed on to popupRankup.
	/// </summary>
	private int _rankUpStep = 0;
	
	private int _rewardNum = 0;
	
	public listGrid friendsList;
	public GameObject friendListFrame;
	public GameObject friendAddressAcceptFrame;
	public UIButton goToInviteFriendBtn;
	
	public bool IsOpen()
	{
		return _isOpen;
	}
	
	public void Open(int rewardNum_p)
	{
		_isOpen = true;
		
		this.gameObject.SetActiveRecursively(true);
		
		UIEventListener.Get(this.btnReady.gameObject).onClick = this.OnClickGoShop;
		UIEventListener.Get(this.btnBuyItem.gameObject).onClick = this.OnClickBuyItem;
		UIEventListener.Get(this.returnBtn.gameObject).onClick = this.OnSelectReturn;
		
		_targetDistance = (int)GameData.distance;
		_targetPoint = GameData.GetScoreExceptedDistance();
		_targetTotalScore = GameData.GetTotalScore();
		_targetCoin = GameData.GetGotMoney();
		// The cap applies only when nowPlayingMaxMoney is positive. For example, with a cap of 500
		// and 800 coins earned, the target becomes 500; a cap of 0 means no limit.
		if(PlayerInfo.GetInstance().nowPlayingMaxMoney > 0 && _targetCoin > PlayerInfo.GetInstance().nowPlayingMaxMoney)
			_targetCoin = PlayerInfo.GetInstance().nowPlayingMaxMoney;
		
		// These counters are reset so that each Open replays the count-up animation from zero.
		_nowCoin = 0;
		_nowDistance = 0;
		_nowPoint = 0;
		_nowTotalScore = 0;
		_step = 0;
		_bonusMoney = 0;
		_rankUpStep = 0;
		
		_isCheckedBest = false;
		_isCheckedRankup = false;
		_isRankup = false;
		_isCheckedAdressAccept = false;
		
		
		_rankUpStep = RankingManager.GetInstance().GerRankUpStep();
		if(_rankUpStep > 0)
			_isRankup = true;
		else
			_isRankup = false;
		
		
		lblBestScore.text = string.Format(TextDatas.RESULT_SCORE, UIManager.GetCommaScore(PlayerInfo.GetInstance().bestScore));
		
		
		// Slot 0 is selected by default. RefreshItemPanel does its work here only because _isOpen
		// was already set to true above.
		itemSlots[0].isChecked = true;
		itemSlots[1].isChecked = false;
		itemSlots[2].isChecked = false;
		itemSlots[3].isChecked = false;
		
		_selectedItemSlot = 0;
		
		this.RefreshItemPanel();
		
		SoundManager.GetInstance().gameover.PlaySound();
		this.gameObject.animation.Play();
		
		lblScoreBonusPercent.text = string.Empty;
		
		lblGetCoinBonusPercent.text = string.Empty;
		if(GameData.isBlueWolfBonus())
			lblGetCoinBonusPercent.text = "x2";
			
		lblBestScore.text = UIManager.GetCommaScore(PlayerInfo.GetInstance().bestScore);
		
		lblBonusCoin.text = "0";
		
		for(int i = 0 ; i < faceObjects.Length ; i++)
		{
			faceObjects[i].SetActiveRecursively(false);
		}
		
		_rewardNum = rewardNum_p;
		// Pending mission rewards are shown one second after the screen opens.
		if(_rewardNum > 0)
			Invoke("OpenReward", 1f);
		
		NetworkManager.GetInstance().CheckEventReview();
		
		if(popupSaleMarket.promotionPopupData != null)
			popupSaleMarket.Invoke("Open", 1f);
			
		popupObject.SetActiveRecursively(false);
		
		if((bool)PlayerInfo.GetInstance().isTry)
		{
			btnReady.gameObject.SetActiveRecursively(false);
			if(UIManager.GetInstance().popupTry.isProductPopup)
			{
				Invoke("PopupTryProductMarket", 1f);
			}
		}
		
		// If the address is accepted, the friend list is shown and filled after 0.5 seconds.
		// Otherwise the accept frame is shown in its place.
		if(PandoraManager.instance.isAcceptedAddress)
		{
			friendListFrame.SetActive(true);
			friendAddressAcceptFrame.SetActive(false);
			
			Invoke("openInviteList", 0.5f);
		}
		else
		{
			friendListFrame.SetActive(false);
			friendAddressAcceptFrame.SetActive(true);
		}
		
		UIEventListener.Get(this.goToInviteFriendBtn.gameObject).onClick = this.OnClickInvite;
	}
	
	void OnClickInvite(GameObject go)
	{
		SceneManager.GetInstance().isReadyInviteFriendsOpen = true;
		SceneManager.GetInstance().GoMenuWithLoading();
	}
	
	#region Invite Friends
	void openInviteList()
	{
		List<lormevex.GameUser> l = LormevexServer.instance.getInviteTargetFriends(5);
		
		// The grid takes a List<object>, so each GameUser is copied into a new list before setData
		// is called.
		List<object> list = new List<object>();
		foreach(lormevex.GameUser user in l)
		{
			list.Add(user);
			
			Debug.Log(user.nickname);
		}
		
		friendsList.setData(list, false, false);//I dont reset
	}
	#endregion
	
	void PopupTryProductMarket()
	{
		// The promotion popup opens only if a special product exists at the moment this delayed
		// call runs.
		if(lormevex.GAME_DATA.specialProduct != null)
		{
			popupObject.SetActive(true);
			popupSaleMarket.promotionPopupData = lormevex.GAME_DATA.specialProduct;
			popupSaleMarket.Open();
		}
	}
	
	public void CheckPopupStart()
	{
		Debug.Log("CHECK Popup  " + isBest + "   " + _isCheckedBest);
		// Each call opens at most one popup, in this order: best score, then rank-up (only when
		// loser ranker data exists). After both, a call only sets the address flag. The _isChecked
		// flags make each popup appear at most once per Open.
		if(!_isCheckedBest && isBest)
		{
			_isCheckedBest = true;
			popupObject.SetActive(true);
			popupBestScore.Open();
		}
		else if(!_isCheckedRankup && _isRankup && RankingManager.GetInstance().GetMyLoserRankerData() != null)
		{
			_isCheckedRankup = true;
			popupObject.SetActive(true);
			popupRankup.Open(_rankUpStep);
		}
		else if(!_isCheckedAdressAccept)
		{
			_isCheckedAdressAccept = true;
		}
	}
	
	void OpenReward()
	{
		SoundManager.GetInstance().missionSuccess.PlaySound();
		// One reward popup is opened for each pending reward, and the sound plays once for the
		// whole batch.
		while(_rewardNum > 0)
		{
			_rewardNum--;
			UISystemPopup.OpenPopupReward("MISSION");
		}
	}
	
	public void Close()
	{
		_isOpen = false;
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void RefreshItemPanel()
	{
		if(_isOpen)
		{
			PlayerInfo playerInfo = PlayerInfo.GetInstance();
			
			lblMyGold.text = UIManager.GetCommaScore((int)playerInfo.gold);
			lblMyMoney.text = UIManager.GetCommaScore((int)playerInfo.money);
			
			for(int i = 0 ; i < this.itemSlots.Length ; i++)
			{
				// Removing the handler before adding it keeps exactly one handler attached,
				// however often this refresh runs.
				UIEventListener.Get(this.itemSlots[i].gameObject).onClick -= new UIEventListener.VoidDelegate(this.OnClickItemSlot);
				UIEventListener.Get(this.itemSlots[i].gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickItemSlot);
				
				
				// A count of zero shows an empty label instead of "0".
				if(playerInfo.boughtItems[i] == 0)
				{
					itemNums[i].text = string.Empty;
				}
				else
				{
					itemNums[i].text = playerInfo.boughtItems[i].ToString();
				}
			}
			
			RefreshSelectedItemInfo();
			this.RefreshShoesNum();
		}
	}
	
	public void RefreshShoesNum()
	{
		lblLeftShoes.text = PlayerInfo.GetInstance().totalShoes.ToString();
	}
	
	public void UpdateLevelUp()
	{
		if(_isOpen)
		{
			UISystemPopup.OpenPopup("", "LEVEL UP!! : "+PlayerInfo.GetInstance().GetLevel(), "ok");
		}
	}
	
	void OnClickItemSlot(GameObject go)
	{
		ShopDatas stb = ShopDatas.GetInstance();
		
		// The slot index is the last character of the object name. For example, "Slot2" gives 2,
		// so slot names must end in a single digit.
		int index = int.Parse(go.name.Substring(go.name.Length-1));
		
		
		_selectedItemSlot = index;
		
		lblItemName.text = stb.shopItems[index].name;
		lblItemInfo.text = stb.shopItems[index].info;
		lblItemMoney.text = UIManager.GetCommaScore(stb.shopItems[index].cost_money);
		
		// The price turns red when the player's money is below the cost, and orange otherwise.
		if(PlayerInfo.GetInstance().money < stb.shopItems[index].cost_money)
			lblItemMoney.color = new Color(1, 0, 0, 1);
		else
			lblItemMoney.color = new Color(1,163/255f,36/255f,1);
	}
	
	void OnClickBuyItem(GameObject go)
	{
		NetworkManager.GetInstance().SendBuyItem(_selectedItemSlot, 1);
	}
	
	void OnClickGoShop(GameObject go)
	{
		Close();
		
		Main.GetInstance().SetEndGame("shop");
	}
	
	
	void Update()
	{
		if(_isOpen)
		{
			switch(_step)
			{
			case 0:
				
				// The remaining distance closes by a quarter per frame, using integer division,
				// then by 1 per frame once it is within 10. Example with a target of 100: 0, 25,
				// 43, 57, 67, 75, 81, 85, 88, 91, then +1 per frame up to 100, after which the
				// step moves on.
				if(_targetDistance > _nowDistance + 10)
				{
					_nowDistance += (_targetDistance-(int)_nowDistance) / 4;
				}
				else if(_targetDistance > _nowDistance)
				{
					_nowDistance ++;
				}
				else
				{
					_nowDistance = _targetDistance;
					_step = 1;
				}
				
				// During step 0 the total score follows the distance alone. Step 1 then adds the
				// points on top.
				_nowTotalScore = (int)_nowDistance;
			
				break;
			case 1:
				if(_targetPoint > _nowPoint + 10)
				{
					_nowPoint += (_targetPoint - _nowPoint) / 4;
				}
				else if(_targetPoint > _nowPoint)
				{
					_nowPoint ++;
				}
				else
				{
					_nowPoint = _targetPoint;
					_step = 2;
				}
				
				_nowTotalScore = (int)_nowDistance + _nowPoint;
				break;
			case 2:
				if(_targetTotalScore > _nowTotalScore + 10)
				{
					_nowTotalScore += (_targetTotalScore - _nowTotalScore) / 4;
				}
				else if(_targetTotalScore > _nowTotalScore)
				{
					_nowTotalScore ++;
				}
				else
				{
					_nowTotalScore = _targetTotalScore;
					_step = 3;
				}
				break;
			case 3:
				// The ++ branch lands exactly on the target, so this step needs no final
				// assignment before it moves on.
				if(_targetCoin > _nowCoin + 10)
				{
					_nowCoin += (_targetCoin - _nowCoin) / 4;
				}
				else if(_targetCoin > _nowCoin)
				{
					_nowCoin ++;
				}
				else
				{
					_step = 4;
				}
				break;
			case 4:
				_step = 5;
				break;
			case 5:
				// The faces array must have at least as many entries as there are URLs.
				List<string> urls = Main.GetInstance().passingFriendFaceUrls;
				
				for(int i = 0 ; i < urls.Count ; i ++)
				{
					faces[i].init(urls[i]);
				}
				Invoke("FaceStep", 0.1f);
				_step = 6;
				_faceIndex = -1;
				break;
			case 6:
				break;
			case 7:
				_faceIndex ++;
				// Once _faceIndex reaches the URL count, no further FaceStep is scheduled. _step
				// then stays at 8 and the reveal sequence ends.
				if(_faceIndex < Main.GetInstance().passingFriendFaceUrls.Count)
				{
					// The label shows only the bonus for the face just revealed; bonuses are not
					// added up.
					_bonusMoney = (int)GameData.friendPassingBonusMoney[_faceIndex];
					
					lblBonusCoin.text = "+" + UIManager.GetCommaScore(_bonusMoney);
					
					faceObjects[_faceIndex].gameObject.SetActiveRecursively(true);
					faceOpenEffects[_faceIndex].Play();
					SoundManager.GetInstance().passingFriend.PlaySound();
					Invoke("FaceStep", 0.1f);
				}
				_step = 8;
				break;
			}
				
			// Distance is stored in tenths. For example, 120 displays as "12.0" and 125 as "12.5".
			if(_nowDistance % 10 == 0)
				lblDistance.text = string.Format(TextDatas.RESULT_DISTANCE, (_nowDistance / 10).ToString() + ".0");
			else
				lblDistance.text = string.Format(TextDatas.RESULT_DISTANCE, (_nowDistance / 10).ToString());
			
			lblScore.text = string.Format(TextDatas.RESULT_SCORE, UIManager.GetCommaScore(_nowPoint));
			
			lblTotalScore.text = UIManager.GetCommaScore(_nowTotalScore);
			
			lblGetCoin.text = "+" + UIManager.GetCommaScore(_nowCoin);
			
			// The last-spurt figure is the final total minus the score recorded before the last
			// spurt. It shows "0" when no such score was recorded.
			if(GameData.display_score_lastspurt_before > 0)
			{
				int score = GameData.GetTotalScore() - (int)GameData.display_score_lastspurt_before;
				lblLastSpurtInfo.text = string.Format(TextDatas.RESULT_LASTSPURT, UIManager.GetCommaScore(score));
			}
			else
			{
				lblLastSpurtInfo.text = string.Format(TextDatas.RESULT_LASTSPURT, "0");
			}		
		}
		
		// Escape is checked even when the screen is not open, but only while Main is in game-over
		// status.
		if(Input.GetKeyDown(KeyCode.Escape) == true && Main.GetInstance().playStatus == Main.STATUS_GAMEOVER)
			OnSelectReturn(null);
	}
	
	/// <summary>
	/// Called through Invoke to resume Update at the reveal step after the delay.
	/// </summary>
	void FaceStep()
	{
		_step = 7;
	}
	
	void RefreshSelectedItemInfo()
	{
		if(_selectedItemSlot >= 0)
		{
			ShopDatas stb = ShopDatas.GetInstance();
			
			lblItemName.text = stb.shopItems[_selectedItemSlot].name;
			lblItemInfo.text = stb.shopItems[_selectedItemSlot].info;
			lblItemMoney.text = UIManager.GetCommaScore(stb.shopItems[_selectedItemSlot].cost_money);
			
			int money = (int)PlayerInfo.GetInstance().money;
			
			if(money < stb.shopItems[_selectedItemSlot].cost_money)
				lblItemMoney.color = new Color(1, 0, 0, 1);
			else
				lblItemMoney.color = new Color(1,163/255f,36/255f,1);
		}
		
	}
	
	void OnSelectReturn(GameObject go)
	{
		Close();
		Main.GetInstance().SetEndGame("ranking");
	}
	
	/// <summary>
	/// The game reloads and the screen closes only when IsEnoughShoesAndPopup returns true.
	/// </summary>
	void OnSelectRestart(GameObject go)
	{
		if(UIManager.GetInstance().IsEnoughShoesAndPopup())
		{			
			SceneManager.GetInstance().GoGameWithLoading();
			Close();
		}
	}
}
