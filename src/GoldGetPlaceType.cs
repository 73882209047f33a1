/// <summary>
/// Names where gold is gained: in-app purchases or ads.
/// </summary>
public enum GoldGetPlaceType
{
	InApp,
	Ads
}
