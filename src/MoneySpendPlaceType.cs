/// <summary>
/// Names where money is spent: tools or parking.
/// </summary>
public enum MoneySpendPlaceType
{
	Tools,
	Parking
}
