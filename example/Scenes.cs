// The start's scenes: what the game's Unity scenes and prefab assets hold, built in code on the stand-in engine.
// The art is missing: every model is a blank placeholder object.
using UnityEngine;

public static class Scenes
{
	// The game scene; returns its Main.
	public static Main Game()
	{
		// Empties every object, prefab, coroutine and held input first, so nothing from a scene
		// built earlier in the run is found by the searches by name and tag.
		PlayerLoop.Clear();
		GameObject valve = ValvePrefab();

		// The fork: the craft turns at the block, and each branch starts 20 ahead of that point, 30 degrees aside.
		GameObject splitter = PlayerLoop.Prefab("splitter");
		splitter.tag = "splitter";
		Trigger(Part(splitter, "splitterEntry", new Vector3(0, 0, 5)), "splitterEntry", 3);
		Trigger(Part(splitter, "block", new Vector3(0, 0, 40)), "block", 2);
		// door1 sits at x -10 and is turned -30 degrees about y, so its forward axis is (-0.5, 0,
		// 0.87), pointing out to its own side; door2 mirrors it.
		Part(splitter, "door1", new Vector3(-10, 0, 55.3f)).transform.rotation = Quaternion.Euler(0, -30, 0);
		Part(splitter, "door2", new Vector3(10, 0, 55.3f)).transform.rotation = Quaternion.Euler(0, 30, 0);
		// These carry only an Animation, so a door animation played on them is just recorded in
		// its played field.
		Part(splitter, "doorLeft", new Vector3(-10, 0, 55.3f)).AddComponent<Animation>();
		Part(splitter, "doorRight", new Vector3(10, 0, 55.3f)).AddComponent<Animation>();

		GameObject heart = PlayerLoop.Prefab("heart");
		heart.tag = "heart";
		Trigger(Part(heart, "core", Vector3.zero), "heart", 3);
		Trigger(Part(heart, "entryPoint", new Vector3(0, 0, -20)), "heartEntry", 3);

		GameObject craft = new GameObject("nano");
		// The craft's SphereCollider is not a trigger, keeps radius 0.5 and shares its object with
		// the Rigidbody, so it is the body whose overlaps with triggers send OnTriggerEnter.
		craft.tag = "ship";
		craft.AddComponent<AudioSource>();
		craft.AddComponent<Rigidbody>();
		craft.AddComponent<SphereCollider>();
		craft.AddComponent<ConfigurableJoint>();
		Part(craft, "bomb", Vector3.zero).AddComponent<Renderer>();
		Part(craft, "cage", Vector3.zero).AddComponent<Renderer>();
		// The craft is still at the origin, so this offset behind and above it is also its offset
		// in the craft's frame, and the camera follows the craft.
		GameObject nanoCamera = Part(craft, "nanoCamera", new Vector3(0, 2, -10));
		nanoCamera.AddComponent<Camera>();
		GameObject overheadCamera = new GameObject("overheadCamera");
		overheadCamera.AddComponent<Camera>();
		GameObject hud = new GameObject("hud");

		GameObject mainObject = new GameObject("Main");
		mainObject.AddComponent<AudioSource>();
		MazeGen mazeGen = mainObject.AddComponent<MazeGen>();
		mazeGen.valvePrefab = valve;
		mazeGen.splitterPrefab = splitter;
		mazeGen.heartPrefab = heart;
		mazeGen.clumpAprefab = Clump("clumpA");
		mazeGen.clumpBprefab = Clump("clumpB");
		mazeGen.whiteCellPrefab = Cell("whitecell", 0.25f);
		mazeGen.redCellPrefab = Cell("redcell", 0.5f);
		mazeGen.overheadCamera = overheadCamera;

		// AddComponent runs any Awake of a script on this live object at once, before the fields
		// below are filled; they can be relied on from Start, which the first frame calls.
		craft.AddComponent<FlightControls>();
		Nano nano = craft.AddComponent<Nano>();
		mazeGen.nano = nano;
		nano.mainObject = mainObject;
		nano.explosionPrefab = PlayerLoop.Prefab("explosion");
		nano.heartExplosion = PlayerLoop.Prefab("heartExplosion");
		nano.leftText = Label(hud, "leftText");
		nano.rightText = Label(hud, "rightText");

		// Scripts start and update in the order their objects were created, then in component
		// order, so the craft's scripts run before MazeGen and Main each frame.
		Main main = mainObject.AddComponent<Main>();
		main.nano = craft;
		main.titleScreen = new GameObject("titleScreen");
		main.titleScreenTexture = new GameObject("titleScreenTexture");
		main.controlsScreenTexture = new GameObject("controlsScreenTexture");
		main.overheadCamera = overheadCamera;
		main.nanoCamera = nanoCamera;
		main.titleMusic = new AudioClip { name = "titleMusic" };
		main.gameMusic = new AudioClip { name = "gameMusic" };
		main.titleGui3d = new GameObject("titleGui3d");
		main.infoGui3d = new GameObject("infoGui3d");
		main.levelLabel = Label(main.infoGui3d, "levelLabel");
		main.timeTilStartLabel = Label(main.infoGui3d, "timeTilStartLabel");
		main.winDeathGui3d = new GameObject("winDeathGui3d");
		main.statusLabel = Label(main.winDeathGui3d, "statusLabel");
		main.adviceLabel = Label(main.winDeathGui3d, "adviceLabel");
		main.onScreenText = Text("onScreenText");
		main.onScreenText2 = Text("onScreenText2");
		main.redCountText = Text("redCountText");
		main.creditsText = Text("creditsText");
		// The red count text is one GUIText shared by Main and Nano.
		nano.redCountText = main.redCountText;
		main.titleHeart = new GameObject("titleHeart");
		main.titleHeart.AddComponent<AutoRotate>();
		return main;
	}

