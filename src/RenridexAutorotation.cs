/*
 * Waits 0.1 s after Start and, once the orientation is known, restricts auto-rotation to the two
 * landscape orientations. After another 0.1 s it sets Screen.orientation to AutoRotation, so the
 * device turns only between those.
 */
using UnityEngine;

public class RenridexAutorotation : MonoBehaviour {

	bool knownOrient;
	
	void Awake () 
	{
	}

	void Start () 
	{
		Invoke("Rotation", 0.1f);
	}

	void Rotation()
	{
		if (!knownOrient)
		{
			Debug.Log("RenridexAutorotation:Update");
			if (Screen.orientation != ScreenOrientation.Unknown)
			{
	            Screen.autorotateToPortrait = false;
	            Screen.autorotateToPortraitUpsideDown = false;
	            Screen.autorotateToLandscapeLeft = true;
	            Screen.autorotateToLandscapeRight = true;
	            knownOrient = true;
			}
		}
		Invoke("AutoRotation", 0.1f);
	}

	void AutoRotation()
	{
		// При удалении скрипта не меняется ориентация.
		Debug.Log("RenridexAutorotation:OnDestroy");
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
