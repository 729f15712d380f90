/*
 * Runs the vehicle evolution popup. Open shows the current vehicle next to its evolved preview and
 * shows the price, using a two-line layout when a second price is non-zero. Confirming passes
 * NetworkManager.SendEvolution to a confirmation dialog. OpenPopupEvolution then plays a timed
 * sequence: after one second EvolutionComplete reloads the vehicle and swaps the previews, and
 * after two seconds the close button appears. Closing refreshes all UI information.
 */
using UnityEngine;

public class UIPopupEvolution : UIPopupBase
{
	public CharacterPerview charPreviewNow;
	public CharacterPerview charPreviewNext;
	
	public UILabel lblInfo;

	public UILabel lblCost;
	public UILabel lblCost2;
	public GameObject pnlOPLine;
	
	public GameObject popupEvolution;
	
	public UIButton btnCloseEvolutionPopup;
	public UILabel lblTitle;
	
	
	public UIButton btnEvolution;
	/// <summary>
	/// Gold price of the first evolution, stored in Open and reused in the confirmation text.
	/// </summary>
	private int needGold;


	public ParticleSystem particleEvolution;
	
	public void Open(string runnerType_p)
	{
		base.Open();
		
		base.gameObject.SetActiveRecursively(true);
		
		popupEvolution.gameObject.SetActiveRecursively(false);
		
		UIEventListener.Get(btnEvolution.gameObject).onClick 		-= OnClickEvolution;
		UIEventListener.Get(btnEvolution.gameObject).onClick 		+= OnClickEvolution;
		UIEventListener.Get(btnCloseEvolutionPopup.gameObject).onClick	-= OnClickCloseEvolutionPopup;
		UIEventListener.Get(btnCloseEvolutionPopup.gameObject).onClick  += OnClickCloseEvolutionPopup;
		

		PlayerInfo playerInfo = PlayerInfo.GetInstance();

		charPreviewNow.Init(playerInfo.type,  playerInfo.GetDecoCharacterLevel(), playerInfo.vehicle, playerInfo.GetDecoVehicleLevel(), playerInfo.GetEvolutionVehicleLevel(), null, null);
		charPreviewNow.RefreshDisplay();
		charPreviewNow.transform.localPosition = new Vector3(-152.0f,14.0f,0);
		charPreviewNow.transform.localScale = new Vector3(0.58f,0.58f,1.0f);
		
		// The next-stage preview uses fixed level arguments 3 and 1 instead of the player's
		// current levels.
		charPreviewNext.Init(playerInfo.type, playerInfo.GetDecoCharacterLevel(), playerInfo.vehicle, 3, 1, null, null);
		charPreviewNext.RefreshDisplay();
		charPreviewNext.transform.localPosition = new Vector3(33.0f,14.0f,1.0f);

		lblInfo.text = TextDatas.POPUP_EVOLUTION_INFO;

		needGold = ShopDatas.GetInstance().GetVehicleEv1Price(playerInfo.vehicle);
		// When the second price is positive, both prices go into lblCost2 on two lines with the
		// divider shown, and lblCost is blanked; otherwise only lblCost shows the gold.
		if (ShopDatas.GetInstance().GetVehicleEv1PriceOP(playerInfo.vehicle) > 0)
		{
			pnlOPLine.gameObject.SetActiveRecursively(true);
			lblCost.text = string.Empty;
			lblCost2.text = ShopDatas.GetInstance().GetVehicleEv1PriceOP(playerInfo.vehicle).ToString() + "\n" + needGold.ToString();
		}
		else
		{
			pnlOPLine.gameObject.SetActiveRecursively(false);
			lblCost.text = needGold.ToString();
			lblCost2.text = string.Empty;
		}
	}
	
	private void OnClickEvolution(GameObject go)
	{
		UISystemPopup.OpenPopup(string.Empty, string.Format(TextDatas.POPUP_EVOLUTION_CONFORM, needGold.ToString()), "ok_cancel", NetworkManager.GetInstance().SendEvolution);
	}

	private void OnClickCloseEvolutionPopup(GameObject go)
	{
		Close();
		
		UIManager.GetInstance().RefreshAllInformations();
	}
	
	public void OpenPopupEvolution()
	{
		popupEvolution.gameObject.SetActiveRecursively(true);

		// The close button stays hidden and disabled until ShowPopupCloseBtn runs, so the popup
		// cannot be closed mid-animation.
		btnCloseEvolutionPopup.isEnabled = false;
		btnCloseEvolutionPopup.gameObject.SetActiveRecursively(false);


		particleEvolution.Play();

		charPreviewNow.transform.localPosition = new Vector3(-59.0f,-29.0f,-187);
		charPreviewNow.transform.localScale = new Vector3(0.75f,0.75f,1.0f);
		
		// Invoke looks these methods up by name, so renaming them silently stops the sequence.
		Invoke("EvolutionComplete", 1.0f);
		Invoke("ShowPopupCloseBtn", 2.0f);

		
		lblTitle.text = TextDatas.EVOLUTION_ING;
		SoundManager.GetInstance().summon.PlaySound();
	}
	
	private void EvolutionComplete() {
		charPreviewNow.transform.localPosition = new Vector3(-152.0f,14.0f,0);
		charPreviewNext.transform.localPosition = new Vector3(-59.0f,-29.0f,-187);
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		
		// Reselecting the current vehicle reloads its player data before the preview is rebuilt
		// with levels 0 and 1.
		playerInfo.SelectVehicle(playerInfo.vehicle);
		
		charPreviewNext.Init(playerInfo.type, playerInfo.GetDecoCharacterLevel(), playerInfo.vehicle, 0, 1, null, null);
		charPreviewNext.RefreshDisplay();
	}
	
	private void ShowPopupCloseBtn() {

		lblTitle.text = TextDatas.EVOLUTION_COMPLETE;
		
		btnCloseEvolutionPopup.gameObject.SetActiveRecursively(true);
		btnCloseEvolutionPopup.isEnabled = true;
	}
}
