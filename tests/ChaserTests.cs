/*
 * Tests the enemies that chase the droplet and the eyes that watch it, using the circle level 2
 * scene with the droplet at the origin. Each test builds an enemy object by hand, sets the fields
 * its script reads, runs game time and checks velocities, outer-circle colours and speeds. Contact
 * with the droplet is detected through the heart animator's removehealth flag, and after it each
 * test checks that a chaser starts again from its base speed and speeds up at the expected rate.
 */
using UnityEngine;
using Xunit;

/// <summary>Chasers, movers and the eyes that track the droplet.</summary>
public class ChaserTests
{
	/// <summary>
	/// The outer circle shows Red while chasing and Purple when not.
	/// </summary>
	static readonly Color Purple = new Color(0.5f, 0f, 1f), Red = Color.red;

	/// <summary>An enemy body with its children: 0 particles, 1 eye, 2 outer circle, 3 ray point; the caller adds child 4.</summary>
	static GameObject Enemy(string name, float x, float y, System.Type eyeScript)
	{
		GameObject enemy = Scenes.Make(name, null, null, typeof(Rigidbody), typeof(SphereCollider), typeof(TrailRenderer), typeof(AudioSource), typeof(AudioSource)).At(x, y);
		Scenes.Make("parts", enemy.transform, null, typeof(ParticleSystem));
		Scenes.Make("eye", enemy.transform, null, eyeScript);
		Scenes.Make("outer", enemy.transform, null, typeof(SpriteRenderer));
		Scenes.Make("raypoint", enemy.transform);
		return enemy;
	}

	static followingEnemy Follower(float x, float y)
	{
		GameObject enemy = Enemy("follower", x, y, typeof(KeepTrackofPlayerFollowingEnemy));
		Scenes.Make("trail", enemy.transform, null, typeof(TrailRenderer));
		followingEnemy chase = enemy.AddComponent<followingEnemy>();
		chase.speedofenemy = 4f;
		chase.followspeedincrement = 0.5f;
		chase.spritePurpleColor = Purple;
		chase.spriteRedColor = Red;
		// With the stub's layers, Obstacles gets a new number from 8 up, and the mask is the
		// single bit for it.
		chase.layers = LayerMask.GetMask("Obstacles");
		chase.raypoint = enemy.transform.Find("raypoint");
		chase.outercircle = enemy.transform.Find("outer").gameObject;
		chase.trail = enemy.transform.Find("trail");
		return chase;
	}

	static Color Outer(Component enemy) => enemy.transform.Find("outer").GetComponent<SpriteRenderer>().color;

	[Fact]
	public void FollowersChaseTheDropletFasterAndResetOnContact()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject mover = Scenes.Make("mover", null, null, typeof(Rigidbody), typeof(TrailRenderer), typeof(AudioSource)).At(-30f, -30f);
		Scenes.Make("spark", mover.transform, null, typeof(ParticleSystem));
		mover.AddComponent<movingEnemyScript>().speedofenemy = 6f;
		followingEnemy chase = Follower(0f, 8f);
		Engine.Run(0.8f);
		Rigidbody moverBody = mover.GetComponent<Rigidbody>();
		Assert.Equal(6f, moverBody.velocity.magnitude, 3);
		// The mover faces its heading, measured in 0 to 360: a velocity pointing along -x would
		// give 180.
		Assert.Equal((Mathf.Atan2(moverBody.velocity.y, moverBody.velocity.x) * Mathf.Rad2Deg + 360f) % 360f, mover.transform.eulerAngles.z, 1);
		// Speed cut to a third, 2, must be back to 6 within 0.6 s.
		moverBody.velocity = moverBody.velocity / 3f;
		Engine.Run(0.6f);
		Assert.Equal(6f, moverBody.velocity.magnitude, 3);

		Assert.Equal(Red, Outer(chase));
		Vector3 toPlayer = -chase.transform.position.normalized;
		// The direction to the droplet at the origin is minus the follower's position, so a dot
		// product above 0.99 means it is heading almost straight at the droplet.
		Assert.True(Vector3.Dot(chase.GetComponent<Rigidbody>().velocity.normalized, toPlayer) > 0.99f);
		Assert.True(chase.speedofenemy > 4f);

		Animator heart = Game.Find<Animator>("UICam/circle-2");
		// Up to 300 frames, 5 s, for the follower to reach the droplet and take a heart.
		for (int i = 0; i < 300 && !heart.GetBool("removehealth"); i++) Engine.Frame();
		Assert.True(heart.GetBool("removehealth"));
		Assert.True(chase.speedofenemy <= 4f + chase.followspeedincrement);
		Assert.Equal(Purple, Outer(chase));
		// At one increment every quarter second, 2 s adds 8 × 0.5 = 4; the bound of 9 increments
		// allows one extra, while two chase loops running at once would add about 16 increments
		// and fail.
		Assert.True(SpeedGainedInTheNextChase(chase, () => chase.speedofenemy) <= 9 * chase.followspeedincrement);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>After a death, waits for the chaser to chase again and gives its speed gained in the next 2 s: one chase
	/// loop speeds it up one increment a quarter second.</summary>
	static float SpeedGainedInTheNextChase(Component chase, System.Func<float> speed)
	{
		// Waits up to 300 frames for the outer circle to turn red again, the sign of a new chase.
		for (int i = 0; i < 300 && Outer(chase) != Red; i++) Engine.Frame();
		float chasing = speed();
		Engine.Run(2f);
		return speed() - chasing;
	}

