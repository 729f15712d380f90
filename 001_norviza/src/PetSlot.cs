/*
 * Draws one pet in a slot of the pet-change popup: frame sprite, colored name, owned count,
 * animated body, and selection and issue markers. `SetSlotData` looks the pet up by code and falls
 * back to `SetEmpty(null)` when no data is found. `SetEmpty` shows a frame and name with no body.
 * The letter in `PetData.type` picks the frame sprite, the name color and the name table.
 * `OnClickSelect` reads and sets the popup's `mode` and its combine target and material codes.
 */
using UnityEngine;

public class PetSlot : MonoBehaviour 
{
    /// <summary>
    /// Values for `buttonType`, compared in `OnClickSelect` while the popup is in `MODE_COMBINE`.
    /// </summary>
    public const string BUTTON_TYPE_COMBINE_TARGET      = "BUTTON_TYPE_COMBINE_TARGET";
    public const string BUTTON_TYPE_COMBINE_MATERIAL    = "BUTTON_TYPE_COMBINE_MATERIAL";
    
    public UISprite             pnlStage;
	public tk2dAnimatedSprite   pnlBody;
    public UILabel              lblName;
    public UIButton             btnSelectPet;
    public UISprite             pnlSelect;
    public UILabel              lblPetNum;
    public UISprite             pnlIssue;

	public string				buttonType;
		
    /// <summary>
    /// Pet shown in this slot; null means the slot holds no pet, and every method checks for it.
    /// </summary>
    private PetData		_nowPetData;
	
