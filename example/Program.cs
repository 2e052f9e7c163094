/*
 * Drives the game from typed text. Main seeds the random generator and registers both level
 * set-ups through Begin. It then passes each input line to Play and prints the status line that
 * comes back. Play sets the held axes and pressed names on Host, runs the frame count, then sets
 * the axes back to zero. World01 and Apartment build their scenes out of Put, Box, Zone and Walker
 * whenever Host loads that level. Status reads the GameManager, TrashManager and named objects of
 * the live scene, so it expects a GameManager and a Player object to exist.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part: sets up the objects of world01 and apartment in code, then plays typed input
/// lines of the form "FRAMES [AXIS=value ...] [NAME ...]" and prints the game's state after each.
/// </summary>
public static class Game
{
	/// <summary>
	/// Walker hands this one value to both the camera manager and the player, so the two always
	/// agree on it.
	/// </summary>
	const float WorldSize = 60;
	/// <summary>
	/// Status indexes this with game.weekDay, so that value must lie from 0 to 6.
	/// </summary>
	static readonly string[] Days = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };

	static void Main()
	{
		// The seed is fixed, so replaying the same input draws the same random numbers on every
		// run.
		Begin(1);
		string line;
		// Reading stops at end of input. Blank lines and lines whose first character is '#' are
		// skipped, but "  #x" is not, because the check runs on the untrimmed line.
		while ((line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0 && !line.StartsWith("#")) Console.WriteLine(Play(line));
	}

	public static void Begin(int seed)
	{
		UnityEngine.Random.seed = seed;
		// The registration order sets the index that Host passes to OnLevelWasLoaded: world01 is 0
		// and apartment is 1.
		Host.AddLevel("world01", World01);
		Host.AddLevel("apartment", Apartment);
		// Start destroys every object and resets input and time, so calling Begin again starts the
		// game over.
		Host.Start("world01");
	}

	/// <summary>Holds each axis for the frames (an underscore stands for a space) and presses each name in the first.</summary>
	public static string Play(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		List<string> held = new List<string>();
		for (int i = 1; i < words.Length; i++)
		{
			string[] axis = words[i].Split('=');
			// A word without exactly one '=' is a name. It is first tried as a canvas button and
			// otherwise pressed. A press is cleared after the first frame, so it counts for that
			// frame only.
			if (axis.Length != 2) { if (!Click(words[i])) Host.Press(words[i]); continue; }
			// Underscores let one word carry a spaced axis name, so "A_B=2" sets axis "A B".
			held.Add(axis[0].Replace('_', ' '));
			// The invariant culture makes "0.5" parse the same under any locale. A value that is
			// not a number throws FormatException.
			Host.SetAxis(held[held.Count - 1], float.Parse(axis[1], CultureInfo.InvariantCulture));
		}
		Host.Run(int.Parse(words[0]));
		// Held axes go back to 0 after the run, so the next line starts with only its own axes
		// set.
		foreach (string axis in held) Host.SetAxis(axis, 0);
		return Status();
	}

	/// <summary>A button of the item canvas calls its handler, as a click does while the canvas shows.</summary>
	static bool Click(string button)
	{
		// Only a public UIEventHandler method whose name ends in "Button" counts as a button, and
		// it must take no parameters.
		MethodInfo handler = button.EndsWith("Button") ? typeof(UIEventHandler).GetMethod(button) : null;
		if (handler == null) return false;
		GameObject canvas = GameObject.Find("ItemCanvas");
		// The handler runs at once, outside any frame. A button word still returns true while the
		// canvas is hidden or missing, so it is never pressed as input.
		if (canvas && canvas.GetComponent<Canvas>().enabled) handler.Invoke(canvas.GetComponent<UIEventHandler>(), null);
		return true;
	}

	public static string Status()
	{
		GameManager game = UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		TrashManager trash = UnityEngine.Object.FindObjectOfType(typeof(TrashManager)) as TrashManager;
		// Apartment creates no ItemText, so text prints as empty there, and a missing TrashManager
		// prints trash=0.
		GameObject text = GameObject.Find("ItemText");
		Transform player = GameObject.Find("Player").transform;
		// cursor prints "-" when itemCursor is unset or destroyed, and heading is the player's y
		// angle, from 0 to 360.
		return string.Format(CultureInfo.InvariantCulture,
			"{0} {1} player={2} heading={3:F0} cursor={4} text=\"{5}\" kept={6} trash={7} charges={8} credits={9:F1} {10} time={11:F3}",
			Application.loadedLevelName, game.curState, player.position, player.eulerAngles.y,
			game.itemCursor ? game.itemCursor.position.ToString() : "-", text ? text.GetComponent<GUIText>().text : "",
			game.invItems.Count, trash ? trash.trashCount : 0, game.incineratorCharges, game.municipalCredits,
			Days[game.weekDay], game.timeNum);
	}

	static void World01()
	{
		RenderSettings.ambientLight = new Color(1, 1, 1);
		RenderSettings.fogColor = new Color(0.9f, 0.9f, 0.8f);
		RenderSettings.fogDensity = 0.014f;
		// Box takes a centre and a full size. Ground's centre at -0.5 with height 1 puts its top
		// at y=0.
		Box("Ground", "CameraBlock", 0, -0.5f, 0, 80, 1, 80);
		Box("Wall", "CameraBlock", 0, 1, 8, 4, 2, 1);
		Box("Bridge", "SingleCamBlock", -20, 3, 10, 6, 0.5f, 6);
		// Walker must run before the Find("Player") below, because Find sees only objects already
		// made.
		Transform cameraManager = Walker();

		Put("ItemManager", 0, 0, 0).AddComponent<ItemManager>().infoAsset = Resources.Load<TextAsset>("itemInfo");
		GameObject canvas = Put("ItemCanvas", 0, 0, 0);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<UIEventHandler>();
		Put("ItemPreview", 0, 0, 0).AddComponent<GUITexture>().pixelInset = new Rect(20, -900, 256, 256);
		Put("ItemText", 0, 0, 0).AddComponent<GUIText>();
		Put("ItemCursor", 0, -10, 0);

		GameObject trashZones = Put("TrashZones", 0, 0, 0);
		trashZones.tag = "trashZoneHolder";
		Put("TrashZoneWest", -15, 0, -20, trashZones.transform).AddComponent<SphereCollider>().radius = 8;
		Put("TrashZoneEast", 15, 0, -20, trashZones.transform).AddComponent<SphereCollider>().radius = 8;
		Zone("Door", "homeZone", 10, 0, 0, 1.5f);
		Zone("Lookout", "vistaZone", -10, 0, 0, 1.5f);
		Zone("Mud", "muckZone", -10, 0, 10, 2);

		GameObject goal = Put("Goal", 4, 1, -4);
		goal.AddComponent<Renderer>();
		goal.AddComponent<Light>();
		ShapeGoalTemp marker = goal.AddComponent<ShapeGoalTemp>();
		marker.startCol = new Color(1, 0.8f, 0.2f);
		marker.endCol = new Color(0.3f, 0.3f, 1);
		marker.indicator = Put("Indicator", 4, 3, -4, goal.transform).transform;
		marker.indicator.gameObject.AddComponent<Renderer>();

		GameObject person = Put("Character", 6, 0, 6);
		person.AddComponent<CharacterSprites>().cameraManager = cameraManager;
		GameObject look = Put("Sprite", 6, 0.8f, 6, person.transform);
		look.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/char_000/char_000_0");
		look.AddComponent<Animator>();

		Put("Sign", -6, 0, -4).AddComponent<BillboardFaceCamera>().cameraManager = cameraManager;
		// followPlayer gets its target here, once, at set-up time.
		Put("Sea", 0, -2, 0).AddComponent<followPlayer>().target = GameObject.Find("Player").transform;
		Put("Buoy", 20, -1, 20).AddComponent<oceanSwell>().period = 1;
		Put("Windmill", -20, 2, -5).AddComponent<spinInCircles>().speed = 30;
		GameObject hidden = Put("Markers", 0, 0, 20);
		hidden.AddComponent<Renderer>();
		hidden.AddComponent<HideOnGameStart>();
		Put("Marker", 0, 1, 20, hidden.transform).AddComponent<Renderer>();
		// Marker is the only child of Markers, so GetChild(0) gives it, and Flag nests one level
		// deeper.
		Put("Flag", 0, 2, 20, hidden.transform.GetChild(0)).AddComponent<Renderer>();
	}

	static void Apartment()
	{
		// Fog is not set here, and Host never resets RenderSettings, so the fog values from
		// world01 stay in place after a move to this level.
		RenderSettings.ambientLight = new Color(0.8f, 0.7f, 0.6f);
		Box("Floor", "CameraBlock", 0, -0.5f, 0, 20, 1, 20);
		Walker();
		Zone("Door", "homeZone", 0, 0, 5, 1);
	}

	/// <summary>The player, with its wall and floor checks just ahead, and the camera manager with four cameras.</summary>
	static Transform Walker()
	{
		GameObject body = Put("Player", 0, 0, 0);
		body.layer = LayerMask.NameToLayer("Player");
		body.AddComponent<SphereCollider>().radius = 0.3f;
		body.AddComponent<Rigidbody>();
		GameObject rig = Put("CameraManager", 0, 0, 0);
		CameraManager cameras = rig.AddComponent<CameraManager>();
		// The array is filled in order, so cameras[i] is "Camera" + i.
		cameras.cameras = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject cam = Put("Camera" + i, 0, 0, 0, rig.transform);
			cam.AddComponent<Camera>().backgroundColor = new Color(0.6f, 0.8f, 0.8f);
			cameras.cameras[i] = cam.transform;
		}
		cameras.target = body.transform;
		cameras.worldSize = WorldSize;
		cameras.minCamAngle = -0.5f;
		Player player = body.AddComponent<Player>();
		player.speedForward = 4;
		player.worldSize = WorldSize;
		player.cameraManager = rig.transform;
		// The body sits at the origin with no rotation, so these world points are also its local
		// offsets: 0.6 ahead for both checks, with the wall check 0.5 up and the floor check 0.3
		// down.
		player.wallCheck = Put("wallCheck", 0, 0.5f, 0.6f, body.transform).transform;
		player.floorCheck = Put("floorCheck", 0, -0.3f, 0.6f, body.transform).transform;
		return rig.transform;
	}

	static GameObject Put(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		// The position is set before the parent, and the parent setter keeps world position. The
		// coordinates given are therefore world ones: Indicator at (4,3,-4) under Goal at (4,1,-4)
		// ends up with local offset (0,2,0).
		g.transform.parent = parent;
		return g;
	}

	/// <summary>A box collider as large as its scale, on a layer the scripts cast against.</summary>
	static void Box(string name, string layer, float x, float y, float z, float width, float height, float depth)
	{
		GameObject g = Put(name, x, y, z);
		// The scale is the full size. BoxCollider reaches half of it each way from the centre.
		g.transform.localScale = new Vector3(width, height, depth);
		g.layer = LayerMask.NameToLayer(layer);
		g.AddComponent<BoxCollider>();
	}

	/// <summary>A trigger sphere that Player.CheckTriggers finds by its tag.</summary>
	static void Zone(string name, string tag, float x, float y, float z, float radius)
	{
		GameObject g = Put(name, x, y, z);
		g.tag = tag;
		g.layer = LayerMask.NameToLayer("PlayerTrigger");
		SphereCollider trigger = g.AddComponent<SphereCollider>();
		trigger.radius = radius;
		// Setting isTrigger marks the sphere as a trigger rather than a solid collider.
		trigger.isTrigger = true;
	}
}
