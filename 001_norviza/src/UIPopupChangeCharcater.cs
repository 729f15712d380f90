/*
 * Character-select popup that lists the enabled characters in pages of four slots and lets the
 * player pick a relay character. The first refresh filters SystemData.enableCharList down to
 * CHAR_TYPES and caches the result; _startIndex marks the current page. Each refresh fills the
 * four slot codes and shifts the slots right when the page is not full. Relay mode starts from the
 * relay button, and EndSetRelay stores and saves the chosen code. OnBuyCharacter remembers the
 * bought code, so the next parameterless refresh plays the unlock animation on that slot.
 */
using UnityEngine;

public class UIPopupChangeCharcater : UIPopupBase
{
	public UIMoneyViewer viewerMoney;
	public UIMoneyViewer viewerGold;
	public UISprite pnlSelect;
	public UIButton btnSetRelay;
	public UISprite pnlRelayPointer;
	public UILabel lblMyMoney;
	public UILabel lblMyGold;
	public GameObject[] pnlPrices;
	private string _selectCharType;
	public bool isRelaySetMode;
	public CharacterSlot[] characterSlots;
	public UIButton btnPrev;
	public UIButton btnNext;
	private string[] characterCodes = new string[] {string.Empty, string.Empty, string.Empty, string.Empty};
	private string _selectCharacterType;
	private System.Collections.Generic.List<string> _list;
	/// <summary>
	/// Page size. characterSlots must have exactly four entries: the position capture reads four
	/// slots, and the refresh loop indexes the four-entry characterCodes and orgPosition arrays by
	/// slot.
	/// </summary>
	private int _slotNum = 4;
	private int _startIndex;
	private string[] CHAR_TYPES = new string[]{ "CHAR1", "CHAR2", "CHAR3", "CHAR4", "CHAR5"};
	private Vector3[] orgPosition = new Vector3[4];
	private bool checkPosition = false;
	
	public string unlockingCode;

	void Start()
	{
		UIEventListener.Get(btnSetRelay.gameObject).onClick -= OnStartRelay;
		UIEventListener.Get(btnSetRelay.gameObject).onClick += OnStartRelay;
		
		UIEventListener.Get(btnPrev.gameObject).onClick -= OnBtnPrevPage;
		UIEventListener.Get(btnPrev.gameObject).onClick += OnBtnPrevPage;
		UIEventListener.Get(btnNext.gameObject).onClick -= OnBtnNextPage;
		UIEventListener.Get(btnNext.gameObject).onClick += OnBtnNextPage;
		
		// Original slot positions are recorded only once, in whichever of Start or Open runs
		// first, so later offsets are always measured from them and never add up.
		if( checkPosition == false )
		{
			for(int i = 0; i < 4; ++ i)
			{
				orgPosition[i] = characterSlots[i].transform.localPosition;
			}
			checkPosition = true;
		}
	}
	
	public void Open()
	{
		// Other popups close first, and then the base Open shows the cover.
		UIManager.GetInstance().CloseAllPopups();
		if( checkPosition == false )
		{
			for(int i = 0; i < 4; ++ i)
			{
				orgPosition[i] = characterSlots[i].transform.localPosition;
			}
			
			checkPosition = true;
		}
		
		base.Open();
		
		gameObject.SetActiveRecursively( true );
		lblMyMoney.text = UIManager.GetCommaScore( PlayerInfo.GetInstance().getMyMoney() );
		
		// Clearing the code first means that opening the popup never plays an unlock animation.
		unlockingCode = null;
		RefreshMyCharacters();
		
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		
		// Passing null leaves relay mode without saving anything and redraws the relay markers.
		EndSetRelay( null );
		_selectCharType = playerInfo.type;
		RefreshSelectChar();
	}
	
	/// <summary>
	/// Uses any pending unlock code for one refresh and then clears it.
	/// </summary>
	public void RefreshMyCharacters()
	{
		RefreshMyCharacters( unlockingCode );
		unlockingCode = null;
	}
	
	private bool checkContainArray( string s )
	{
		foreach( string st in CHAR_TYPES)
		{
			if( s == st)
			{
				return true;
			}
		}
		return false;
	}
	
