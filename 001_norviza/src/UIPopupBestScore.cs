/*
 * Shows the new-best-score popup with distance, score and total score from GameData, and plays the
 * new-record sound. Closing hides the result popup's object and calls its CheckPopupStart.
 */
using UnityEngine;

public class UIPopupBestScore : MonoBehaviour
{
	public UILabel lblDistance;
	public UILabel lblScore;
	public UILabel lblTotalScore;
	public UIButton btnOk;
	public UIButton postWeibo;
	
	public void Open()
	{
		Debug.Log("bestScore");
		gameObject.SetActiveRecursively( true );
		
		UIEventListener.Get(btnOk.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(btnOk.gameObject).onClick += OnClickOk;
		UIEventListener.Get(postWeibo.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(postWeibo.gameObject).onClick += OnClickOk;
		
		// The distance is cut to whole units and shown divided by ten. For example, 1230 gives
		// "123" with ".0" added, so it reads 123.0, and 1234 gives 123.4.
		float tempDistance = (int)GameData.distance;
		int score = GameData.GetScoreExceptedDistance ();
		int totalScore = GameData.GetTotalScore();
		
		if( tempDistance % 10 == 0 )
			lblDistance.text = string.Format(TextDatas.RESULT_DISTANCE, (tempDistance / 10).ToString() + ".0" );
		else
			lblDistance.text = string.Format(TextDatas.RESULT_DISTANCE, (tempDistance / 10).ToString() );
		
		lblScore.text = string.Format(TextDatas.RESULT_SCORE, UIManager.GetCommaScore(score) );
		lblTotalScore.text = UIManager.GetCommaScore(totalScore );
		
		SoundManager.GetInstance ().newRecord.PlaySound ();
	}
	
	public void OnClickOk(GameObject go)
	{
		// The Weibo button sends the best score first and closes 0.5 seconds later; any other
		// button closes at once.
		if( go == postWeibo.gameObject )
		{
			NetworkManager.GetInstance().sendSinaweiboBestScore();
			Invoke("closePopup", 0.5f);
		}
		else
		{
			closePopup();
		}
	}
	
	private void closePopup()
	{
		gameObject.SetActiveRecursively( false );
		UIManager.GetInstance().popupResult.popupObject.SetActiveRecursively( false );
		UIManager.GetInstance().popupResult.CheckPopupStart();
	}
}
