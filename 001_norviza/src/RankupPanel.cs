using UnityEngine;

// One side of the rank-up popup: a ranker's name and rank.
public class RankupPanel : MonoBehaviour
{
	public UILabel lblRank;
	public UILabel lblName;
	public RankerData rankerData;

	public void SetRankerData(RankerData rankerData_p)
	{
		rankerData = rankerData_p;
		lblName.text = UIManager.GetShortID(rankerData.name);
		lblRank.text = rankerData.rank.ToString();
	}
}
