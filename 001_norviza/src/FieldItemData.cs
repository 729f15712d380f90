/// <summary>
/// Holds one field object's type, grid-local position and a use count; SetItem resets the count to
/// zero, and CountUp increments it.
/// </summary>
public class FieldItemData
{
	public static int TYPE_ITME = 1;
	public static int TYPE_MONSTER = 2;
	
	public int itemType;
	public int useCount;
	public UnityEngine.Vector2 pos;
	
	public FieldItemData ()
	{
	}
	
	public void SetItem( int type_p, int localx_p, int localy_p )
	{
		this.useCount = 0;
		this.itemType = type_p;
		this.pos = new UnityEngine.Vector2( localx_p, localy_p );
	}
	
	public void CountUp()
	{
		this.useCount++;
	}
}