	public void RefreshMyCharacters( string unlockAnimationCode_p )
	{
		// The filtered list is built once per instance, so later changes to enableCharList are not
		// picked up.
		if( _list == null )
		{
			_list = new System.Collections.Generic.List<string>();
			foreach (string chars in lormevex.SystemData.enableCharList)
			{
				if( checkContainArray(chars) )
				{
					_list.Add( chars );	
				}
			}
		}
		
		if( _startIndex == 0 )
		{
			btnPrev.isEnabled = false;
			btnPrev.gameObject.SetActiveRecursively( false );
		}
		else
		{
			btnPrev.isEnabled = true;
			btnPrev.gameObject.SetActiveRecursively( true );
		}
		
		// Next is hidden when this page reaches the end of the list. With 5 characters, start 0
		// gives 4 < 5, so Next is shown; start 4 gives 8 >= 5, so it is hidden.
		if( _startIndex + _slotNum >= _list.Count )
		{
			btnNext.isEnabled = false;
			btnNext.gameObject.SetActiveRecursively( false );
		}
		else
		{
			btnNext.isEnabled = true;
			btnNext.gameObject.SetActiveRecursively( true );
		}
		
		int numberOfSlot = 0;
		// Copies this page's codes into the four slots, leaving empty strings past the end of the
		// list, and counts the real entries.
		for(int i = _startIndex, j = 0; i < _startIndex + _slotNum; ++ i, ++ j )
		{
			if( i >= _list.Count )
			{
				characterCodes[j] = string.Empty;
			}
			else
			{
				characterCodes[j] = _list[i];
				++ numberOfSlot;
			}
		}
		
		// Shifts the slots right by 110 for each empty slot. For example, a last page holding 1
		// character moves the slots (4-1)*110 = 330.
		float fixPosition = (4 - numberOfSlot) * 110;
		for (int i = 0; i < characterSlots.Length; i++)
		{
			// Only the slot whose code matches the unlock code gets the animation flag.
			if(string.IsNullOrEmpty(unlockAnimationCode_p) == false && unlockAnimationCode_p == characterCodes[i])
				characterSlots[i].SetData( characterCodes[i], true );
			else
				characterSlots[i].SetData( characterCodes[i], false );
			
		
			characterSlots[i].transform.localPosition = orgPosition[i] + new Vector3(fixPosition, 0);
			Debug.Log("fixPosition  " + orgPosition[i]);
		}
	}
	
	private void RefreshSelectChar()
	{
		for (int i = 0; i < characterSlots.Length; i++)
		{
			characterSlots[i].RefreshSelect();
		}
	}
	
	public void RefreshRelayChar()
	{
		for (int i = 0; i < characterSlots.Length; i++)
		{
			characterSlots[i].RefreshRelay();
		}
	}
	
	public void RefreshMyMoneyAndGold()
	{
		viewerMoney.RefreshValues();
		viewerGold.RefreshValues();
	}
	
	private void StartSetRelay()
	{
		isRelaySetMode = true;
		btnSetRelay.isEnabled = false;
	}
	
	/// <summary>
	/// A null or empty code ends relay mode without changing or saving the relay character.
	/// </summary>
	public void EndSetRelay( string targetCode_p )
	{
		if(!string.IsNullOrEmpty( targetCode_p ))
		{
			PlayerInfo.GetInstance().SelectRelayChar( targetCode_p );
			PlayerInfo.GetInstance().SaveLocalDatas();
		}
		
		isRelaySetMode = false;
		btnSetRelay.isEnabled = true;
		RefreshRelayChar();
	}
	
	public void AutoSelectRelay()
	{
		// Scans the slots from last to first and takes the first active, unlocked character that
		// is not the current one. It sets relayReadyCharacter directly, without saving.
		for( int i = characterSlots.Length - 1; i >= 0 ; i-- )
		{
			if( characterSlots[i].gameObject.active && PlayerInfo.GetInstance().type != characterSlots[i].code && PlayerInfo.GetInstance().IsUnlockedCharacter( characterSlots[i].code ) )
			{
				PlayerInfo.GetInstance().relayReadyCharacter = characterSlots[i].code;
				RefreshRelayChar();
				break;
			}
		}
	}
	
	
	private void OnBtnBuyMoney(GameObject go)
	{
		UISystemPopup.OpenPopupShopMoney();
 	}
	
	private void OnBtnBuyGold(GameObject go)
	{
		UISystemPopup.OpenPopupShopGold();
	}
	
	
	private void OnStartRelay(GameObject go)
	{
		StartSetRelay();
	}
	
	public void RefreshSelect()
	{
		for (int i = 0; i < characterSlots.Length; i++)
		{
			characterSlots[i].RefreshSelect();
		}
	}
	
	/// <summary>
	/// The unlock animation appears on the next parameterless RefreshMyCharacters after the
	/// purchase request.
	/// </summary>
	public void OnBuyCharacter( string code_p )
	{
		unlockingCode = code_p;
		
		NetworkManager.GetInstance().SendBuyCharacter( code_p );
	}
	
	private void OnBtnPrevPage(GameObject go)
	{
		// Moves back only when the result stays at zero or above. Next has no such check and
		// depends on its button being hidden on the last page.
		if( _startIndex - _slotNum >= 0)
		{
			_startIndex -= _slotNum;
			
			RefreshMyCharacters();
		}
	}
	
	private void OnBtnNextPage(GameObject go)
	{
		_startIndex += _slotNum;
		
		RefreshMyCharacters();
	}
}
