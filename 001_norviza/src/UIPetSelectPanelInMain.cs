/*
 * Shows the player's pets on the main screen, in one main slot or two sub slots depending on the
 * player's pet slot count. All three buttons open the same change-pet popup. RefreshPetButtons
 * first hides every button, then picks a layout from PlayerInfo.totalPetSlot and fills each
 * visible slot's sprite, and in the one-slot layout its name label, from the player's pet data.
 * Sprites get the "run" clip through a play-then-stop pair, and the two-slot layout repeats that
 * pair a moment later through ResetPetAnimation.
 */
using UnityEngine;

public class UIPetSelectPanelInMain : MonoBehaviour
{
	public UIButton btnMain;
	public UIButton btnSub1;
	public UIButton btnSub2;
	
	public tk2dAnimatedSprite spritePetMain;
	public tk2dAnimatedSprite spritePetSub1;
	public tk2dAnimatedSprite spritePetSub2;
	public UISprite pnlUnselectedMain;
	public UISprite pnlUnselectedSub1;
	public UISprite pnlUnselectedSub2;
	public UISprite pnlChangePet;
	public UILabel lblPetNameMain;
	public UILabel lblPetNameSub1;
	public UILabel lblPetNameSub2;

	// Use this for initialization
	void Start ()
	{
		// All three buttons share one handler, so which slot was clicked makes no difference.
		UIEventListener.Get(btnMain.gameObject).onClick += OnChangePet;
		UIEventListener.Get(btnSub1.gameObject).onClick += OnChangePet;
		UIEventListener.Get(btnSub2.gameObject).onClick += OnChangePet;
	}
	
	private void OnChangePet(GameObject go)
	{
		UIManager.GetInstance().popupChangePet.Open();
	}

	/// <summary>
	/// Hides and disables every button so that each refresh starts from nothing shown and only the
	/// chosen layout's buttons come back.
	/// </summary>
	private void InitButtons()
	{
		btnMain.enabled = false;
		btnMain.gameObject.SetActiveRecursively( false );
		btnSub1.enabled = false;
		btnSub1.gameObject.SetActiveRecursively( false );
		btnSub2.enabled = false;
		btnSub2.gameObject.SetActiveRecursively( false );
	}

