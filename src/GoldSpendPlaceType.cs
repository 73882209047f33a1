/// <summary>
/// Names where gold is spent: tools or parking.
/// </summary>
public enum GoldSpendPlaceType
{
	Tools,
	Parking
}