	[Fact]
	public void AnObstacleBetweenResetsTheChase()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		followingEnemy chase = Follower(0f, 9f);
		Engine.Run(0.6f);
		Assert.Equal(Red, Outer(chase));
		// A sphere on the Obstacles layer at y 4, between the follower at y 9 and the droplet at
		// the origin.
		GameObject wall = Scenes.Make("wall", null, null, typeof(SphereCollider)).At(0f, 4f, 2f);
		wall.layer = LayerMask.NameToLayer("Obstacles");
		Engine.Frame();
		Assert.Equal(Purple, Outer(chase));
		// One frame after the wall appears, the speed is back exactly at its base of 4.
		Assert.Equal(4f, chase.speedofenemy);
	}

	[Fact]
	public void ThePursuerSwitchesToItsFastTrailAndRate()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject enemy = Enemy("pursuer", 0f, 10.5f, typeof(KeepTrackofPlayerTrianglePersuer));
		Animator animator = Scenes.Make("anim", enemy.transform, null, typeof(Animator), typeof(AudioSource)).GetComponent<Animator>();
		animator.gameObject.AddComponent<SetSampleRate>().sampleRate = 120f;
		GameObject fast = Scenes.Make("TrailFast", enemy.transform, null, typeof(TrailRenderer));
		fast.SetActive(false);
		GameObject slow = Scenes.Make("TrailSlow", enemy.transform, null, typeof(TrailRenderer));
		GameObject dot = Scenes.Make("dot", enemy.transform);
		animator.gameObject.AddComponent<SetAudioPitch>();
		PersuerTriangleWorld chase = enemy.AddComponent<PersuerTriangleWorld>();
		chase.speedofenemy = 4f;
		chase.followspeedincrement = 0.5f;
		chase.spritePurpleColor = Purple;
		chase.spriteRedColor = Red;
		chase.raypoint = enemy.transform.Find("raypoint");
		chase.outercircle = enemy.transform.Find("outer").gameObject;
		chase.trail = slow.transform;
		chase.TrailFast = fast.transform;
		chase.TrailSlow = slow.transform;
		chase.dot = dot.transform;
		Engine.Frame();
		// With a sample rate of 120, the animator speed and the audio pitch are both expected to
		// be 2 after one frame.
		Assert.Equal(2f, animator.speed);
		Assert.Equal(2f, animator.GetComponent<AudioSource>().pitch);

		Engine.Run(1f);
		Assert.Equal(Red, Outer(chase));
		// While chasing, the fast trail replaces the slow one, the animator runs at 5 and the dot
		// grows to scale 4.
		Assert.True(fast.activeSelf && !slow.activeSelf);
		Assert.Equal(5f, animator.speed);
		Assert.Equal(4f, dot.transform.localScale.x);

		Animator heart = Game.Find<Animator>("UICam/circle-2");
		for (int i = 0; i < 300 && !heart.GetBool("removehealth"); i++) Engine.Frame();
		Assert.Equal(Purple, Outer(chase));
		Assert.True(SpeedGainedInTheNextChase(chase, () => chase.speedofenemy) <= 9 * chase.followspeedincrement);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EyesTurnToTheDropletInQuarterTurnsAndThePupilLooks()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject eye = Scenes.Make("eye").At(-10f, 0f);
		KeepTrackOfPlayer track = eye.AddComponent<KeepTrackOfPlayer>();
		Transform holder = Scenes.Make("holder", Scenes.Make("socket", eye.transform).transform).transform;
		GameObject pupil = Scenes.Make("pupil", holder, null, typeof(ObstacleEyeBallScript));
		eye.transform.parent = Scenes.Make("base").transform;
		Engine.Run(1f);
		Assert.True(track.IsNearPlayer);
		// The eye at (-10, 0) is expected to snap its angle to 90; at (0, -10) it snaps to 180,
		// and at (3, 3) to 0, always a whole quarter turn.
		Assert.Equal(90f, track.EyeyBallAngle);
		Assert.Equal(90f, eye.transform.eulerAngles.z, 0);
		// The pupil sits 0.5 from its holder, on the side toward the droplet: here the droplet is
		// to the right, so the pupil is at larger x.
		Assert.Equal(0.5f, pupil.transform.localPosition.magnitude, 3);
		Assert.True(pupil.transform.position.x > eye.transform.position.x);

		eye.transform.position = new Vector3(0f, -10f, 0f);
		Engine.Run(1f);
		Assert.Equal(180f, track.EyeyBallAngle);
		Assert.Equal(180f, eye.transform.eulerAngles.z, 0);

		eye.transform.position = new Vector3(3f, 3f, 0f);
		Engine.Run(1f);
		Assert.Equal(0f, track.EyeyBallAngle);
		// A cosine of 1 accepts a z angle of either 0 or 360.
		Assert.Equal(1f, Mathf.Cos(eye.transform.eulerAngles.z * Mathf.Deg2Rad), 3);
		Vector3 look = pupil.transform.position - eye.transform.position;
		Assert.True(look.x < 0f && look.y < 0f);

		eye.transform.position = new Vector3(0f, -30f, 0f);
		// At (0, -30) the eye is too far away, and a single frame is enough for it to stop
		// counting as near.
		Engine.Frame();
		Assert.False(track.IsNearPlayer);
	}
}
