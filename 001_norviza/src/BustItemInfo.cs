using UnityEngine;

public class BustItemInfo {
    public enum ICON{STARTDASH=0, SHILD, LASTDASH, RELAY, SOMMON, PETSLOT};
    public enum TYPE{CHECKBOX =0,BUYBTN};
    public enum COST_TYPE{GOLD=0, RUBY};

    public ICON		iconKind;	    // 아이템 아이콘 모양
	public TYPE		btnType;		// 버튼 타입.
	public string	itemName;		// 아이템 이름.
    public COST_TYPE costType;      // 결재 타입
    public int      cost;           // 가격
	public string	discript;		// 설명
	public int		itemN;			// 보유 개수---> 0일시에는 텍스트 안보임
	public int		index;
	public bool		ischecked;
	public string	itemID;

	public bool		btnEnable = true;

	public BustItemInfo() {}
}