	public void RefreshIssue()
	{
		if( _nowPetData != null )
		{
			if( _nowPetData.serverPetData != null )
			{
				// The issue marker shows only when server data exists and `leftProductSec` is
				// exactly 0; every other case hides it.
				if( _nowPetData.serverPetData.leftProductSec == 0  )
				{
					pnlIssue.gameObject.SetActiveRecursively(true);
				}
				else
				{
					pnlIssue.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
			    pnlIssue.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			pnlIssue.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Sets up a slot with no animated body, using the "01" frame variants; a null argument shows
	/// the grey placeholder name and frame.
	/// </summary>
	public void SetEmpty(PetData petData_p)
	{
		_nowPetData = petData_p;
		pnlBody.gameObject.SetActiveRecursively(false);
		pnlSelect.gameObject.SetActiveRecursively(false);
		pnlStage.spriteName = "bg_babypet_Slot";
		// This 110 x 111 scale is kept only for null data; for a pet, `MakePixelPerfect` below
		// resets the size from the sprite.
		pnlStage.transform.localScale = new Vector3(110, 111, 1);

		// Removing the handler before adding it keeps repeated setup calls from firing
		// `OnClickSelect` more than once per click, since removing an absent handler does nothing.
		UIEventListener.Get(btnSelectPet.gameObject).onClick -= OnClickSelect;
		UIEventListener.Get(btnSelectPet.gameObject).onClick += OnClickSelect;
		btnSelectPet.isEnabled = true;
		
		lblPetNum.text = string.Empty;
		lblName.gameObject.SetActiveRecursively(true);
		
		if(_nowPetData == null)
		{
			pnlStage.spriteName = "bg_babypet_nSlot01";
			lblName.text = "[cccccc]UNKOWN[-]";
			
			pnlIssue.gameObject.SetActiveRecursively(false);
		}
        else
		{
		    // "L", "S" and "R" choose their own frame, color and name table; any other type falls
		    // to the normal case, and `index` must be valid for the chosen array.
		    switch(_nowPetData.type)
			{
			    // 레전드.
			    case "L":
				{
			        pnlStage.spriteName = "bg_babypet_lgSlot01";
				    lblName.text = "[9A0101]" + TextDatas.GetInstance().PET_NAMES_LEGEND [_nowPetData.index] + "[-]";
					break;
				}
				
				// 슈퍼 레어.
				case "S":
				{
					pnlStage.spriteName = "bg_babypet_srSlot01";
				    lblName.text = "[042D6D]" + TextDatas.GetInstance().PET_NAMES_SUPERRARE [_nowPetData.index] + "[-]";
					break;
				}
				
				// 레어.
				case "R":
				{
					pnlStage.spriteName = "bg_babypet_rSlot01";
				    lblName.text = "[FE3A3B]" + TextDatas.GetInstance().PET_NAMES_RARE [_nowPetData.index] + "[-]";
					break;
				}
				
				// 노멀.
				default:
				{
				    pnlStage.spriteName = "bg_babypet_nSlot01";
				    lblName.text = "[E0A571]" + TextDatas.GetInstance().PET_NAMES_NORMAL [_nowPetData.index] + "[-]";
					break;
				}
			}
			
		    pnlStage.MakePixelPerfect();
		    
		    pnlIssue.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Fills the slot from the player's pet stored under `petCode_p`, using the "02" frame variants
	/// and the running body animation.
	/// </summary>
	public void SetSlotData(string petCode_p)
	{
		pnlBody.gameObject.SetActiveRecursively(true);
		lblName.gameObject.SetActiveRecursively(true);

		UIEventListener.Get(btnSelectPet.gameObject).onClick -= OnClickSelect;
		UIEventListener.Get(btnSelectPet.gameObject).onClick += OnClickSelect;
		btnSelectPet.isEnabled = true;
		
		_nowPetData          = PlayerInfo.GetInstance().GetPetData (petCode_p);
		
		// A count shows only above 1: a count of 3 shows "3", while 1 or missing server data shows
		// nothing.
		if( _nowPetData == null || _nowPetData.serverPetData == null || _nowPetData.serverPetData.count <= 1 )
		{
			lblPetNum.text = string.Empty;
		}
		else
		{
			lblPetNum.text = _nowPetData.serverPetData.count.ToString();
		}
		
		// An unknown code gives null, and `SetEmpty(null)` then hides the body that was just
		// turned on.
		if( _nowPetData == null )
		{
			SetEmpty(null);
			return;
		}
		
		switch(_nowPetData.type)
		{
		    // 레전드.
		    case "L":
			{
		        pnlStage.spriteName = "bg_babypet_lgSlot02";
			    pnlBody.anim = ResourceManager.GetInstance().GetPetSprite(_nowPetData);
			    lblName.text = "[9A0101]" + TextDatas.GetInstance().PET_NAMES_LEGEND [_nowPetData.index] + "[-]";
				break;
			}
			
			// 슈퍼 레어.
			case "S":
			{
				pnlStage.spriteName = "bg_babypet_srSlot02";
			    pnlBody.anim = ResourceManager.GetInstance().GetPetSprite(_nowPetData);
			    lblName.text = "[042D6D]" + TextDatas.GetInstance().PET_NAMES_SUPERRARE [_nowPetData.index] + "[-]";
				break;
			}
			
			// 레어.
			case "R":
			{
				pnlStage.spriteName = "bg_babypet_rSlot02";
			    pnlBody.anim = ResourceManager.GetInstance().GetPetSprite(_nowPetData);
			    lblName.text = "[FE3A3B]" + TextDatas.GetInstance().PET_NAMES_RARE [_nowPetData.index] + "[-]";
				break;
			}
			
			// 노멀.
			default:
			{
			    pnlStage.spriteName = "bg_babypet_nSlot02";
			    pnlBody.anim = ResourceManager.GetInstance().GetPetSprite(_nowPetData);
			    lblName.text = "[E0A571]" + TextDatas.GetInstance().PET_NAMES_NORMAL [_nowPetData.index] + "[-]";
				break;
			}
		}
		
		pnlStage.MakePixelPerfect();
		
		// The frame rate is set on the clip after `Play`, so the "run" animation plays at 15 fps.
		pnlBody.Play("run", 0);
	    pnlBody.CurrentClip.fps = 15f;
		
		pnlIssue.gameObject.SetActiveRecursively(false);
		
		RefreshSelect();
	}
	
	public void ModifyPetCount()
	{
		// In `MODE_COMBINE_LIST2`, the slot of the pet picked as combine target shows one less
		// than its count: 3 shows "2", and 2 or less shows nothing.
		if( UIManager.GetInstance().popupChangePet.mode == "MODE_COMBINE_LIST2" )
		{
			if( _nowPetData.code == UIManager.GetInstance().popupChangePet.combinePetCodeTarget )
			{
				if( _nowPetData.serverPetData.count > 2 )
				{   
			        lblPetNum.text = (_nowPetData.serverPetData.count - 1 ).ToString();
				}
				else
				{
					lblPetNum.text = string.Empty;
				}
			}
		}
	}
	
	public void RefreshSelect()
	{
		if( _nowPetData != null )
		{
			// The select marker is shown when this pet's code matches either of the player's `pet`
			// or `pet2`.
			if( _nowPetData.code == PlayerInfo.GetInstance().pet || _nowPetData.code == PlayerInfo.GetInstance().pet2 )
			{   
		        pnlSelect.gameObject.SetActiveRecursively(true);
			}
			else
			{
				pnlSelect.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			pnlSelect.gameObject.SetActiveRecursively(false);
		}
	}
	
	void OnClickSelect(GameObject go)
	{
		if( _nowPetData != null )
		{
			// In list 1 a click sets the combine target and clears the material, and in list 2 it
			// sets the material; both return to `MODE_COMBINE`. In `MODE_COMBINE`, `buttonType`
			// picks which list opens. Any other mode opens the pet's detail view, and an empty
			// slot ignores the click.
			switch(UIManager.GetInstance().popupChangePet.mode )
			{
			    case "MODE_COMBINE_LIST1":
				{
					UIManager.GetInstance().popupChangePet.combinePetCodeTarget = _nowPetData.code;
				    UIManager.GetInstance().popupChangePet.combinePetCodeMaterial = null;
					UIManager.GetInstance().popupChangePet.ChangeMode("MODE_COMBINE");
				    break;
				}
				
				case "MODE_COMBINE_LIST2":
				{
					UIManager.GetInstance().popupChangePet.combinePetCodeMaterial = _nowPetData.code;
				    UIManager.GetInstance().popupChangePet.ChangeMode("MODE_COMBINE");
				    break;
				}
				
				case "MODE_COMBINE":
				{
				    if( buttonType == BUTTON_TYPE_COMBINE_TARGET )
					{
					    UIManager.GetInstance().popupChangePet.ChangeMode("MODE_COMBINE_LIST1");
					}
					else if( buttonType == BUTTON_TYPE_COMBINE_MATERIAL )
					{
						UIManager.GetInstance().popupChangePet.ChangeMode("MODE_COMBINE_LIST2");
					}
					
				    break;
				}
		        
				default:
				{
			        UIManager.GetInstance().popupChangePet.OpenDetail(_nowPetData.code, false);
				    break;
				}
			}
		}
	}
}
