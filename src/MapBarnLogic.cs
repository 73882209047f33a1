using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A barn on the map. The cars it offers, with each one's win chance (percent) and bid price at
/// the same index.
/// </summary>
public class MapBarnLogic : MonoBehaviour
{
	public System.DateTime EndTime;
	public int barnSpriteId;

	public List<CarDataPresetEcc> cars = new List<CarDataPresetEcc>();
	public List<int> winChances = new List<int>();
	public List<int> bidPrices = new List<int>();
}
