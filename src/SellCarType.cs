/// <summary>
/// Names how a car is sold: on the market or as scrap.
/// </summary>
public enum SellCarType
{
	Market,
	Scrap
}
