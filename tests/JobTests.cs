// One test a job of the tank game, through the scene that example/ builds, then the error paths.
// The stand-in holds static state, so the tests of this one class run one after another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests {
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts from a freshly loaded scene 0
	/// with the steering tank. Output moves to log only after Load, so the music started by Build
	/// is not counted.
	/// </summary>
	public JobTests() {
		TankScene.keyboardTank = false;
		Engine.Register(0, TankScene.Build);
		Engine.Load(0);
		Console.SetOut(log);
	}

	static void Play(float seconds) => TankScene.Play(seconds);

	/// <summary>
	/// Counts whole lines equal to "sound: NAME", as PlayOneShot logs them. Trim drops a "\r" left
	/// by Windows line ends.
	/// </summary>
	int Count(string sound) => log.ToString().Split('\n').Count(line => line.Trim() == "sound: " + sound);

	static GameObject[] All(string name) => Engine.Scene.Where(o => o.name == name).ToArray();

	/// <summary>
	/// Prefabs are out of Engine.Scene, and Kill removes destroyed objects from it, so only live
	/// copies count.
	/// </summary>
	static T[] Enemies<T>() where T : MonoBehaviour => Engine.Scene.Select(o => o.GetComponent<T>()).Where(e => e != null).ToArray();

	static AudioManager Audio => GameObject.Find("AudioManager").GetComponent<AudioManager>();

	static Text Clock => GameObject.Find("Clock").GetComponent<Text>();

	// Beyond the top wall, which takes the enemies' shots.
	static Transform PlayerOutOfReach() {
		var player = GameObject.Find("Player").transform;
		// At (0, 50) the player is far outside the walls at ±10.
		player.position = new Vector3(0, 50, 0);
		return player;
	}

	static float Length(Vector2 v) => MathF.Sqrt(v.x * v.x + v.y * v.y);

	/// <summary>
	/// The prefix "_2" sets the right stick. The values stay until changed, because Engine.Step
	/// never clears Engine.axes.
	/// </summary>
	static void Hold(float horizontal, float vertical, string prefix = "") {
		Engine.axes["Horizontal" + prefix] = horizontal;
		Engine.axes["Vertical" + prefix] = vertical;
	}

	[Fact]
	public void LeftStickDrivesBoostDoublesAndTheEngineSoundsWhileTurning() {
		var player = GameObject.Find("Player");
		var body = player.GetComponent<Rigidbody2D>();
		Hold(1, -0.5f);
		// One second is 50 frames.
		Play(1);
		Assert.Equal(5, body.velocity.x, 2);
		Assert.Equal(-2.5, body.velocity.y, 2);
		var ahead = player.transform.rotation * new Vector3(0, 1, 0);
		// ahead is the tank's local up, and a slope of -0.5 means it points along the stick (1,
		// -0.5).
		Assert.Equal(-0.5, ahead.y / ahead.x, 2);
		Assert.True(Audio.playerAudioSource.isPlaying);
		Assert.True(Count("tankMoveFX") > 0);
		Engine.held.Add("Boost");
		Play(1);
		Assert.Equal(15, body.velocity.x, 2);
		var rotation = player.transform.rotation;
		Hold(1, 0);
		Play(0.1f);
		// After one second along (1, -0.5), a stick of (1, 0) held for 0.1 s leaves the rotation
		// exactly as it was.
		Assert.Equal(rotation, player.transform.rotation);
		Assert.False(Audio.playerAudioSource.isPlaying);
	}

	[Fact]
	public void RightStickFiresFromTheGunTipEveryHalfSecond() {
		Hold(0.5f, -1, "_2");
		// One frame with the right stick at (0.5, -1) fires one bullet at once.
		Engine.Step();
		var bullet = Assert.Single(All("Bullet"));
		var velocity = bullet.GetComponent<Rigidbody2D>().velocity;
		Assert.Equal(10, velocity.x, 2);
		Assert.Equal(-20, velocity.y, 2);
		// The tip is one unit from the player at the origin along (1, -2) / √5, which is (0.447,
		// -0.894).
		Assert.Equal(new Vector2(0.447f, -0.894f).ToString(), bullet.transform.position.toVector2().ToString());
		Play(0.98f);
		// 49 more frames end at 1.00 s, so the shots at 0.02 s and 0.52 s are heard but not the
		// one due at 1.02 s.
		Assert.Equal(2, Count("bulletTankFX"));
	}

	[Fact]
	public void PlayerBulletBlowsUpEnemiesVanishesOnBordersAndOpensTheLake() {
		var lake = GameObject.Find("Lake").AddComponent<Probe>();
		// The right stick at (-1, -1) aims at the lake's box around (-3, -3).
		Hold(-1, -1, "_2");
		Play(0.6f);
		Hold(0, 0, "_2");
		Play(0.5f);
		Assert.Equal(1, lake.hits);
		Assert.Empty(All("Bullet"));
		var enemy = Assert.Single(Enemies<enemyScript>()).transform.position;
		// The spawn points all lie on diagonals at (±6, ±6), so Math.Sign turns the stick straight
		// at the enemy.
		Hold(Math.Sign(enemy.x), Math.Sign(enemy.y), "_2");
		// One frame fires one shot, and the stick is then released.
		Engine.Step();
		Hold(0, 0, "_2");
		Play(0.4f);
		Assert.Empty(Enemies<enemyScript>());
		Assert.Empty(All("Bullet"));
		Assert.Single(All("Explosion"));
		Assert.Equal(1, Count("explosionFX"));
	}

	[Fact]
	public void ExplosionsVanishAfterOneSecond() {
		Engine.Step();
		var prefab = GameControl.instance.enemyPrefab.GetComponent<enemyScript>().bullet.GetComponent<enemyBulletScript>().explosion;
		GameObject.Instantiate(prefab, new Vector3(0, 3, 0), Quaternion.identity);
		// Created after the frame at 0.02 s, the explosion is still there at 0.98 s and gone by
		// 1.04 s, three frames later.
		Play(0.96f);
		Assert.Single(All("Explosion"));
		Play(0.06f);
		Assert.Empty(All("Explosion"));
	}

	[Fact]
	public void EnemiesComeInWavesAtTheSpawnPointsAndAreHandedThePlayer() {
		var player = PlayerOutOfReach();
		Engine.Step();
		var enemy = Assert.Single(Enemies<enemyScript>());
		Assert.Contains(enemy.transform.position, GameControl.instance.spawnPosArray.Select(p => p.position));
		Assert.Same(player, enemy.PlayerPos);
		Play(5.1f);
		Assert.Equal(2, Enemies<enemyScript>().Length);
		while (Enemies<enemyScript2>().Length == 0)
			Engine.Step();
		// The first enemyScript2 arrives between 17 and 25.1 s.
		Assert.InRange(Time.time, 17, 25.1);
		var enemy2 = Enemies<enemyScript2>()[0];
		Assert.Contains(enemy2.transform.position, GameControl.instance.spawnPosArray2.Select(p => p.position));
		Assert.Same(player, enemy2.PlayerPos);
		Play(26.96f);
		Assert.Single(Enemies<enemyScript2>());
		Play(0.1f);
		Assert.Equal(2, Enemies<enemyScript2>().Length);
		// Each spawn of either kind logs spawningFX once.
		Assert.Equal(Enemies<enemyScript>().Length + 2, Count("spawningFX"));
	}

	[Fact]
	public void EnemyTurretsFireAtThePlayerEverySecondAfterTwoSeconds() {
		var player = PlayerOutOfReach();
		Play(2);
		Assert.Equal(0, Count("bulletEnemy1FX"));
		Play(0.1f);
		var shot = Assert.Single(All("EnemyBullet"));
		var velocity = shot.GetComponent<Rigidbody2D>().velocity;
		Vector2 toPlayer = (player.position - shot.transform.position).normalized;
		Assert.Equal(6, Length(velocity), 2);
		// Both sides are formatted to two decimals, so the shot's direction matches the unit
		// vector to the player within rounding.
		Assert.Equal(toPlayer.ToString(), (velocity * (1 / 6f)).ToString());
		Assert.Equal(1, Count("bulletEnemy1FX"));
		Play(1);
		Assert.Equal(2, Count("bulletEnemy1FX"));
		while (Enemies<enemyScript2>().Length == 0)
			Engine.Step();
		Play(2);
		Assert.Equal(0, Count("bulletEnemy2FX"));
		Play(0.1f);
		Assert.Equal(1, Count("bulletEnemy2FX"));
		Assert.Contains(All("EnemyBullet"), b => Math.Abs(Length(b.GetComponent<Rigidbody2D>().velocity) - 3) < 0.01);
		GameObject.Destroy(player.gameObject);
		// Destroy takes effect at the end of this frame, so fired is counted once the player is
		// gone.
		Engine.Step();
		var fired = Count("bulletEnemy1FX") + Count("bulletEnemy2FX");
		Play(2);
		Assert.Equal(fired, Count("bulletEnemy1FX") + Count("bulletEnemy2FX"));
	}

	[Fact]
	public void EnemyBulletKillsThePlayerAndVanishesOnBordersAndEnemies() {
		Engine.Step();
		var bullet = GameControl.instance.enemyPrefab.GetComponent<enemyScript>().bullet;
		var enemy = Enemies<enemyScript>()[0].transform.position;
		// One bullet starts 2 units left of the enemy and flies into it, and the other flies from
		// (7, 0) into the right wall at 9.5.
		foreach (var start in new[] { enemy + new Vector3(-2, 0, 0), new Vector3(7, 0, 0) })
			GameObject.Instantiate(bullet, start, Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
		Play(0.5f);
		Assert.Empty(All("EnemyBullet"));
		Assert.Single(Enemies<enemyScript>());
		Hold(0.01f, 0.01f);
		// A tiny stick keeps the tank moving and its engine sounding until a shot kills it, with 6
		// s as a limit.
		while (GameObject.Find("Player") != null && Time.time < 6)
			Engine.Step();
		Assert.Null(GameObject.Find("Player"));
		Assert.True(GameControl.instance.gameOver);
		Assert.Single(All("Explosion"));
		Assert.Equal(1, Count("explosionFX"));
		Assert.True(Count("tankMoveFX") > 0);
		Assert.False(Audio.playerAudioSource.isPlaying);
	}

	[Fact]
	public void GameOverStopsTheClockMusicSpawningAndNight() {
		Engine.Step();
		GameObject.Destroy(GameObject.Find("Player"));
		GameControl.instance.TankDied();
		var night = false;
		// 50 s covers the 30 to 45 s window in which night would first come.
		while (Time.time < 50) {
			Engine.Step();
			night |= GameControl.instance.nightLayer.activeSelf;
		}
		Assert.False(night);
		Assert.Equal("0:00", Clock.text);
		Assert.True(GameControl.instance.gameOverText.activeSelf);
		Assert.False(GameControl.instance.gameSticks.activeSelf);
		Assert.Equal(1, Count("gameOverFX"));
		Assert.False(Audio.musicAudioSource.isPlaying);
		Assert.Single(Enemies<enemyScript>());
		Assert.Empty(Enemies<enemyScript2>());
	}

	[Fact]
	public void AClickRestartsTheSceneOnlyAfterGameOver() {
		Play(1);
		var control = GameControl.instance;
		Engine.click = true;
		Play(0.1f);
		Assert.Same(control, GameControl.instance);
		Assert.Equal("0:01", Clock.text);
		control.TankDied();
		Engine.click = true;
		// Two frames: the restart requested during the first frame is built at its end.
		Play(0.04f);
		Assert.NotSame(control, GameControl.instance);
		Assert.False(GameControl.instance.gameOver);
		Assert.Equal("0:00", Clock.text);
		Assert.Single(Enemies<enemyScript>());
		Assert.NotNull(GameObject.Find("Player"));
	}

	[Fact]
	public void NightComesBetween30And45SecondsForTenSecondsThenEvery40() {
		PlayerOutOfReach();
		var changes = new List<float>();
		while (Time.time < 100) {
			Engine.Step();
			// Records a time whenever the night state differs from the parity of the changes seen
			// so far. With night first at t, the expected times are t, t+10, t+40 and t+50, and
			// since t ≤ 45 all four fall before 100 s.
			if (GameControl.instance.nightLayer.activeSelf != changes.Count % 2 > 0)
				changes.Add(Time.time);
		}
		Assert.Equal(4, changes.Count);
		Assert.InRange(changes[0], 30, 45.1);
		Assert.Equal(10, changes[1] - changes[0], 1);
		Assert.Equal(40, changes[2] - changes[0], 1);
		Assert.Equal(50, changes[3] - changes[0], 1);
	}

	[Fact]
	public void TheClockShowsMinutesAndSecondsAndStandsStillWhenNotRunning() {
		PlayerOutOfReach();
		// 125 seconds is 2 minutes and 5 seconds.
		Play(125.1f);
		Assert.Equal("2:05", Clock.text);
		var clock = Clock.GetComponent<Clock>();
		clock.Running = false;
		Play(2);
		Assert.Equal("2:05", Clock.text);
		clock.Running = true;
		clock.Reset();
		Engine.Step();
		Assert.Equal("0:00", Clock.text);
	}

	[Fact]
	public void ArrowKeysMoveTheKeyboardTankAndCollisionsAreLogged() {
		TankScene.keyboardTank = true;
		// Load again so that Build adds firstSript, and Load also clears held and axes.
		Engine.Load(0);
		var tank = GameObject.Find("Player").transform;
		var cabin = tank.GetComponent<firstSript>().cabin.transform;
		// Each key held for 10 frames moves the tank one unit, which is 5 units per second, and
		// turns the cabin to the given angle.
		foreach (var (key, x, y, turn) in new[] { ("right", 1f, 0f, 90f), ("up", 1, 1, 0), ("left", 0, 1, -90), ("down", 0, 0, 180) }) {
			Engine.held.Clear();
			Engine.held.Add(key);
			Play(0.2f);
			Assert.Equal(new Vector2(x, y).ToString(), tank.position.toVector2().ToString());
			Assert.Equal(Quaternion.Euler(0, 0, turn), cabin.rotation);
		}
		Assert.DoesNotContain("OnCollisionEnter2D was called", log.ToString());
		Engine.held.Clear();
		Engine.held.Add("right");
		// From x 0, 1.9 s at 5 units per second reaches 9.5, past 9, where the tank's box first
		// meets the right wall's.
		Play(1.9f);
		Assert.Contains("OnCollisionEnter2D was called", log.ToString());
	}

	[Fact]
	public void ToVector2DropsZ() {
		Assert.Equal(new Vector2(1, 2), new Vector3(1, 2, 5).toVector2());
	}

	[Fact]
	public void EmptySpawnArraysSpawnNothingAndTheGameGoesOn() {
		var control = GameObject.Find("GameControl").GetComponent<GameControl>();
		control.spawnPosArray = new Transform[0];
		control.spawnPosArray2 = new Transform[0];
		// This is 1500 frames, ending at 30.00 s.
		Play(30);
		Assert.Empty(Enemies<enemyScript>());
		Assert.Empty(Enemies<enemyScript2>());
		Assert.Equal("0:29", Clock.text);
	}

	[Fact]
	public void WithoutClipsTheGameIsSilentAndTheMusicGoesOnAtGameOver() {
		var audio = Audio;
		foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(audio, null);
		Hold(1, 1);
		Hold(1, 1, "_2");
		Play(1);
		GameControl.instance.TankDied();
		Play(0.1f);
		Assert.NotEmpty(All("Bullet"));
		Assert.DoesNotContain("sound:", log.ToString());
		// The music was started in Build with its own clip, not through a field, so clearing the
		// fields leaves it playing.
		Assert.True(audio.musicAudioSource.isPlaying);
	}
}

// Counts the contacts that its object is told of.
public class Probe : MonoBehaviour {
	public int hits;

	/// <summary>
	/// Engine finds this private method by name through Send.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other) => hits++;
}
