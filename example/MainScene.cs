/*
 * Builds the game's main scene in code and returns it holding its main objects. Add is the one
 * factory: it sets each object's active state before attaching the component, so a component on an
 * inactive object does not wake until the object is switched on. CameraLogic, the HUD and the ads
 * are built inactive, filled in and then activated. The HUD waits until the studio, car and engine
 * parts it points to exist. Part gives each model piece a mesh with a set vertex count and a
 * renderer.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.CinematicEffects;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The main scene as the engine would load it, built in code, with the fields that the scene sets.
/// Objects are built inactive and activated once their fields are set, as a loaded scene wakes.
/// </summary>
public class MainScene
{
	public CameraLogic cameraLogic;
	public Camera mainCamera;
	public InterfaceTest hud;
	public CarEcc car;
	public ExplodePartManager engine;
	public RenridexAds ads;

	/// <summary>
	/// A null parent leaves the object at the root of the scene.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(active);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static Text Label(string name) { return Add<Text>(name); }

	public static MainScene Build()
	{
		var scene = new MainScene();
		Add<GameInput>("GameInput");

		scene.mainCamera = Add<Camera>("Main Camera");
		// The tag lets Camera.main find this camera.
		scene.mainCamera.tag = "MainCamera";
		scene.mainCamera.gameObject.AddComponent<TonemappingColorGrading>();
		scene.mainCamera.gameObject.AddComponent<BloomOptimized>();
		// From (0, 2.4, -3.2) toward the pivot at (0, 1, 0), the view drops 1.4 over 3.2 forward,
		// so it tilts down about 24 degrees.
		scene.mainCamera.transform.position = new Vector3(0, 2.4f, -3.2f);
		Transform carPivot = new GameObject("CarPivot").transform;
		carPivot.position = new Vector3(0, 1, 0);
		scene.mainCamera.transform.LookAt(carPivot);

		// Left inactive so that it wakes only once every field below is set.
		scene.cameraLogic = Add<CameraLogic>("CameraLogic", null, false);
		scene.cameraLogic.mainCamera = scene.mainCamera;
		scene.cameraLogic.carPivot = carPivot;
		scene.cameraLogic.pivotBack = new GameObject("PivotBack").transform;
		scene.cameraLogic.pivotBack.position = new Vector3(0, 1, -0.5f);
		scene.cameraLogic.pivotFront = new GameObject("PivotFront").transform;
		scene.cameraLogic.pivotFront.position = new Vector3(0, 1, 0.5f);
		scene.cameraLogic.cameraPivot = new GameObject("CameraPivot").transform;
		// This camera stays inactive, because Build never switches it on.
		scene.cameraLogic.renderTextCamera = Add<Camera>("RenderTextCamera", null, false);
		scene.cameraLogic.gameObject.SetActive(true);

		// Inactive until the studio, car and engine below exist, since it refers to their
		// containers.
		scene.hud = Add<InterfaceTest>("HUD", null, false);
		scene.hud.hudSettings = new GameObject("HUDSettings");
		scene.hud.fakeHud = new GameObject("FakeHUD");
		scene.hud.carContainer = new GameObject("CarContainer").transform;
		scene.hud.workshopContainer = new GameObject("WorkshopContainer").transform;
		scene.hud.curCarModelInfo = new InterfaceTest.ModelInfo { textName = Label("CarName"), textVertices = Label("CarVertices"), textTriangles = Label("CarTriangles") };
		scene.hud.curWorkshopModelInfo = new InterfaceTest.ModelInfo { textName = Label("WorkshopName"), textVertices = Label("WorkshopVertices"), textTriangles = Label("WorkshopTriangles") };
		scene.hud.textQuality = Label("Quality");
		// A fresh in-memory profile, not one loaded from an asset.
		scene.hud.postProcessingProfile = ScriptableObject.CreateInstance<PostProcessingProfile>();
		scene.hud.projectors = new[] { new GameObject("Projector") };
		scene.hud.reflectionProbe = new GameObject("ReflectionProbe");
		Part("Studio_1", scene.hud.workshopContainer, Vector3.zero, 24);

		// Created active under an active root container, so the car updates from the first frame.
		scene.car = Add<CarEcc>("Car_1", scene.hud.carContainer);
		scene.car.bodyContainer = new GameObject("BodyContainer");
		// Passing false keeps the container at the car's local origin.
		scene.car.bodyContainer.transform.SetParent(scene.car.transform, false);
		Part("Body", scene.car.bodyContainer.transform, Vector3.zero, 300);
		scene.car.engineContainer = new GameObject("EngineContainer");
		scene.car.engineContainer.transform.SetParent(scene.car.transform, false);
		// ExplodePartManager moves its direct children, so the three parts go straight under it at
		// heights 0.5, 0.9 and 0.1.
		scene.engine = Add<ExplodePartManager>("Engine", scene.car.engineContainer.transform);
		Part("Block", scene.engine.transform, new Vector3(0, 0.5f, 0), 120);
		Part("Head", scene.engine.transform, new Vector3(0, 0.9f, 0), 60);
		Part("Pan", scene.engine.transform, new Vector3(0, 0.1f, 0), 30);
		scene.hud.gameObject.SetActive(true);

		Add<HardwareButtonService>("HardwareButtonService");
		Add<FlurryLogic>("FlurryLogic");
		Add<Text>("FPS").gameObject.AddComponent<FPS>();
		Add<RenridexAutorotation>("RenridexAutorotation");

		// Inactive until its ad child and image are set.
		scene.ads = Add<RenridexAds>("RenridexAds", null, false);
		scene.ads.USE_BRINENEX = true;
		scene.ads.ObjAd = new GameObject("Ad");
		scene.ads.ObjAd.transform.SetParent(scene.ads.transform, false);
		scene.ads.Image = scene.ads.ObjAd.AddComponent<Image>();
		scene.ads.gameObject.SetActive(true);
		return scene;
	}

	// A part with a mesh of that many vertices, drawn by its renderer.
	public static MeshFilter Part(string name, Transform parent, Vector3 localPosition, int vertices)
	{
		MeshFilter part = Add<MeshFilter>(name, parent);
		part.transform.localPosition = localPosition;
		// Only the count matters here, because every vertex is the zero vector.
		part.sharedMesh = new Mesh { vertices = new Vector3[vertices] };
		part.gameObject.AddComponent<Renderer>();
		return part;
	}
}
