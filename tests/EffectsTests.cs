/*
 * Exercises the small scene scripts against a freshly reset and loaded level: the girlfriend orbit
 * with its delayed start, the rubble field and its sweeper, the drifting background motes, a batch
 * of one-line effects, and the life panel that survives a level change. Each test drives the
 * engine by whole frames or seconds and then asserts on positions, velocities, scales and colours.
 * Pausing always goes through the main camera's followtheplayer.pausegame flag. The All helper
 * finds spawned clones by name, but only among the three tags it searches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The girlfriend's orbit, rubble, the background motes and the small effects.</summary>
public class EffectsTests
{
	/// <summary>
	/// Collects objects with any of the three tags whose name matches exactly, so clones of the
	/// tagged prefabs, such as "stone(Clone)", are found beside untagged ones; an object with any
	/// other tag is missed.
	/// </summary>
	static GameObject[] All(string name) => GameObject.FindGameObjectsWithTag("Untagged").Concat(GameObject.FindGameObjectsWithTag("SimpleRubble")).Concat(GameObject.FindGameObjectsWithTag("DeadlyRubble")).Where(g => g.name == name).ToArray();

	[Fact]
	public void TheGirlfriendOrbitsRubbleIsScatteredAndCleared()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		// The girlfriend starts 30 units left of the origin with a rigidbody, so the test can read
		// the orbit as a velocity as well as an angle.
		GameObject gf = Scenes.Make("gf", null, null, typeof(Rigidbody), typeof(TrailRenderer), typeof(SpriteRenderer)).At(-30f, 0f);
		RotateAroundForever orbit = gf.AddComponent<RotateAroundForever>();
		// The orbit starts disabled; the starter re-enables it after time = 1 s, which is why the
		// angle is still 0 at 0.9 s but positive at 1.4 s.
		orbit.enabled = false;
		orbit.radius = 5f;
		orbit.speed = 2;
		// The face is a child of the girlfriend; its z rotation is later expected to match
		// BallAngle.
		Transform face = Scenes.Make("face", gf.transform, null, typeof(RotateAccordingToGF)).transform;
		EnableAfterATime starter = Scenes.Make("starter").AddComponent<EnableAfterATime>();
		starter.objToEnable = orbit;
		starter.time = 1f;

		RubbleGenerator rubble = Scenes.Make("rubble").AddComponent<RubbleGenerator>();
		rubble.leftpoint = Scenes.Make("l").At(30f, 0f).transform;
		rubble.rightpoint = Scenes.Make("r").At(50f, 0f).transform;
		rubble.toppoint = Scenes.Make("t").At(0f, 20f).transform;
		rubble.downpoint = Scenes.Make("d").At(0f, 0f).transform;
		rubble.rubble = Scenes.Prefab("stone", typeof(SphereCollider));
		rubble.rubble.tag = "SimpleRubble";
		rubble.deadlyrubble = Scenes.Prefab("deadly", typeof(SphereCollider));
		rubble.deadlyrubble.tag = "DeadlyRubble";
		// Ten rubble with three of them deadly: the test expects 10 − 3 = 7 stones and 3 deadly,
		// so the deadly count is taken out of the total, not added to it.
		rubble.noOfRubbletoGenerate = 10;
		rubble.noOfDeadlyRubbletoGenerate = 3;
		Engine.Run(0.9f);
		Assert.Equal(0, orbit.BallAngle);
		Assert.Equal(7, All("stone(Clone)").Length);
		Assert.Equal(3, All("deadly(Clone)").Length);
		// The points span x 30–50 and y 0–20; the expected ranges are inset by one unit on each
		// side (31–49, 1–19).
		Assert.All(All("stone(Clone)"), s => Assert.InRange(s.transform.position.x, 31f, 49f));
		Assert.All(All("stone(Clone)"), s => Assert.InRange(s.transform.position.y, 1f, 19f));

		Engine.Run(0.5f);
		Assert.True(orbit.BallAngle > 0);
		Vector3 v = gf.GetComponent<Rigidbody>().velocity;
		// With radius 5 and speed 2, the rigidbody speed is expected to be 5 to three decimals.
		Assert.Equal(5f, v.magnitude, 3);
		Assert.Equal(orbit.BallAngle, face.eulerAngles.z, 0);
		// While pausegame is set, the angle must hold still and the velocity must be exactly zero,
		// not merely small.
		Camera.main.GetComponent<followtheplayer>().pausegame = true;
		int paused = orbit.BallAngle;
		Engine.Run(0.5f);
		Assert.Equal(paused, orbit.BallAngle);
		Assert.True(Vector3.zero == gf.GetComponent<Rigidbody>().velocity);
		Camera.main.GetComponent<followtheplayer>().pausegame = false;
		// Reversing makes the angle fall; within 0.2 s it must drop below the value held during
		// the pause.
		orbit.ReverseOrientation();
		Engine.Run(0.2f);
		Assert.True(orbit.BallAngle < paused);

		GameObject stone = All("stone(Clone)")[0];
		GameObject sweeper = Scenes.Make("sweeper", null, null, typeof(Rigidbody), typeof(SphereCollider), typeof(RubbleDestroyer));
		sweeper.transform.position = stone.transform.position;
		// Unity destroys objects at the end of the frame, so one frame must pass before the stone
		// reads as gone; Assert.False relies on Unity's overloaded bool for destroyed objects.
		Engine.Frame();
		Assert.False(stone);
		// The sweeper itself is expected to be gone within a second, even with nothing else to
		// hit.
		Engine.Run(1f);
		Assert.False(sweeper);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BackgroundMotesDriftInFromTheirEdgeAndBurstOnAContact(bool difficultyScreen)
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject parts = Scenes.Prefab("motebits", typeof(ParticleSystem));
		// Motes on backParticles ignore each other, so the rock placed later is the only contact
		// that can burst one.
		Engine.IgnoreLayerCollision("backParticles", "backParticles");
		GameObject mote = Engine.MakePrefab("mote", m =>
		{
			m.layer = LayerMask.NameToLayer("backParticles");
			m.AddComponent<Rigidbody>();
			m.AddComponent<TrailRenderer>();
			m.AddComponent<SphereCollider>();
			// The same mote prefab gets one of two scripts, chosen by the theory flag; both expose
			// blackParts and mySide.
			if (difficultyScreen) m.AddComponent<BGParticleDifficultyLevel>().blackParts = parts;
			else m.AddComponent<BlackParticlesScript>().blackParts = parts;
		});
		AnimateBackground background = Scenes.Make("background").AddComponent<AnimateBackground>();
		background.particlesPrefab = mote;
		background.isDifficulyLevel = difficultyScreen;
		// The four walls bound a box from −100 to −60 on both axes, far from the level; motes must
		// stay within one unit of it.
		background.leftWall = Scenes.Make("lw").At(-100f, 0f).transform;
		background.rightWall = Scenes.Make("rw").At(-60f, 0f).transform;
		background.bottomWall = Scenes.Make("bw").At(0f, -100f).transform;
		background.topWall = Scenes.Make("tw").At(0f, -60f).transform;
		Engine.Run(2f);
		GameObject[] motes = All("mote(Clone)");
		Assert.True(motes.Length > 3);
		foreach (GameObject m in motes)
		{
			Vector3 p = m.transform.position, v = m.GetComponent<Rigidbody>().velocity;
			Assert.InRange(p.x, -101f, -59f);
			Assert.InRange(p.y, -101f, -59f);
			// The scale range depends on the screen: 2–3 on the difficulty screen, 0.4–0.6
			// otherwise.
			Assert.InRange(m.transform.localScale.x, difficultyScreen ? 2f : 0.4f, difficultyScreen ? 3f : 0.6f);
			string side = difficultyScreen ? m.GetComponent<BGParticleDifficultyLevel>().mySide.ToString() : m.GetComponent<BlackParticlesScript>().mySide.ToString();
			// Inward means toward the box: a TOP mote must move down (−v.y > 0), BOTTOM up, LEFT
			// right, anything else left. A mote with zero velocity also passes.
			float inward = side == "TOP" ? -v.y : side == "BOTTOM" ? v.y : side == "LEFT" ? v.x : -v.x;
			Assert.True(inward > 0f || v == Vector3.zero);
		}
		Camera.main.GetComponent<followtheplayer>().pausegame = true;
		// No new motes may appear while paused.
		int before = All("mote(Clone)").Length;
		Engine.Run(1f);
		Assert.Equal(before, All("mote(Clone)").Length);

		GameObject first = motes[0];
		float size = first.transform.localScale.x;
		Scenes.Make("rock", null, null, typeof(SphereCollider)).transform.position = first.transform.position;
		Engine.Frame();
		Assert.False(first);
		// The burst is expected to carry the mote's size: some motebits clone must have a
		// startSize within 1e-4 of the destroyed mote's x scale.
		Assert.Contains(All("motebits(Clone)"), b => Mathf.Abs(b.GetComponent<ParticleSystem>().startSize - size) < 1e-4f);
	}

	[Fact]
	public void SmallEffectsDoWhatTheirCodeSays()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		Text tip = Scenes.Make("tip", null, null, typeof(Text)).GetComponent<Text>();
		tip.gameObject.AddComponent<RandomTextEachTimeAndEveryFewSeconds>().allTheTextsToDisplay = new[] { "one", "two", "three" };
		GameObject tilt = Scenes.Make("tilt", null, null, typeof(RectTransform), typeof(Tilt));
		Animator late = Scenes.Make("late", null, null, typeof(Animator)).GetComponent<Animator>();
		late.gameObject.AddComponent<AnimatorStartTime>().timetostartAnimation = 1f;
		// The pulse starts at scale 3; the loop expects it to swing below 2.11 and back above
		// 2.89.
		Transform pulse = Scenes.Make("pulse", null, null, typeof(scaleupdown)).At(0f, 50f, 3f).transform;
		ParticleSystem sparkle = Scenes.Make("sparkle", null, null, typeof(ParticleSystem), typeof(ParticlePause)).GetComponent<ParticleSystem>();
		Animationcontrolscript control = Scenes.Make("control").AddComponent<Animationcontrolscript>();
		control.Animationprefabs = new[] { late.transform };
		PlaySound sound = Scenes.Make("sound", null, null, typeof(AudioSource), typeof(PlaySound)).GetComponent<PlaySound>();
		Light2DEmitter light = Scenes.Make("light", null, null, typeof(Light2DEmitter), typeof(lightordercontrolscript)).GetComponent<Light2DEmitter>();
		GameObject doomed = Scenes.Make("doomed", null, null, typeof(deleteaftertime));
		GameObject heart = Scenes.Make("heart", null, null, typeof(healthscript));
		GameObject splash = Scenes.Make("splash", null, null, typeof(SpriteRenderer), typeof(PlayerDeadSplash));
		splash.GetComponent<PlayerDeadSplash>().splashimages = new[] { new Sprite { name = "a" }, new Sprite { name = "b" }, new Sprite { name = "c" } };
		// The tilt target is expected at acceleration × 80 on each axis: 0.5 gives 40 and −0.25
		// gives −20.
		Input.acceleration = new Vector3(0.5f, -0.25f, 0f);
		Engine.Frame();

		Assert.Contains(tip.text, new[] { "one", "two", "three" });
		// After one frame the tip is almost transparent and, by 121 frames, fully opaque, so it
		// fades in.
		Assert.True(tip.color.a < 0.05f);
		// The animator is off at first; timetostartAnimation = 1 s means it must be on after the
		// 120-frame loop.
		Assert.False(late.enabled);
		Assert.Contains(splash.GetComponent<SpriteRenderer>().sprite.name, new[] { "a", "b", "c" });
		Assert.Equal(10000, light.lightMaterial.renderQueue);
		sound.playSound(0);
		Assert.Equal(0.1f, sound.GetComponent<AudioSource>().volume);
		Assert.True(sound.GetComponent<AudioSource>().isPlaying);
		// removemeself only takes effect after a frame, hence the Engine.Frame before the check.
		heart.GetComponent<healthscript>().removemeself();
		Engine.Frame();
		Assert.False(heart);
		Flip flip = Scenes.Make("flip", null, null, typeof(Flip)).GetComponent<Flip>();
		flip.flipVertical();
		Assert.Equal(-1f, flip.transform.localScale.y);

		// smallest starts at the initial scale 3. Frames up to 60 count as 0 for largest, so the
		// starting scale of 3 cannot pass the upper check by itself.
		float smallest = 3f, largest = 0f;
		for (int i = 0; i < 120; i++)
		{
			Engine.Frame();
			smallest = Mathf.Min(smallest, pulse.localScale.x);
			largest = Mathf.Max(largest, i > 60 ? pulse.localScale.x : 0f);
		}
		Assert.True(smallest < 2.11f && largest > 2.89f);
		Assert.Equal(1f, tip.color.a, 1);
		Assert.Equal(40f, tilt.transform.localPosition.x, 0);
		Assert.Equal(-20f, tilt.transform.localPosition.y, 0);
		Assert.True(late.enabled);
		Assert.False(doomed);
		// Stopping and playing change the speed of every listed animator at once, with no frame
		// needed.
		control.stopanimations();
		Assert.Equal(0f, late.speed);
		control.playanimations();
		Assert.Equal(1f, late.speed);
		// The particle system must pause and resume as soon as the flag changes, with no frame in
		// between.
		Camera.main.GetComponent<followtheplayer>().pausegame = true;
		Assert.True(sparkle.isPaused);
		Camera.main.GetComponent<followtheplayer>().pausegame = false;
		Assert.True(sparkle.isPlaying);

		string first = tip.text;
		// The text is picked from three values and may repeat, so the loop allows up to 60
		// one-second runs until it differs.
		for (int i = 0; i < 60 && tip.text == first; i++) Engine.Run(1f);
		Assert.NotEqual(first, tip.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SingleInstanceMakesItsPrefabOnceAndKeepsIt()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject panel = GameObject.FindGameObjectWithTag("LifePanel");
		// After loading, the panel exists but no object named LifePanelSpawner is left behind.
		Assert.Null(GameObject.Find("LifePanelSpawner"));
		Game.LoadLevel("circlelevel3scene-r");
		// Loading the next level must keep the very same panel object and must not make a second
		// one.
		Assert.Same(panel, GameObject.FindGameObjectWithTag("LifePanel"));
		Assert.Single(GameObject.FindGameObjectsWithTag("LifePanel"));
	}
}