	public void RefreshPetButtons()
	{
		InitButtons();
		PlayerInfo playerInfo = PlayerInfo.GetInstance();

		// Only a count of exactly one gives the single main slot; any other count, including zero,
		// takes the two-sub-slot layout.
		if( (int)playerInfo.totalPetSlot == 1)
		{
			btnMain.enabled = true;
			btnMain.gameObject.SetActiveRecursively( true );
			pnlChangePet.gameObject.SetActiveRecursively( false );
			lblPetNameMain.gameObject.SetActiveRecursively( true );
			// An empty pet string means no pet is chosen for this slot.
			if (playerInfo.pet != string.Empty)
			{
				pnlUnselectedMain.gameObject.SetActiveRecursively( false );
				// The type letter only chooses which name table petData.index reads from, so the
				// index must lie within that table; any letter other than L, S or R uses the
				// normal table.
				switch( playerInfo.petData.type )
				{
				case "L":
					spritePetMain.gameObject.SetActiveRecursively( true );
					spritePetMain.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
					lblPetNameMain.text = TextDatas.GetInstance().PET_NAMES_LEGEND[playerInfo.petData.index];
					break;
				case "S":
					spritePetMain.gameObject.SetActiveRecursively( true );
					spritePetMain.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
					lblPetNameMain.text = TextDatas.GetInstance().PET_NAMES_SUPERRARE[playerInfo.petData.index];
					break;
				case "R":
					spritePetMain.gameObject.SetActiveRecursively( true );
					spritePetMain.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
					lblPetNameMain.text = TextDatas.GetInstance().PET_NAMES_RARE[playerInfo.petData.index];
					break;
				default:
					spritePetMain.gameObject.SetActiveRecursively( true );
					spritePetMain.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
					lblPetNameMain.text = TextDatas.GetInstance().PET_NAMES_NORMAL[playerInfo.petData.index];
					break;
				}
				// Playing "run" and stopping at once sets the clip on the sprite without leaving
				// it animating.
				spritePetMain.Play("run", 0.1f);
				spritePetMain.Stop();
			}
			else
			{
				// With no pet, the sprite and name label are hidden and the unselected and
				// change-pet panels are shown.
				spritePetMain.gameObject.SetActiveRecursively( false );
				pnlUnselectedMain.gameObject.SetActiveRecursively( true );
				pnlChangePet.gameObject.SetActiveRecursively( true );
				lblPetNameMain.gameObject.SetActiveRecursively( false );
				spritePetMain.gameObject.SetActiveRecursively( false );
				pnlUnselectedMain.gameObject.SetActiveRecursively( true );
				pnlChangePet.gameObject.SetActiveRecursively( true );
				lblPetNameMain.gameObject.SetActiveRecursively( false );
			}
				
		}
		else
		{
			// Two-slot layout: both sub buttons come back, while the main button stays hidden from
			// InitButtons.
			btnSub1.enabled = true;
			btnSub1.gameObject.SetActiveRecursively( true );
			btnSub2.enabled = true;
			btnSub2.gameObject.SetActiveRecursively( true );

			// Everything in sub slot 1 is hidden first, so only the branch below decides what
			// appears.
			spritePetSub1.gameObject.SetActiveRecursively( false );
			pnlUnselectedSub1.gameObject.SetActiveRecursively( false );
			lblPetNameSub1.gameObject.SetActiveRecursively( false );
			
			// Sub slot 1 follows pet and petData; with no pet it shows the unselected panel and
			// the label instead of a sprite.
			if(playerInfo.pet == string.Empty)
			{
				pnlUnselectedSub1.gameObject.SetActiveRecursively( true );
				lblPetNameSub1.gameObject.SetActiveRecursively( true );
			}
			else
			{
				spritePetSub1.gameObject.SetActiveRecursively( true );
				if (playerInfo.pet != string.Empty)
				{
					switch( playerInfo.petData.type )
					{
					case "L":
						spritePetSub1.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
						break;
					case "S":
						spritePetSub1.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
						break;
					case "R":
						spritePetSub1.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
						break;
					default:
						spritePetSub1.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData);
						break;
					}
					spritePetSub1.Play("run", 0.1f);
					spritePetSub1.Stop();
				}
			}
			
			// Sub slot 2 works the same way, but from pet2 and petData2.
			spritePetSub2.gameObject.SetActiveRecursively( false );
			pnlUnselectedSub2.gameObject.SetActiveRecursively( false );	
			lblPetNameSub2.gameObject.SetActiveRecursively( false );
			
			if(playerInfo.pet2 == string.Empty)
			{
				pnlUnselectedSub2.gameObject.SetActiveRecursively( true );
				lblPetNameSub2.gameObject.SetActiveRecursively( true );
			}
			else
			{
				spritePetSub2.gameObject.SetActiveRecursively( true );
				switch( playerInfo.petData2.type )
				{
				case "L":
					spritePetSub2.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData2);
					break;
				case "S":
					spritePetSub2.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData2);
					break;
				case "R":
					spritePetSub2.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData2);
					break;
				default:
					spritePetSub2.anim = ResourceManager.GetInstance().GetPetSprite(playerInfo.petData2);
					break;
				}
				spritePetSub2.Play("run", 0.1f);
				spritePetSub2.Stop();
			}
			
			// Only the two-slot layout schedules this replay of play-then-stop, 0.01 seconds
			// later.
			Invoke("ResetPetAnimation", 0.01f);
		}		
	}
	/// <summary>
	/// Only sprites whose GameObject is active at that moment are touched, so hidden slots are left
	/// alone.
	/// </summary>
	private void ResetPetAnimation()
	{
		if( spritePetMain.gameObject.active )
		{
			spritePetMain.Play("run", 0.1f);
			spritePetMain.Stop();
		}
		if( spritePetSub1.gameObject.active )
		{
			spritePetSub1.Play("run", 0.1f);
			spritePetSub1.Stop();
		}
		if( spritePetSub2.gameObject.active )
		{
			spritePetSub2.Play("run", 0.1f);
			spritePetSub2.Stop();
		}
	}
}
