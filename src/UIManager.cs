/*
 * Singleton holding the map buy popup's object.
 */
using UnityEngine;

public class UIManager : MonoBehaviourSingleton<UIManager>
{
	public GameObject MapBuyPopupUI;
}
