/*
 * An asset holding one car preset; here, only its sprite.
 */
using UnityEngine;

public class CarDataPresetEcc : ScriptableObject
{
	public Sprite carSprite;
}
