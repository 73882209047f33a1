/*
 * Looks up a sprite by its path under Resources; nothing is cached here.
 */
using UnityEngine;

public class SpriteManager
{
	public Sprite GetSprite(string name)
	{
		return Resources.Load<Sprite>(name);
	}
}
