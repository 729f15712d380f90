// A friend shown as a panel in the run at the distance of his weekly record.
public class SimpleFriendData
{
	public string faceurl;
	public float distance;
}
