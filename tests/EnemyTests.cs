/*
 * Builds enemy setups in code (separators, spike rings and walls, wallers, random jumpers and
 * spirals) inside a loaded level and checks how each behaves before Play, after Play and across
 * pauses. The static helpers assemble prefabs and parents with fixed tuning values; the tests then
 * step the engine frame by frame. WaitFor bounds each wait at 60 frames per simulated second. Most
 * tests press StartGame on the level start panel or call Game.Play before expecting motion. They
 * finish by requiring that the engine logged no exceptions. TestTree supplies a lookup that is
 * limited to direct children.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Separators, spikes, wallers, random jumpers and spirals, in a level after Play.</summary>
public class EnemyTests
{
	/// <summary>
	/// Components are added before the build callback runs, so the callback can fetch and tune them
	/// with GetComponent.
	/// </summary>
	static GameObject Prefab(string name, Action<GameObject> build, params Type[] components) => Engine.MakePrefab(name, go =>
	{
		foreach (Type t in components) go.AddComponent(t);
		build?.Invoke(go);
	});

	/// <summary>
	/// Steps at most seconds × 60 frames, stopping early once the condition holds, then checks it
	/// once more. For example, 3.1 s allows up to 186 frames.
	/// </summary>
	static bool WaitFor(Func<bool> condition, float seconds)
	{
		// The loop tests the condition before each frame, so a condition that is already true
		// costs no frames.
		for (int i = 0; i < seconds * 60f && !condition(); i++) Engine.Frame();
		return condition();
	}

	/// <summary>Pauses the game as the pause button does, lets that many frames pass, and resumes.</summary>
	static void PauseFor(int frames)
	{
		followtheplayer cam = Camera.main.GetComponent<followtheplayer>();
		cam.pausegame = true;
		Engine.Frames(frames);
		cam.pausegame = false;
	}

	/// <summary>
	/// A separator block with a kinematic, trailed piece prefab, two per unit of x scale, a
	/// one-second state change and a two-second blink; the radius prefab is only a sprite.
	/// </summary>
	static SeperatorParentScript Separator(SeperatorParentScript.seperatorType type, float x, float y, float scale)
	{
		GameObject piece = Prefab("piece", p =>
		{
			p.GetComponent<Rigidbody>().isKinematic = true;
			Scenes.Make("trail", p.transform, null, typeof(TrailRenderer));
		}, typeof(Rigidbody), typeof(SphereCollider), typeof(Animator), typeof(smallSeperators));
		// The block carries two AudioSources as well as the sprite that is hidden once the pieces
		// exist.
		GameObject block = Scenes.Make("block", null, null, typeof(SpriteRenderer), typeof(AudioSource), typeof(AudioSource)).At(x, y, scale);
		SeperatorParentScript separator = block.AddComponent<SeperatorParentScript>();
		separator.singleSeperator = piece;
		separator.noOfSmallSeperatorsInCurrentXScale = 2;
		separator.statechangetime = 1;
		separator.blinktime = 2;
		separator.myType = type;
		separator.refToRadius = Prefab("radius", null, typeof(SpriteRenderer));
		return separator;
	}

	[Fact]
	public void RandomSeparatorsFlyApartAfterPlayAndComeBackAgain()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		SeperatorParentScript separator = Separator(SeperatorParentScript.seperatorType.RANDOM, -30f, -30f, 4f);
		Engine.Frame();
		// One frame is enough for the block to hide its sprite and spawn its pieces.
		Assert.False(separator.GetComponent<SpriteRenderer>().enabled);
		Rigidbody[] pieces = separator.GetComponentsInChildrenOf<Rigidbody>();
		// With x scale 4 and two pieces per scale unit, four pieces are expected; one sits at
		// (−31, −31), and each has world scale 2.
		Assert.Equal(4, pieces.Length);
		Vector3[] places = pieces.Select(p => p.transform.position).ToArray();
		Assert.Contains(new Vector3(-31f, -31f, 0f), places);
		Assert.Equal(2f, pieces[0].transform.lossyScale.x, 3);

		// Nothing moves until StartGame is pressed on the level start panel.
		Game.Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		// Within 3.1 s all pieces turn non-kinematic; one frame later each must move at speed 3.
		Assert.True(WaitFor(() => pieces.All(p => !p.isKinematic), 3.1f));
		Engine.Frame();
		Assert.All(pieces, p => Assert.Equal(3f, p.velocity.magnitude, 3));
		// The cycle repeats: the pieces turn kinematic again, return to within 0.2 of their first
		// places within a second, and fly apart once more.
		Assert.True(WaitFor(() => pieces.All(p => p.isKinematic), 6f));
		Engine.Run(1f);
		for (int i = 0; i < 4; i++) Assert.True((places[i] - pieces[i].transform.position).magnitude < 0.2f);
		Assert.True(WaitFor(() => pieces.All(p => !p.isKinematic), 3f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DistanceSeparatorsBlinkWhileTheDropletIsNearThenRelease()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		// The block is placed at (2, 2) with scale 2, close to the player, who is moved away and
		// back below.
		SeperatorParentScript separator = Separator(SeperatorParentScript.seperatorType.DISTANCE, 2f, 2f, 2f);
		Engine.Frames(5);
		SpriteRenderer radius = GameObject.Find("radius(Clone)").GetComponent<SpriteRenderer>();
		// The radius sprite is expected at scale 8 for a block scale of 2, and is tinted (green
		// below 1) while the player is near.
		Assert.Equal(8f, radius.transform.localScale.x);
		Assert.True(radius.color.g < 1f);
		Transform player = Game.Find<Transform>("Player");
		// Moving the player to (20, 0) turns the radius plain white.
		player.position = new Vector3(20f, 0f, 0f);
		Engine.Frame();
		Assert.Equal(Color.white, radius.color);
		player.position = Vector3.zero;
		// With the player back at the origin, the radius must hide within a second, and the pieces
		// are then free.
		Assert.True(WaitFor(() => !radius.enabled, 1f));
		Assert.All(separator.GetComponentsInChildrenOf<Rigidbody>(), p => Assert.False(p.isKinematic));
		// 360 frames are six seconds of pause; afterwards the pieces must still come back within
		// six seconds of play.
		PauseFor(360);
		Assert.True(WaitFor(() => separator.GetComponentsInChildrenOf<Rigidbody>().All(p => p.isKinematic), 6f));
	}

	/// <summary>
	/// A spike prefab on the Spikey layer with launch speed 8, white and red tints, particle and
	/// beam prefabs, a half-size collider child, and a ray spawn point 0.6 ahead on local x.
	/// </summary>
	static GameObject SpikePrefab(SpikesScript.spikeType type) => Prefab("spike", spike =>
	{
		spike.layer = LayerMask.NameToLayer("Spikey");
		SpikesScript script = spike.GetComponent<SpikesScript>();
		script.myType = type;
		script.launchVelocity = 8f;
		script.spriteStartColor = Color.white;
		script.spriteRedColor = Color.red;
		script.redParts = Prefab("redParts", null, typeof(ParticleSystem));
		script.trailPart = Prefab("beam", null, typeof(SpriteRenderer));
		GameObject hit = Scenes.Make("spikeCollider", spike.transform, null, typeof(SphereCollider), typeof(spikesChildScript)).At(0f, 0f, 0.5f);
		hit.layer = spike.layer;
		Scenes.Make("raySpawnPoint", spike.transform).At(0.6f, 0f);
	}, typeof(Rigidbody), typeof(SpriteRenderer), typeof(AudioSource), typeof(SpikesScript));

	[Fact]
	public void SpikesRingReddensLaunchesAndComesBackAfterAHit()
	{
		Game.Reset();
		// Collisions between spikes are turned off before the level loads, so neighbouring spikes
		// in a ring cannot hit each other.
		Engine.IgnoreLayerCollision("Spikey", "Spikey");
		Game.LoadLevel("circlelevel2scene-r");
		GameObject ring = Scenes.Make("ring").At(-30f, 20f, 2f);
		SpawnAndReleaseSpikes_CircleVersion spawner = ring.AddComponent<SpawnAndReleaseSpikes_CircleVersion>();
		spawner.spikesPrefab = SpikePrefab(SpikesScript.spikeType.NORMAL);
		SpawnAndReleaseSpikes_CircleVersion bare = Scenes.Make("bare ring").At(30f, 20f, 2f).AddComponent<SpawnAndReleaseSpikes_CircleVersion>();
		bare.spikesPrefab = spawner.spikesPrefab;
		// With zero obstacles per unit, the bare ring must make no spikes at all.
		bare.NoOfObstaclesPerUnit = 0f;
		// A wall 10 units above the ring is the surface the upward spike hits.
		Scenes.Make("wall", null, null, typeof(SphereCollider)).At(-30f, 30f, 4f);
		Engine.Run(1f);
		// Twelve spikes are expected at scale 2. Child 3 points straight up (90°) and sits about 2
		// units above the centre, within 0.35 of (−30, 22).
		Assert.Equal(12, ring.transform.childCount);
		Assert.Equal(0, bare.transform.childCount);
		SpikesScript up = ring.transform.GetChild(3).GetComponent<SpikesScript>();
		Assert.Equal(90f, up.transform.eulerAngles.z, 0);
		Assert.True((new Vector3(-30f, 22f, 0f) - up.transform.position).magnitude < 0.35f);

		Game.Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		Engine.Run(1.8f);
		// 1.8 s after StartGame the upward spike is no longer white: it reddens before launching.
		Assert.NotEqual(Color.white, up.GetComponent<SpriteRenderer>().color);
		// Launching detaches the spike from the ring; it then moves at exactly (0, 8), its
		// launchVelocity along its facing.
		Assert.True(WaitFor(() => up.transform.parent == null, 7f));
		Assert.True(new Vector3(0f, 8f, 0f) == up.GetComponent<Rigidbody>().velocity);
		// After the hit it rejoins the ring within 2 s, leaves a redParts clone and stops dead.
		Assert.True(WaitFor(() => up.transform.parent == ring.transform, 2f));
		Assert.NotNull(GameObject.Find("redParts(Clone)"));
		Assert.Equal(Vector3.zero, up.GetComponent<Rigidbody>().velocity);
		Engine.Run(0.3f);
		// One paused frame mid-return: over the next 10 frames the spike must move less than 0.6,
		// then settle back in its slot within 3 s and launch again within 9 s.
		PauseFor(1);
		Engine.Frame();
		Vector3 returning = up.transform.position;
		Engine.Frames(10);
		Assert.True((up.transform.position - returning).magnitude < 0.6f);
		Assert.True(WaitFor(() => (new Vector3(-30f, 22f, 0f) - up.transform.position).magnitude < 0.35f, 3f));
		Assert.True(WaitFor(() => up.transform.parent == null, 9f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SpikeWallsAndRaycastersLaunchTheirWay()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject wall = Scenes.Make("spikewall").At(-30f, -40f);
		// An x scale of 20 is expected to give seven spikes, four of them facing 90°; every spike
		// takes setlaunchvelocity 12 in place of the prefab's 8.
		wall.transform.localScale = new Vector3(20f, 1f, 1f);
		SpikesGenerator generator = wall.AddComponent<SpikesGenerator>();
		generator.spike = SpikePrefab(SpikesScript.spikeType.NORMAL);
		generator.setlaunchvelocity = 12f;
		Transform holder = Scenes.Make("holder").transform;
		// The raycaster faces up (90°) toward the far wall at (5, 12); it sits under a plain
		// holder, not a generator, so it keeps the prefab speed of 8.
		GameObject raycaster = (GameObject)UnityEngine.Object.Instantiate(SpikePrefab(SpikesScript.spikeType.RAYCASTER), new Vector3(5f, -10f, 0f), Quaternion.Euler(0f, 0f, 90f));
		raycaster.transform.parent = holder;
		Scenes.Make("far wall", null, null, typeof(SphereCollider)).At(5f, 12f, 2f);
		Engine.Frame();
		SpikesScript[] spikes = wall.GetComponentsInChildrenOf<SpikesScript>();
		Assert.Equal(7, spikes.Length);
		Assert.All(spikes, s => Assert.Equal(12f, s.launchVelocity));
		Assert.Equal(4, spikes.Count(s => Mathf.Abs(s.transform.eulerAngles.z - 90f) < 1f));

		Game.Play();
		// A one-frame pause before the launch must not stop it: the raycaster detaches within a
		// second, moving at (0, 8) and coloured red.
		PauseFor(1);
		Assert.True(WaitFor(() => raycaster.transform.parent == null, 1f));
		Assert.True(new Vector3(0f, 8f, 0f) == raycaster.GetComponent<Rigidbody>().velocity);
		Assert.Equal(Color.red, raycaster.GetComponent<SpriteRenderer>().color);
		// A pause after launch must restore the exact launch velocity once play resumes.
		PauseFor(1);
		Engine.Frames(2);
		Assert.True(new Vector3(0f, 8f, 0f) == raycaster.GetComponent<Rigidbody>().velocity);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Builds a waller parent whose prefab has a head point 0.5 and a ray point 0.6 above its
	/// origin. The scale runs between 1 and 3, growing and shrinking at 0.1.
	/// </summary>
	static WallerParent Wallers(WallerScript.waller type, WallerParent.size size, float x, float y, float scale, bool sequenced = false)
	{
		GameObject wallerPrefab = Prefab("waller", w =>
		{
			w.GetComponent<WallerScript>().wallertype = type;
			w.GetComponent<WallerScript>().trailPart = Prefab("beam", null, typeof(SpriteRenderer));
			Scenes.Make("head point", w.transform).At(0f, 0.5f);
			Scenes.Make("ray point", w.transform).At(0f, 0.6f);
		}, typeof(SpriteRenderer), typeof(AudioSource), typeof(WallerScript));
		WallerParent parent = Scenes.Make("wallers").At(x, y, scale).AddComponent<WallerParent>();
		parent.ObjecttoGenerate = wallerPrefab;
		parent.sizeofWaller = size;
		parent.sequencedwaller = sequenced;
		parent.maxscaley = 3f;
		parent.minscaley = 1f;
		parent.speedofincreasing = parent.speedofdecreasing = 0.1f;
		return parent;
	}

	[Fact]
	public void RandomWallersGrowAndShrinkAndTheHeadKeepsOnTop()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		WallerParent parent = Wallers(WallerScript.waller.random, WallerParent.size.small, -40f, -40f, 4f);
		Engine.Frame();
		WallerScript[] walls = parent.GetComponentsInChildrenOf<WallerScript>();
		// A small random set at scale 4 is expected to give eight wallers in pairs facing 0, 270,
		// 180 and 90 degrees, each copying maxscaley 3.
		Assert.Equal(8, walls.Length);
		Assert.Equal(new[] { 0f, 0f, 270f, 270f, 180f, 180f, 90f, 90f }, walls.Select(w => Mathf.Round(w.transform.eulerAngles.z)));
		Assert.All(walls, w => Assert.Equal(3f, w.maxscaley));
		GameObject head = Scenes.Make("head", walls[0].transform, null, typeof(WallerHeadMovement));
		head.GetComponent<WallerHeadMovement>().headpostionObject = walls[0].transform.Find("head point").gameObject;
		// A head created under a waller is moved up to the parent on the next frame, yet still
		// follows that waller's head point.
		Engine.Frame();
		Assert.Same(parent.transform, head.transform.parent);

		// The first waller must reach near full height within 11 s, then shrink back to 1 within a
		// second.
		Assert.True(WaitFor(() => walls[0].transform.localScale.y > 2.9f, 11f));
		Assert.True((head.transform.position - walls[0].transform.Find("head point").position).magnitude < 0.25f);
		Assert.True(WaitFor(() => walls[0].transform.localScale.y <= 1f, 1f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WallersGrowNearTheDropletInSequenceAndInTheirBeam()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		// Both distance-based parents are the same apart from position: the one at the origin is
		// near the player, the one at x = −40 is not.
		WallerParent nearParent = Wallers(WallerScript.waller.distancebased, WallerParent.size.wall, 0f, 0f, 4f);
		WallerParent farParent = Wallers(WallerScript.waller.distancebased, WallerParent.size.wall, -40f, 0f, 4f);
		WallerParent sequenceParent = Wallers(WallerScript.waller.sequenced, WallerParent.size.small, 40f, 40f, 4f, true);
		// A big sequenced set at scale 4 is expected to spawn no wallers at all.
		WallerParent emptySequence = Wallers(WallerScript.waller.sequenced, WallerParent.size.big, 60f, 40f, 4f, true);
		WallerParent beams = Wallers(WallerScript.waller.raycaster, WallerParent.size.wall, 5f, -12f, 4f);
		// The raycaster set is flattened to x scale 4 and has a far wall above it at (4, 20).
		beams.transform.localScale = new Vector3(4f, 1f, 1f);
		Scenes.Make("far wall", null, null, typeof(SphereCollider)).At(4f, 20f, 2f);
		Engine.Frame();
		WallerScript near = nearParent.GetComponentsInChildrenOf<WallerScript>()[0], far = farParent.GetComponentsInChildrenOf<WallerScript>()[0];
		WallerScript[] sequence = sequenceParent.GetComponentsInChildrenOf<WallerScript>();
		Assert.Equal(0, emptySequence.transform.childCount);
		Engine.Run(0.5f);
		Assert.True(near.transform.localScale.y > 1f);
		Assert.Equal(1f, far.transform.localScale.y);
		// In a sequence only the first waller grows in the first half second; the second follows
		// within another second.
		Assert.True(sequence[0].transform.localScale.y > 1f);
		Assert.Equal(1f, sequence[1].transform.localScale.y);
		Engine.Run(1f);
		Assert.True(sequence[1].transform.localScale.y > 1f);

		// The beam waller is the one at 0°. It stays at scale 1 until the player stands in line
		// with it at the same x, then grows within half a second.
		WallerScript beam = beams.GetComponentsInChildrenOf<WallerScript>().First(w => w.transform.eulerAngles.z < 1f);
		Assert.Equal(1f, beam.transform.localScale.y);
		// A beam clone is expected to exist (untagged) before the player is moved.
		Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "beam(Clone)");
		Transform player = Game.Find<Transform>("Player");
		player.position = new Vector3(beam.transform.position.x, 0f, 0f);
		Assert.True(WaitFor(() => beam.transform.localScale.y > 1f, 0.5f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RandomJumpersCrawlTurnAtCornersAndJump()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject cube = Prefab("cube", c =>
		{
			RandomJumperController jumper = c.GetComponent<RandomJumperController>();
			jumper.movingvelocity = 3f;
			jumper.jumpingtime = 1f;
		}, typeof(Rigidbody), typeof(TrailRenderer), typeof(AudioSource), typeof(RandomJumperController));
		// A square of scale 20 is expected to give 16 cubes, each copying jumpervelocity 6; the
		// first four face 0, 180, 270 and 90 degrees.
		RandomJumperSpawner spawner = Scenes.Make("square").At(-40f, 30f, 20f).AddComponent<RandomJumperSpawner>();
		spawner.ObjecttoGenerate = cube;
		spawner.jumpervelocity = 6f;
		Engine.Frame();
		RandomJumperController[] cubes = spawner.GetComponentsInChildrenOf<RandomJumperController>();
		Assert.Equal(16, cubes.Length);
		Assert.All(cubes, c => Assert.Equal(6f, c.jumpvelocity));
		Assert.Equal(new[] { 0f, 180f, 270f, 90f }, cubes.Take(4).Select(c => Mathf.Round(c.transform.eulerAngles.z)));
		// Cube 12 starts crawling in +x, reaches the right position within 2 s turned to 270°, and
		// then moves down (negative y).
		RandomJumperController corner = cubes[12];
		Vector3 start = corner.transform.position;
		Engine.Frame();
		Assert.True(corner.transform.position.x > start.x);
		Assert.True(WaitFor(() => corner.position == RandomJumperController.positionofcube.right, 2f));
		Assert.Equal(270f, corner.transform.eulerAngles.z, 1);
		Engine.Frame();
		Assert.True(corner.GetComponent<Rigidbody>().velocity.y < 0f);
		// Some cube on the top side must jump with y velocity exactly 6 within 5 s.
		Assert.True(WaitFor(() => cubes.Any(c => c.position == RandomJumperController.positionofcube.top && c.GetComponent<Rigidbody>().velocity.y == 6f), 5f));

		// Changing the prefab only affects cubes spawned afterwards; the near square at (0, −3)
		// uses the distance-based kind, and its first cube must jump within 2 s.
		cube.GetComponent<RandomJumperController>().miniontype = RandomJumperController.typeofminion.distancebased;
		RandomJumperSpawner near = Scenes.Make("near square").At(0f, -3f, 10f).AddComponent<RandomJumperSpawner>();
		near.ObjecttoGenerate = cube;
		near.jumpervelocity = 6f;
		Engine.Frame();
		RandomJumperController watcher = near.GetComponentsInChildrenOf<RandomJumperController>()[0];
		Assert.True(WaitFor(() => watcher.GetComponent<Rigidbody>().velocity.y == 6f, 2f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SpiralsSendWavesOfGrowingSpikesThatBurstOnAHit()
	{
		Game.Reset();
		Engine.IgnoreLayerCollision("Spirals", "Spirals");
		// The spike prefab is registered under that resource path before the level loads, so the
		// spiral finds it when it spawns.
		Engine.AddResource("Prefabs/reworked/TriangleWorld/spirals/spiralSpike", Prefab("spiralSpike", spike =>
		{
			spike.layer = LayerMask.NameToLayer("Spirals");
			SpikesInSpiral script = spike.GetComponent<SpikesInSpiral>();
			script.soundofColliding = Prefab("crash", null, typeof(AudioSource));
			script.dieParts = Prefab("dieParts", null, typeof(ParticleSystem));
			Scenes.Make("tip", spike.transform, null, typeof(SphereCollider), typeof(spiralSpikesChildScript)).layer = spike.layer;
		}, typeof(Rigidbody), typeof(SpikesInSpiral)));
		Game.LoadLevel("circlelevel2scene-r");
		SpiralGenerator spiral = Scenes.Make("spiral", null, null, typeof(Animator)).At(-40f, -40f).AddComponent<SpiralGenerator>();
		spiral.numberOfTrianglesInASpiral = 4;
		spiral.startinSpeed = 2f;
		spiral.nextWaveDelay = 1f;
		Engine.Frames(3);
		SpikesInSpiral[] wave = GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<SpikesInSpiral>()).Where(s => s != null).ToArray();
		// Three frames in, one wave of four spikes exists and the animator is on; the second spike
		// moves straight up.
		Assert.Equal(4, wave.Length);
		Assert.True(spiral.GetComponent<Animator>().enabled);
		Vector3[] directions = wave.Select(s => s.GetComponent<Rigidbody>().velocity.normalized).ToArray();
		Assert.True(directions[1] == new Vector3(0f, 1f, 0f) || Vector3.Dot(directions[1], Vector3.up) > 0.99f);
		float size = wave[0].transform.localScale.x, speed = wave[0].GetComponent<Rigidbody>().velocity.magnitude;
		// After 0.9 s the first spike must be larger, faster and no longer on its first heading.
		Engine.Run(0.9f);
		Assert.True(wave[0].transform.localScale.x > size);
		Assert.True(wave[0].GetComponent<Rigidbody>().velocity.magnitude > speed);
		Assert.True(Vector3.Dot(wave[0].GetComponent<Rigidbody>().velocity.normalized, directions[0]) < 0.9999f);
		Engine.Run(0.2f);
		// With nextWaveDelay 1, 1.1 s in, a second wave brings the total to eight.
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.GetComponent<SpikesInSpiral>() != null));

		// A block is placed one unit ahead in x; within two frames the spike must be destroyed and
		// leave crash and dieParts clones.
		Scenes.Make("block", null, null, typeof(SphereCollider)).At(wave[0].transform.position.x + 1f, wave[0].transform.position.y, 2f);
		Engine.Frames(2);
		Assert.False(wave[0]);
		Assert.NotNull(GameObject.Find("crash(Clone)"));
		Assert.NotNull(GameObject.Find("dieParts(Clone)"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EnemiesStopOnPauseAndGoOnAfter()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject cube = Prefab("cube", c => c.GetComponent<RandomJumperController>().movingvelocity = 3f, typeof(Rigidbody), typeof(TrailRenderer), typeof(AudioSource), typeof(RandomJumperController));
		RandomJumperSpawner square = Scenes.Make("square").At(-40f, 30f, 20f).AddComponent<RandomJumperSpawner>();
		square.ObjecttoGenerate = cube;
		SeperatorParentScript separator = Separator(SeperatorParentScript.seperatorType.RANDOM, -30f, -30f, 4f);
		WallerParent wallers = Wallers(WallerScript.waller.sequenced, WallerParent.size.small, 40f, 40f, 4f, true);
		PlayerControllerM player = Game.Play();
		Rigidbody jumper = square.GetComponentsInChildrenOf<Rigidbody>()[0];
		Assert.True(WaitFor(() => separator.GetComponentsInChildrenOf<Rigidbody>().All(p => !p.isKinematic), 3f));
		Rigidbody piece = separator.GetComponentsInChildrenOf<Rigidbody>()[0];
		Transform wall = wallers.transform.GetChild(0);
		// Velocities are captured before the pause; positions and scale are captured after one
		// paused frame, so the pause has already taken hold.
		Vector3 jumperMoving = jumper.velocity, pieceMoving = piece.velocity;

		followtheplayer cam = Camera.main.GetComponent<followtheplayer>();
		cam.pausegame = true;
		Engine.Frame();
		Vector3 jumperAt = jumper.transform.position, pieceAt = piece.transform.position, wallScale = wall.localScale;
		Engine.Run(1f);
		// During a second of pause, the jumper, the piece and the wall scale must not change at
		// all.
		Assert.True(jumperAt == jumper.transform.position && pieceAt == piece.transform.position && wallScale == wall.localScale);

		cam.pausegame = false;
		// Unpausing must restore the exact velocities seen before the pause, and motion resumes.
		Assert.True(jumperMoving == jumper.velocity && pieceMoving == piece.velocity);
		Engine.Run(1f);
		Assert.True(jumperAt != jumper.transform.position && pieceAt != piece.transform.position);
		Assert.Empty(Engine.Exceptions);
	}
}

/// <summary>
/// Unlike Unity's GetComponentsInChildren, this looks only at direct children, never at the root or
/// deeper descendants. Children without a T are skipped.
/// </summary>
static class TestTree
{
	/// <summary>The components of that type on the direct children.</summary>
	public static T[] GetComponentsInChildrenOf<T>(this Component root) where T : Component =>
		Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).GetComponent<T>()).Where(c => c != null).ToArray();
	/// <summary>
	/// The GameObject overload forwards through its transform.
	/// </summary>
	public static T[] GetComponentsInChildrenOf<T>(this GameObject root) where T : Component => root.transform.GetComponentsInChildrenOf<T>();
}