	// The pipe test scene.
	public static void Pipes()
	{
		PlayerLoop.Clear();
		// The host finds the spawner by the object name GameObject, so that name must stay.
		TestSpawnPipes spawner = new GameObject("GameObject").AddComponent<TestSpawnPipes>();
		// Its pieces run 20 along x, the way the camera moves.
		GameObject tube = PlayerLoop.Prefab("tube");
		Part(tube, "Root", Vector3.zero);
		Part(tube, "End", new Vector3(20, 0, 0));
		spawner.tube = tube.AddComponent<PipeSegment>();
		spawner.pipesAhead = 3;
		GameObject camera = new GameObject("Main Camera");
		// Tagged MainCamera so Camera.mainCamera, whose position the host prints, finds it.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(-20, 0, -10);
		new GameObject("mover").AddComponent<TestMoveTop>();
	}

	// A pipe piece 180 long, with its trigger at its mouth.
	static GameObject ValvePrefab()
	{
		GameObject valve = PlayerLoop.Prefab("valve");
		// The valve root carries both its trigger and a Rigidbody, so the contact test also uses
		// that trigger as a body that can enter other triggers.
		Trigger(valve, "valve", 5);
		valve.AddComponent<Rigidbody>();
		Part(valve, "Root", Vector3.zero);
		Part(valve, "End", new Vector3(0, 0, 180));
		valve.AddComponent<PipeSegment>();
		valve.AddComponent<Valve>();
		return valve;
	}

	// A clump sits on the pipe's wall, 4 off its axis.
	static GameObject Clump(string name)
	{
		GameObject clump = Trigger(PlayerLoop.Prefab(name), "clump", 2.5f);
		// The center turns with the clump: rotated 90 degrees about z, the sphere sits 4 along -x
		// from its root.
		clump.GetComponent<SphereCollider>().center = new Vector3(0, 4, 0);
		clump.AddComponent<DestroyPastShip>();
		return clump;
	}

	static GameObject Cell(string tag, float radius)
	{
		GameObject cell = PlayerLoop.Prefab(tag);
		cell.tag = tag;
		cell.AddComponent<Rigidbody>();
		// The Rigidbody is on the cell's root but the trigger is on its body child, so the contact
		// test treats the cell only as a trigger.
		Trigger(Part(cell, "body", Vector3.zero), tag, radius);
		cell.AddComponent<DestroyPastShip>();
		return cell;
	}

	/// <summary>
	/// The parent is set before the position, so the position is a world one; it equals the local
	/// offset here because every parent is unmoved, at the origin with unit scale.
	/// </summary>
	static GameObject Part(GameObject parent, string name, Vector3 position)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = parent.transform;
		part.transform.position = position;
		return part;
	}

	static GameObject Trigger(GameObject go, string tag, float radius)
	{
		go.tag = tag;
		SphereCollider trigger = go.AddComponent<SphereCollider>();
		trigger.radius = radius;
		trigger.isTrigger = true;
		return go;
	}

	static UILabel Label(GameObject parent, string name)
	{
		return Part(parent, name, Vector3.zero).AddComponent<UILabel>();
	}

	static GUIText Text(string name)
	{
		return new GameObject(name).AddComponent<GUIText>();
	}
}
