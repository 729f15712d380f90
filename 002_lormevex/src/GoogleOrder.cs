/// <summary>
/// Plain data holders: each order carries two string ids, and a list groups orders in an array.
/// </summary>
public class GoogleOrder
{
		public string orderId;
		public string notificationId;
}

public class GoogleOrderList
{
		public GoogleOrder[] orders;
}
