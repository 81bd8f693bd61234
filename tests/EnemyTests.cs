using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 17: separators, spikes, wallers, random jumpers and spirals, in a level after Play.</summary>
public class EnemyTests
{
	static GameObject Prefab(string name, Action<GameObject> build, params Type[] components) => Engine.MakePrefab(name, go =>
	{
		foreach (Type t in components) go.AddComponent(t);
		build?.Invoke(go);
	});

	static bool WaitFor(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60f && !condition(); i++) Engine.Frame();
		return condition();
	}

	static SeperatorParentScript Separator(SeperatorParentScript.seperatorType type, float x, float y, float scale)
	{
		GameObject piece = Prefab("piece", p =>
		{
			p.GetComponent<Rigidbody>().isKinematic = true;
			Scenes.Make("trail", p.transform, null, typeof(TrailRenderer));
		}, typeof(Rigidbody), typeof(SphereCollider), typeof(Animator), typeof(smallSeperators));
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
		Assert.False(separator.GetComponent<SpriteRenderer>().enabled);
		Rigidbody[] pieces = separator.GetComponentsInChildrenOf<Rigidbody>();
		Assert.Equal(4, pieces.Length);
		Vector3[] places = pieces.Select(p => p.transform.position).ToArray();
		Assert.Contains(new Vector3(-31f, -31f, 0f), places);
		Assert.Equal(2f, pieces[0].transform.lossyScale.x, 3);

		Game.Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		Assert.True(WaitFor(() => pieces.All(p => !p.isKinematic), 3.1f));
		Engine.Frame();
		Assert.All(pieces, p => Assert.Equal(3f, p.velocity.magnitude, 3));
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
		SeperatorParentScript separator = Separator(SeperatorParentScript.seperatorType.DISTANCE, 2f, 2f, 2f);
		Engine.Frames(5);
		SpriteRenderer radius = GameObject.Find("radius(Clone)").GetComponent<SpriteRenderer>();
		Assert.Equal(8f, radius.transform.localScale.x);
		Assert.True(radius.color.g < 1f);
		Transform player = Game.Find<Transform>("Player");
		player.position = new Vector3(20f, 0f, 0f);
		Engine.Frame();
		Assert.Equal(Color.white, radius.color);
		player.position = Vector3.zero;
		Assert.True(WaitFor(() => !radius.enabled, 1f));
		Assert.All(separator.GetComponentsInChildrenOf<Rigidbody>(), p => Assert.False(p.isKinematic));
	}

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
		Engine.IgnoreLayerCollision("Spikey", "Spikey");
		Game.LoadLevel("circlelevel2scene-r");
		GameObject ring = Scenes.Make("ring").At(-30f, 20f, 2f);
		SpawnAndReleaseSpikes_CircleVersion spawner = ring.AddComponent<SpawnAndReleaseSpikes_CircleVersion>();
		spawner.spikesPrefab = SpikePrefab(SpikesScript.spikeType.NORMAL);
		Scenes.Make("wall", null, null, typeof(SphereCollider)).At(-30f, 30f, 4f);
		Engine.Run(1f);
		Assert.Equal(12, ring.transform.childCount);
		SpikesScript up = ring.transform.GetChild(3).GetComponent<SpikesScript>();
		Assert.Equal(90f, up.transform.eulerAngles.z, 0);
		Assert.True((new Vector3(-30f, 22f, 0f) - up.transform.position).magnitude < 0.35f);

		Game.Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		Engine.Run(1.8f);
		Assert.NotEqual(Color.white, up.GetComponent<SpriteRenderer>().color);
		Assert.True(WaitFor(() => up.transform.parent == null, 7f));
		Assert.True(new Vector3(0f, 8f, 0f) == up.GetComponent<Rigidbody>().velocity);
		Assert.True(WaitFor(() => up.transform.parent == ring.transform, 2f));
		Assert.NotNull(GameObject.Find("redParts(Clone)"));
		Assert.Equal(Vector3.zero, up.GetComponent<Rigidbody>().velocity);
		Engine.Run(1.5f);
		Assert.True((new Vector3(-30f, 22f, 0f) - up.transform.position).magnitude < 0.35f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SpikeWallsAndRaycastersLaunchTheirWay()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject wall = Scenes.Make("spikewall").At(-30f, -40f);
		wall.transform.localScale = new Vector3(20f, 1f, 1f);
		SpikesGenerator generator = wall.AddComponent<SpikesGenerator>();
		generator.spike = SpikePrefab(SpikesScript.spikeType.NORMAL);
		generator.setlaunchvelocity = 12f;
		Transform holder = Scenes.Make("holder").transform;
		GameObject raycaster = (GameObject)UnityEngine.Object.Instantiate(SpikePrefab(SpikesScript.spikeType.RAYCASTER), new Vector3(5f, -10f, 0f), Quaternion.Euler(0f, 0f, 90f));
		raycaster.transform.parent = holder;
		Scenes.Make("far wall", null, null, typeof(SphereCollider)).At(5f, 12f, 2f);
		Engine.Frame();
		SpikesScript[] spikes = wall.GetComponentsInChildrenOf<SpikesScript>();
		Assert.Equal(7, spikes.Length);
		Assert.All(spikes, s => Assert.Equal(12f, s.launchVelocity));
		Assert.Equal(4, spikes.Count(s => Mathf.Abs(s.transform.eulerAngles.z - 90f) < 1f));

		Game.Play();
		Assert.True(WaitFor(() => raycaster.transform.parent == null, 1f));
		Assert.True(new Vector3(0f, 8f, 0f) == raycaster.GetComponent<Rigidbody>().velocity);
		Assert.Equal(Color.red, raycaster.GetComponent<SpriteRenderer>().color);
		Assert.Empty(Engine.Exceptions);
	}
}

static class TestTree
{
	/// <summary>The components of that type on the direct children.</summary>
	public static T[] GetComponentsInChildrenOf<T>(this Component root) where T : Component =>
		Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).GetComponent<T>()).Where(c => c != null).ToArray();
	public static T[] GetComponentsInChildrenOf<T>(this GameObject root) where T : Component => root.transform.GetComponentsInChildrenOf<T>();
}
