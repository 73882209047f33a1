/*
 * Awake loads save.json from the persistent data folder, or starts from defaults when the file is
 * missing.
 */
using System.IO;
using UnityEngine;

public class PersistenceData : MonoBehaviourSingleton<PersistenceData>
{
	public SaveData SaveData;

	void Awake()
	{
		string path = Application.persistentDataPath + "/save.json";

		if (File.Exists(path))
		{
			SaveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));
		}
		else
		{
			SaveData = new SaveData();
		}
	}
}
