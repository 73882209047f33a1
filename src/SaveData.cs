/*
 * Settings saved as JSON; a new save has camera rotation on and the tutorial unfinished.
 */
using System;

[Serializable]
public class SaveData
{
	public bool CameraRotate = true;
	public bool isTutorialCompleted = false;
}
