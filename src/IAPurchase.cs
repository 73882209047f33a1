/// <summary>
/// Names the in-app products that can be bought; one is defined.
/// </summary>
public class IAPurchase
{
	public enum IAP_TYPE
	{
		IAP_VIPBUNDLE_PROMO_1
	}
}
