/*
 * Drives whole levels through the Game, Engine and Scenes helpers: each test loads or builds a
 * scene, adds objects, steps frames or seconds of game time, feeds touches, and asserts on
 * positions, sprites and loaded scenes. Three areas are covered: how the camera zooms and follows
 * the droplet while screen-edge objects and off-screen arrows track it, how teleport gates pass
 * the droplet on in turn, and how the ending scenes move the girlfriend and fade to the credits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The camera and screen edges, teleport gates, endings.</summary>
public class CameraGatesEndingsTests
{
	[Fact]
	public void TheCameraZoomsInFollowsTheDropletAndKeepsEdgesAndArrows()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		Camera cam = Camera.main;
		// Before play the camera shows the whole level at size 25; after Game.Play it has zoomed
		// in to between 9 and 10.
		Assert.Equal(25f, cam.orthographicSize);
		// Placed at x 45, outside the view, so its renderer is off after the first frame and back
		// on once the camera has followed the droplet past x 15.
		GameObject far = Scenes.Make("far", null, null, typeof(SpriteRenderer), typeof(removeifnotrenderedbycamera)).At(45f, 0f);
		GameObject side = Scenes.Make("side", null, null, typeof(Animator), typeof(camerasidecontrols));
		side.GetComponent<camerasidecontrols>().screenEdge = camerasidecontrols.ScreenEdge.RIGHT;
		GameObject offscreen = Scenes.Droplet("Droplet4", 0f, 40f);
		Engine.Frame();
		// A RIGHT side control sits at the right edge of the size-25 view, half the view width,
		// aspect times size, from the centre.
		Assert.Equal(cam.aspect * 25f, side.transform.position.x, 3);
		Assert.False(far.GetComponent<SpriteRenderer>().enabled);

		PlayerControllerM player = Game.Play();
		Assert.True(cam.orthographicSize <= 10f && cam.orthographicSize > 9f);
		Transform left = GameObject.Find("border LEFT").transform, top = GameObject.Find("border TOP").transform;
		Assert.Equal(-cam.aspect * cam.orthographicSize, left.position.x, 3);
		Assert.Equal(cam.orthographicSize, top.position.y, 3);

		Transform arrow = offscreen.GetComponent<InstantiateArrow>().arrow1.transform;
		// The off-screen droplet at y 40 is straight above, so its arrow sits on the height of the
		// camera's Top child.
		Assert.Equal(cam.transform.Find("Top").position.y, arrow.position.y, 3);
		Vector3 toDrop = offscreen.transform.position - player.transform.position;
		// The arrow's z angle is the direction to the droplet plus 270, mod 360, compared to whole
		// degrees: a droplet straight above gives 90 + 270 = 360, which is 0.
		Assert.Equal((Mathf.Atan2(toDrop.y, toDrop.x) * Mathf.Rad2Deg + 270f) % 360f, arrow.eulerAngles.z, 0);

		Engine.Run(2f);
		Assert.True(player.transform.position.x > 15f);
		Assert.Equal(player.transform.position.x, cam.transform.position.x, 0);
		Assert.True(far.GetComponent<SpriteRenderer>().enabled);
		CameraSidesScript corner = Scenes.Make("corner").AddComponent<CameraSidesScript>();
		corner.screenEdge = CameraSidesScript.ScreenEdge.TOPLEFT;
		// A TOPLEFT corner moves to the camera's x minus half the view width.
		corner.rearrangesides();
		Assert.Equal(cam.transform.position.x - cam.aspect * cam.orthographicSize, corner.transform.position.x, 3);

		GameObject first = GameObject.Find("Droplet1");
		// The touch is held until Droplet1 loses its yellow child, and after that its arrow is
		// inactive.
		Scenes.HoldTouchOn(first.transform, () => !first.transform.Find("yellow"));
		Assert.False(first.GetComponent<InstantiateArrow>().arrow1.activeSelf);
		InstantiateArrow marked = Scenes.Make("marked", null, null).AddComponent<InstantiateArrow>();
		marked.arrow = offscreen.GetComponent<InstantiateArrow>().arrow;
		Engine.Frame();
		// Destroying the owner must also remove the arrow it made within two frames; the implicit
		// bool of a destroyed object is false.
		Object.Destroy(marked.gameObject);
		Engine.Frames(2);
		Assert.False(marked.arrow1);

		Camera uiCam = GameObject.FindGameObjectWithTag("UICam").GetComponent<Camera>();
		Scenes.Tap(uiCam.WorldToScreenPoint(Game.Find<Transform>("UICam/paused").position));
		// Tapping the pause button on the UI camera stops the side control's animator.
		Assert.Equal(0f, side.GetComponent<Animator>().speed);
		for (int i = 0; i < 240; i++)
		{
			// 240 frames at 1/60 s is 4 s of holding near the right edge of the 1280 by 720
			// screen, after which the camera has moved to x 40.
			Engine.Touch(0, new Vector2(1270f, 360f), i == 0 ? TouchPhase.Began : TouchPhase.Stationary);
			Engine.Frame();
		}
		Assert.Equal(40f, cam.transform.position.x, 0);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Builds a gate as a trigger sphere with the BlackHole tag, its turn number and exit angle,
	/// and three named sprites so that Colours can tell which one is shown.
	/// </summary>
	static TeleportationGateScript Gate(int no, float x, float y, int angle)
	{
		GameObject gate = Scenes.Make("gate" + no, null, "BlackHole", typeof(SpriteRenderer), typeof(SphereCollider)).At(x, y, 2f);
		gate.GetComponent<Collider>().isTrigger = true;
		TeleportationGateScript script = gate.AddComponent<TeleportationGateScript>();
		script.gateNo = no;
		script.originatingAngle = angle;
		script.green = new Sprite { name = "green" };
		script.red = new Sprite { name = "red" };
		script.blue = new Sprite { name = "blue" };
		return script;
	}

	/// <summary>
	/// One word per gate: the sprite name, with + when its collider is enabled, so "green+ red
	/// blue" means only gate 1 shows green and can be entered.
	/// </summary>
	static string Colours(TeleportationGateScript[] gates) => string.Join(" ", gates.Select(g => g.GetComponent<SpriteRenderer>().sprite.name + (g.GetComponent<Collider>().enabled ? "+" : "")));

	[Fact]
	public void GatesTakeTheDropletToTheNextGateInTurn()
	{
		Game.Reset();
		Engine.AddScene("trianglelevel3scene-r", () =>
		{
			Scenes.Level(3);
			Gate(1, 0f, 12f, 0);
			Gate(2, 0f, -25f, 180);
			Gate(3, -40f, 25f, 270);
		});
		Game.LoadLevel("trianglelevel3scene-r", 0, 3);
		TeleportationGateScript[] gates = Enumerable.Range(1, 3).Select(n => GameObject.Find("gate" + n).GetComponent<TeleportationGateScript>()).ToArray();
		Assert.Equal("green+ red blue", Colours(gates));
		PlayerControllerM player = Game.Play();
		Rigidbody body = player.GetComponent<Rigidbody>();

		// Entering gate i+1 makes the next gate, (i+1) mod 3, the green enterable one, so the
		// colours move one place right each time.
		string[] after = { "blue green+ red", "red blue green+", "green+ red blue" };
		for (int i = 0; i < 3; i++)
		{
			// The droplet shrinks below scale 1 while it is being drawn into the gate.
			Assert.True(Scenes.HoldTouchOn(gates[i].transform, () => player.transform.localScale.x < 1f));
			TeleportationGateScript exit = gates[(i + 1) % 3];
			Engine.Run(1.2f);
			Assert.Equal(Vector3.one, player.transform.localScale);
			float angle = exit.originatingAngle * Mathf.Deg2Rad;
			// The droplet leaves at speed 10 along the exit's angle: gate 2 at 180 degrees gives
			// about (-10, 0, 0), and gate 1 at 0 degrees gives (10, 0, 0).
			Assert.Equal(0f, (body.velocity - new Vector3(10f * Mathf.Cos(angle), 10f * Mathf.Sin(angle), 0f)).magnitude, 3);
			Assert.True((player.transform.position - exit.transform.position).magnitude < 15f);
			Assert.Equal(after[i], Colours(gates));
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData("NormalModeEnding", endingType.EASY, false)]
	[InlineData("UltraNightmareModeEnding", endingType.ULTRANIGHTMARE, true)]
	public void EndingsSpiralAlongThenFadeToTheCredits(string scene, endingType type, bool spiralsOn)
	{
		Game.Reset();
		// The stub's LoadLevel accepts only scenes in the build order, so both must be added.
		Game.AddToBuildOrder(scene, "CreditScreen");
		Engine.AddScene(scene, () =>
		{
			Scenes.Managers();
			GameObject gf = Scenes.Make("girlfriend", null, null, typeof(SpriteRenderer), typeof(TrailRenderer));
			gf.AddComponent<endingPlayerScript>().myType = type;
			GameObject cam = Scenes.Make("Main Camera", null, "MainCamera", typeof(Camera));
			cam.transform.position = new Vector3(0f, 0f, -10f);
			// The overlay starts fully transparent; after 4.5 s its alpha must have risen, which
			// shows the fade has begun.
			Scenes.Make("background other", cam.transform, null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			FollowPlayerGameEndingScript follow = cam.AddComponent<FollowPlayerGameEndingScript>();
			follow.target = follow.gf = gf.transform;
			follow.smoothtimex = follow.smoothtimey = 0.5f;
			follow.maxX = 20f;
		});
		Engine.LoadScene(scene);
		Engine.Run(2f);
		Transform gf = GameObject.Find("girlfriend").transform;
		Assert.Equal(12f, gf.position.x, 0);
		// After 2 s the girlfriend has reached x 12 and moves on a circle of radius 2 in y and z,
		// since y² + z² = 4.
		Assert.Equal(4f, gf.position.y * gf.position.y + gf.position.z * gf.position.z, 2);
		// Her scale follows depth: z = -2 gives (−2 + 2.5) / 2 = 0.25, and z = 2 gives 2.25.
		Assert.Equal((gf.position.z + 2.5f) / 2f, gf.localScale.x, 3);
		Assert.True(Mathf.Abs(Camera.main.transform.position.x - gf.position.x) < 4f);

		Engine.Run(2.5f);
		SpriteRenderer front = GameObject.Find("Main Camera").transform.Find("background other").GetComponent<SpriteRenderer>();
		Assert.True(front.color.a > 0f);
		Engine.Frame();
		// One frame later only the spiralling type still has a scale other than one.
		Assert.Equal(spiralsOn, gf.localScale != Vector3.one);
		Engine.Run(2f);
		Assert.Equal("CreditScreen", Application.loadedLevelName);
	}
}
