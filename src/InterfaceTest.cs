/*
 * Drives a test UI for viewing a car and a workshop model. Start adopts any car and workshop
 * already under their containers; SpawnCar and SpawnWorkshop replace them with prefabs loaded by
 * name from Resources and show their name and mesh counts through ModelInfo texts. Each clear
 * destroys the container's children and, if any existed, queues a coroutine that unloads unused
 * assets and runs garbage collection. Button handlers work with either a CarTest or a CarEcc
 * component on the car, trying CarTest first, and others switch LOD, quality level and camera
 * effects. The chosen LOD is kept in the static carLODLevel, which CarTest reads when it starts.
 */
using NodeCanvas.BehaviourTrees;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InterfaceTest : MonoBehaviour
{
	/// <summary>
	/// Static, so it outlives the spawned car; SetCarLod writes it and CarTest.Start reads it.
	/// </summary>
	public static int carLODLevel = 0;

	[Serializable]
	public class ModelInfo
	{
		public GameObject go;

		public Text textName;
		public Text textVertices;
		public Text textTriangles;

		public void Initialize(string name, int vertices, int triangles)
		{
			textName.text = name;
			// The triangle figure is taken as passed in; GetTrianglesCount supplies vertex count /
			// 3.
			textVertices.text = "vertices " + vertices;
			textTriangles.text = "triangles " + triangles;
		}
	}

	public GameObject hudSettings;
	public GameObject fakeHud;

	[Header("Cars From Resources")]
	public string pathCars = "Cars";

	public Transform carContainer;

	[HideInInspector]
	public GameObject currentCar;

	public string curCar;

	[Header("Workshops From Resources")]
	public string pathWorkshops = "Workshops";

	public Transform workshopContainer;

	[HideInInspector]
	public GameObject currenWorkshop;

	public string curWorkshop;

	public ModelInfo curCarModelInfo;
	public ModelInfo curWorkshopModelInfo;

	public Text textQuality;

	public PostProcessingProfile postProcessingProfile;
	public GameObject[] projectors;
	public GameObject reflectionProbe;

	void Start()
	{
		// Encuentra el auto que esta armado seteado con prefab en unity
		Transform tr = carContainer.childCount > 0 ? carContainer.GetChild(0) : null;

		// Only the first child is used as the car; counts below cover active mesh filters only.
		if (tr)
		{
			currentCar = tr.gameObject;

			curCarModelInfo.Initialize(currentCar.name, GetVertexCount(currentCar), GetTrianglesCount(currentCar));

			CarEcc carEcc = currentCar.GetComponent<CarEcc>();
			if (carEcc != null)
			{
				carEcc.SetBaseValues();
				carEcc.StartOrder();
			}
		}

		Transform trW = workshopContainer.childCount > 0 ? workshopContainer.GetChild(0) : null;

		if (trW)
		{
			currenWorkshop = trW.gameObject;

			curWorkshopModelInfo.Initialize(currenWorkshop.name, GetVertexCount(currenWorkshop), GetTrianglesCount(currenWorkshop));
		}

		textQuality.text = "Quality: " + QualitySettings.GetQualityLevel().ToString();

		// The placeholder HUD is visible exactly when the settings HUD is hidden;
		// ToggleHUDSettings keeps this.
		fakeHud.SetActive(!hudSettings.activeSelf);
	}

	public void OnClickEngine()
	{
		if (currentCar == null)
			return;

		CarTest carTest = currentCar.GetComponent<CarTest>();
		if (carTest != null)
		{
			carTest.ToggleEngineBody();

			// cambia el taller y el color de fondo
			if (carTest.body && carTest.engine)
			{
				if (carTest.body.activeSelf)
				{
					if (currenWorkshop == null)
						SpawnWorkshop("Studio_1");

					Camera.main.backgroundColor = Color.black;
				}
				else
				{
					if (currenWorkshop != null)
						SpawnWorkshop(null);

					// With no workshop, the background becomes a light blue of RGB 166, 196, 238.
					Camera.main.backgroundColor = new Color32(166, 196, 238, 255);
				}
			}
		}
		else
		{
			CarEcc carEcc = currentCar.GetComponent<CarEcc>();

			if (carEcc != null)
			{
				// The body state before switching decides the direction: a visible body switches
				// to the engine view and removes the workshop.
				if (carEcc.bodyContainer.activeSelf)
				{
					carEcc.ShowEngine();

					if (currenWorkshop != null)
						SpawnWorkshop(null);

					Camera.main.backgroundColor = new Color32(166, 196, 238, 255);
				}
				else
				{
					carEcc.ShowBody();

					if (currenWorkshop == null)
						SpawnWorkshop("Studio_1");

					Camera.main.backgroundColor = Color.black;
				}
			}
		}
	}

	public void OnClickEngineExplode()
	{
		if (currentCar == null)
			return;

		CarTest carTest = currentCar.GetComponent<CarTest>();
		if (carTest != null)
		{
			carTest.PlayeExplodeEngine();
		}
		else
		{
			CarEcc carEcc = currentCar.GetComponent<CarEcc>();
			if (carEcc != null)
			{
				// CarEcc toggles its exploded engine first, then adjusts the camera for the new
				// state.
				carEcc.ToggleExplodeEngine();
				// reubica la camara a true o false
				carEcc.ExplodeEngineCameraLogic();
			}
		}
	}

	void Update()
	{
	}

	/// <summary>
	/// Forces the level on the car's LODGroup, stores it for later spawns, then counts the vertices
	/// of every active renderer under the car that is not listed in the following LOD level,
	/// wrapping to level 0 after the last. With three levels and level 2 chosen, LOD 0 renderers
	/// are left out. The displayed triangles are that total / 3. A level at or above lodCount
	/// throws at lods[lodLvl].
	/// </summary>
	public void SetCarLod(int lodLvl)
	{
		if (currentCar != null)
		{
			LODGroup lodGroup = currentCar.GetComponentInChildren<LODGroup>(true);
			if (lodGroup != null)
			{
				lodGroup.ForceLOD(lodLvl);

				InterfaceTest.carLODLevel = lodLvl;

				LOD[] lods = lodGroup.GetLODs();
				LOD lod = lods[lodLvl];

				List<Renderer> renderers = new List<Renderer>(lods[(lodLvl + 1) % lodGroup.lodCount].renderers);
				Renderer[] arrRend = currentCar.GetComponentsInChildren<Renderer>();

				int vertexes = 0;
				foreach (Renderer r in arrRend)
				{
					if (!renderers.Contains(r))
					{
						MeshFilter mf = r.GetComponent<MeshFilter>();

						if (mf)
						{
							vertexes += mf.sharedMesh.vertexCount;
						}
					}
				}

				curCarModelInfo.Initialize(currentCar.name, vertexes, vertexes / 3);
			}
		}
	}

	public void SpawnCar(string prefabName)
	{
		// Clearing first means Start's existing car and any earlier spawn are destroyed before the
		// new load.
		ClearCarContainer();

		curCar = prefabName;
		currentCar = null;

		string loadPath = prefabName;

		if (!string.IsNullOrEmpty(loadPath))
		{
			// Builds a Resources path such as pathCars + "/" + name; a null or empty name loads
			// nothing and shows "car_none".
			loadPath = pathCars + "/" + loadPath;

			GameObject go = Resources.Load<GameObject>(loadPath);

			if (go)
			{
				GameObject carGO = Instantiate(go, carContainer);
				currentCar = carGO;

				// Activated explicitly, so a prefab saved inactive still appears.
				currentCar.SetActive(true);
			}
		}

		if (currentCar)
		{
			curCarModelInfo.Initialize(currentCar.name, GetVertexCount(currentCar, false), GetTrianglesCount(currentCar));
		}
		else
		{
			curCarModelInfo.Initialize("car_none", 0, 0);
		}
	}

	public void ClearCarContainer()
	{
		int childCount = carContainer.childCount;

		bool needToClean = false;

		// Walks from last child to first; every existing child is destroyed.
		for (int i = (childCount - 1); i >= 0; i--)
		{
			Transform t = carContainer.GetChild(i);

			if (t)
			{
				needToClean = true;
				Destroy(t.gameObject);
			}
		}

		if (needToClean)
		{
			// Memory cleanup is queued only when something was actually destroyed.
			CleanMemory();
		}
	}

	public void SpawnWorkshop(string prefabName)
	{
		// Same steps as SpawnCar, with pathWorkshops and "workshop_none" when nothing is loaded.
		ClearWorkshopContainer();

		curWorkshop = prefabName;
		currenWorkshop = null;

		string loadPath = prefabName;

		if (!string.IsNullOrEmpty(loadPath))
		{
			loadPath = pathWorkshops + "/" + loadPath;

			GameObject go = Resources.Load<GameObject>(loadPath);

			if (go)
			{
				GameObject workshopGO = Instantiate(go, workshopContainer);
				currenWorkshop = workshopGO;

				currenWorkshop.SetActive(true);
			}
		}

		if (currenWorkshop)
		{
			curWorkshopModelInfo.Initialize(currenWorkshop.name, GetVertexCount(currenWorkshop, false), GetTrianglesCount(currenWorkshop));
		}
		else
		{
			curWorkshopModelInfo.Initialize("workshop_none", 0, 0);
		}
	}

	public void ClearWorkshopContainer()
	{
		int childCount = workshopContainer.childCount;

		bool needToClean = false;

		for (int i = (childCount - 1); i >= 0; i--)
		{
			Transform t = workshopContainer.GetChild(i);

			if (t)
			{
				needToClean = true;
				Destroy(t.gameObject);
			}
		}

		if (needToClean)
		{
			CleanMemory();
		}
	}

	/// <summary>
	/// Handles the 2D click event for the assembly button,
	/// calls SetAssemblyMode on the GameLogic car if assigned
	/// </summary>
	public void SetAssemblyMode()
	{
		// Ignored while GameLogic.isAtachingDetaching is true.
		if (GameLogic.isAtachingDetaching)
			return;

		if (MonoBehaviourSingleton<GameLogic>.Instance.carEcc != null)
			MonoBehaviourSingleton<GameLogic>.Instance.carEcc.SetAssemblyMode();
	}

	/// <summary>
	/// Handles the 2D click event for the dissassembly button,
	/// calls SetDissemblyMode on the GameLogic car if assigned
	/// </summary>
	public void SetDissemblyMode()
	{
		if (GameLogic.isAtachingDetaching)
			return;

		if (MonoBehaviourSingleton<GameLogic>.Instance.carEcc != null)
			MonoBehaviourSingleton<GameLogic>.Instance.carEcc.SetDissemblyMode();
	}

	/// <summary>
	/// enables or disables HUD GO on press of the assigned button
	/// </summary>
	public void ToggleHUDSettings()
	{
		hudSettings.SetActive(!hudSettings.activeSelf);
		fakeHud.SetActive(!hudSettings.activeSelf);
	}

	public static int GetVertexCount(GameObject go, bool includeInactive = false)
	{
		int count = 0;

		// Sums sharedMesh.vertexCount per filter; inactive children are skipped unless
		// includeInactive is true.
		MeshFilter[] meshFilters = go.GetComponentsInChildren<MeshFilter>(includeInactive);

		for (int i = 0; i < meshFilters.Length; i++)
		{
			count += meshFilters[i].sharedMesh.vertexCount;
		}

		return count;
	}

	public static int GetTrianglesCount(GameObject go, bool includeInactive = false)
	{
		int count = 0;

		MeshFilter[] meshFilters = go.GetComponentsInChildren<MeshFilter>(includeInactive);

		for (int i = 0; i < meshFilters.Length; i++)
		{
			// Integer division per filter: a 10-vertex mesh adds 3, so the sum can be smaller than
			// total vertices / 3.
			count += meshFilters[i].sharedMesh.vertexCount / 3;
		}

		return count;
	}

	public void ToggleGameObject(GameObject go)
	{
		if (go)
		{
			go.SetActive(!go.activeSelf);
		}
	}

	public void LoadScene(string sceneName)
	{
		// Loading is skipped when the requested scene is already the active one.
		if (!SceneManager.GetActiveScene().name.Equals(sceneName))
		{
			SceneManager.LoadScene(sceneName);
		}
	}

	public void CleanMemory()
	{
		// Stopping by name first leaves at most one cleanup pending when several clears happen
		// together.
		this.StopCoroutine("Do_CleaningMemory");

		// Started only while this object is itself active.
		if (gameObject.activeSelf)
			this.StartCoroutine("Do_CleaningMemory");
	}

	IEnumerator Do_CleaningMemory()
	{
		// Waiting for frame end lets this frame's Destroy calls take effect before unloading.
		yield return new WaitForEndOfFrame();
		AsyncOperation op = Resources.UnloadUnusedAssets();

		Debug.Log("Do_CleaningMemory");

		// Polls once per frame until the unload finishes, then waits another frame before
		// collecting.
		while (!op.isDone)
		{
			yield return null;
		}

		yield return null;
		GC.Collect();

		Debug.Log("Do_CleaningMemory Finish");
	}

	/// <summary>
	/// q = 0 a 5
	/// </summary>
	public void SetQualityLevel(int qLvl)
	{
		QualitySettings.SetQualityLevel(qLvl);

		// Shows the level QualitySettings reports after the change.
		textQuality.text = "Quality: " + QualitySettings.GetQualityLevel().ToString();
	}

	public void ToggleEffectBloom()
	{
		var bloom = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();

		bloom.enabled = !bloom.enabled;
	}

	public void ToggleEffectTone()
	{
		var tone = Camera.main.GetComponent<UnityStandardAssets.CinematicEffects.TonemappingColorGrading>();

		tone.enabled = !tone.enabled;
	}

	public void ToggleEffectChromaticAberration()
	{
		// Flips the setting on the shared profile asset rather than on a camera.
		postProcessingProfile.chromaticAberration.enabled = !postProcessingProfile.chromaticAberration.enabled;
	}

	public void ToggleEffectVignette()
	{
		postProcessingProfile.vignette.enabled = !postProcessingProfile.vignette.enabled;
	}

	public void ToggleEffectProjectors()
	{
		foreach (var p in projectors)
		{
			// Each projector flips on its own, so a mixed set stays mixed.
			p.SetActive(!p.activeSelf);
		}
	}

	public void ToggleEffectReflectionProbe()
	{
		if (reflectionProbe)
		{
			reflectionProbe.SetActive(!reflectionProbe.activeSelf);
		}
	}
}
