// One row of the weekly ranking: the player or a friend.
public class RankerData
{
	public int rank;
	public string name;
	public string userId;
}
