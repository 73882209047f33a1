/// <summary>
/// Names where money is gained: selling a car or ads.
/// </summary>
public enum MoneyGetPlaceType
{
	CarSell,
	Ads
}
