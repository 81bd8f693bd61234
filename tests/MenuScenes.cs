/*
 * Builds the menu scenes that tests register with Engine.AddScene. Each builder starts with
 * Scenes.Managers and a main camera, then creates objects with the names, parents, tags and
 * components the menu scripts look up. Fields are wired directly, through reflection for the three
 * world-click types, which share field names. Children are created in a fixed order because tests
 * reach some of them by index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The menu scenes the menu tests need, built as their scripts look them up.</summary>
static class MenuScenes
{
	public static Camera MainCamera(float size = 8f)
	{
		Camera cam = Scenes.Make("Main Camera", null, "MainCamera", typeof(Camera)).GetComponent<Camera>();
		// Placed at z = -10, behind objects laid out at z 0 to 2.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.orthographicSize = size;
		return cam;
	}

	/// <summary>The world selection: the three worlds, the moving selector, its description and the Go button.</summary>
	public static void WorldSelection()
	{
		Scenes.Managers();
		MainCamera();
		Transform root = Scenes.Make("Worlds").transform;
		GameObject script = Scenes.Make("WorldScript", root, null, typeof(LoadingCircleLevel));
		GameObject go = Scenes.Make("GoButton", root, null, typeof(SphereCollider), typeof(AudioSource)).At(0f, -6f);
		go.AddComponent<OnGoButtonClick>().worldScript = script;
		// The Go button starts hidden; selecting a world is expected to show it.
		go.SetActive(false);
		GameObject moving = Scenes.Make("Moving_Circle", root, null, typeof(MovingCircle)).At(0f, 4f);
		// Kept short; the world-selection test expects the selector over the circle within one
		// second.
		moving.GetComponent<MovingCircle>().journeyLength = 0.2f;
		Scenes.Make("MovingCircleUnselected", moving.transform);
		GameObject selected = Scenes.Make("MovingCircleSelected", moving.transform, null, typeof(SpriteRenderer));
		selected.SetActive(false);
		Scenes.Make("LevelText", moving.transform, null, typeof(TextMesh));
		System.Type[] worlds = { typeof(LevelCircleYellowClick), typeof(LevelCircleGreenClick), typeof(LevelCircleRedClick) };
		string[] names = { "Level_Circle", "Level_Square", "Level_Triangle" };
		for (int i = 0; i < 3; i++)
		{
			GameObject world = Scenes.Make(names[i], root, null, typeof(SphereCollider), typeof(AudioSource)).At(-6f + 6f * i, 0f, 2f);
			// Only Square and Triangle get a Lock, made first so it is child 0, which
			// MenuTests.Lock reads. It starts hidden, and the world script decides whether to show
			// it.
			if (i > 0) Scenes.Make("Lock", world.transform).SetActive(false);
			MonoBehaviour click = (MonoBehaviour)world.AddComponent(worlds[i]);
			// All three click types expose worldScript, movingCircle, selectedCircle and toChange,
			// so one loop sets them from the shared objects.
			foreach (string field in new[] { "worldScript", "movingCircle", "selectedCircle" })
				worlds[i].GetField(field).SetValue(click, field == "worldScript" ? script : field == "movingCircle" ? moving : selected);
			worlds[i].GetField("toChange").SetValue(click, new Color(1f, 0.8f, 0f));
		}
	}

	/// <summary>A level selection: the wheel of 50 level images of its shape.</summary>
	public static void LevelSelection(Shape shape)
	{
		Scenes.Managers();
		MainCamera();
		// The path uses the lowercased shape name, e.g. CIRCLE gives
		// Prefabs/reworked/UI/circleLevelPrefab.
		string prefab = "Prefabs/reworked/UI/" + shape.ToString().ToLower() + "LevelPrefab";
		Engine.AddResource(prefab, Engine.MakePrefab("levelImage", image =>
		{
			image.AddComponent<SpriteRenderer>();
			image.AddComponent<SphereCollider>();
			image.AddComponent<AudioSource>();
			Scenes.Make("levelText", image.transform, null, typeof(TextMesh));
			SingleLevelImage level = image.AddComponent<SingleLevelImage>();
			level.myShape = shape;
			level.lockedSprite = new Sprite { name = "locked" };
			level.unlockedSprite = new Sprite { name = "unlocked" };
		}));
		Scenes.Make("Wheel").At(0f, -10f).AddComponent<CreateLevels>().myShape = shape;
	}

	/// <summary>The tutorial: three pages.</summary>
	public static void Tutorial()
	{
		Scenes.Managers();
		MainCamera();
		GameObject pages = Scenes.Make("Tutorial");
		for (int i = 0; i < 3; i++) Scenes.Make("Tutorial " + i, pages.transform, null, typeof(Image));
		pages.AddComponent<TutorialScreenController>();
	}

	/// <summary>The difficulty screen: the Nightmare and Ultra Nightmare panels, unlocked and locked.</summary>
	public static DifficultyManager Difficulty()
	{
		Scenes.Managers();
		MainCamera();
		DifficultyManager manager = Scenes.Make("Difficulty").AddComponent<DifficultyManager>();
		// Index 0 is Nightmare and index 1 is Ultra Nightmare in both arrays, as the difficulty
		// test reads them.
		manager.unlockedUIPanels = new[] { Scenes.Make("Nightmare"), Scenes.Make("UltraNightmare") };
		manager.lockedUIPanels = new[] { Scenes.Make("NightmareLocked"), Scenes.Make("UltraNightmareLocked") };
		manager.levelToLoad = "WorldSelection";
		return manager;
	}

	/// <summary>Taps the object where it shows on the main camera's screen.</summary>
	public static void TapOn(Transform target) => Scenes.Tap(Camera.main.WorldToScreenPoint(target.position));
}
