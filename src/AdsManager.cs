/// <summary>
/// Names the two ad kinds: interstitial and rewarded.
/// </summary>
public class AdsManager
{
	public enum ADS_TYPE
	{
		INTERSTITIAL,
		REWARDED
	}
}
