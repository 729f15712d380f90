/// <summary>
/// Plain data record for one message entry, listed by the message popup's grid.
/// </summary>
public class MessageData
{
	public string msgId;
	public string userId;
	public string type;
	public string message;
	public string name;
	public float delay;
	public string face_url;
}
