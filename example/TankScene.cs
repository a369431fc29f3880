// The engine's part for the tank game: builds scene 0 from the scripts in src/ and plays it on
// input typed on standard input, one line a span: SECONDS, then what is held.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main registers Build as scene 0 and loads it, then plays each input line through Play and prints
/// one status line with Print, so a restart requested by a script also goes through Build.
/// </summary>
public static class TankScene {
	// With the argument "first" the player tank carries firstSript and drives on the arrow keys.
	public static bool keyboardTank;
	/// <summary>
	/// These are the only axis names a line may set, as NAME=VALUE. "_2" names the right stick,
	/// which JobTests uses for firing.
	/// </summary>
	static readonly string[] axisNames = { "Horizontal", "Vertical", "Horizontal_2", "Vertical_2" };
	/// <summary>
	/// These are the only bare words a line may hold. "click" does not stay in Engine.held but
	/// becomes Engine.click.
	/// </summary>
	static readonly string[] buttonNames = { "Boost", "left", "right", "up", "down", "click" };

	/// <summary>
	/// Every object made here joins Engine.Scene through the GameObject constructor. With a parent,
	/// x and y are the offset from it, since localPosition is set after the parent.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null) {
		var obj = new GameObject(name);
		if (parent != null)
			obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	/// <summary>
	/// A box of width by height centred on (x, y) with no Rigidbody2D, so Physics2D.Step never
	/// moves it. Prefab adds a body to the things that do move.
	/// </summary>
	static GameObject Body(string name, float x, float y, float width, float height, string tag, int layer = 0) {
		var obj = Make(name, x, y);
		obj.tag = tag;
		obj.layer = layer;
		obj.AddComponent<Collider2D>().size = new Vector2(width, height);
		return obj;
	}

	// A tank or a bullet out of the running scene: a moving square body that carries script T.
	static T Prefab<T>(string name, float size, string tag, int layer = 0) where T : MonoBehaviour, new() {
		var obj = Body(name, 0, 0, size, size, tag, layer);
		obj.AddComponent<Rigidbody2D>();
		// Engine.Prefab takes the object and its children out of Engine.Scene, so it neither runs
		// nor collides until Instantiate copies it.
		return Engine.Prefab(obj).AddComponent<T>();
	}

	// A gun child with its BulletStarPos at the tip, one unit along the gun.
	static Transform Gun(GameObject tank) => Make("BulletStarPos", 0, 1, Make("Gun", 0, 0, tank.transform).transform).transform;

	/// <summary>
	/// Reads xy as pairs, so Points(-6, 6, 6, 6, 6, -6) gives (-6, 6), (6, 6) and (6, -6). An odd
	/// last number is dropped by the integer division, and the points stay in the scene as plain
	/// objects.
	/// </summary>
	static Transform[] Points(params float[] xy) =>
		Enumerable.Range(0, xy.Length / 2).Select(i => Make("SpawnPoint", xy[2 * i], xy[2 * i + 1]).transform).ToArray();

	/// <summary>
	/// Runs at Engine.Load and again whenever SceneManager.LoadScene(0) is due, after Engine has
	/// dropped the old objects.
	/// </summary>
	public static void Build() {
		var sound = new GameObject("AudioManager");
		var audio = sound.AddComponent<AudioManager>();
		audio.audioSource = sound.AddComponent<AudioSource>();
		audio.playerAudioSource = sound.AddComponent<AudioSource>();
		audio.musicAudioSource = sound.AddComponent<AudioSource>();
		// Each public AudioClip field gets a one-second clip named after the field, so every sound
		// shows up in the log as "sound: " plus that field's name.
		foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(audio, new AudioClip(field.Name, 1));
		// The 600-second clip keeps musicAudioSource.isPlaying true for ten minutes of game time
		// unless something calls Stop.
		audio.musicAudioSource.PlayOneShot(new AudioClip("music", 600));

		var explosion = Engine.Prefab(new GameObject("Explosion"));
		explosion.AddComponent<AutoDestroy>();
		var bullet = Prefab<BulletScript>("Bullet", 0.2f, "Untagged", 1);
		bullet.explosion = explosion;
		var enemyBullet = Prefab<enemyBulletScript>("EnemyBullet", 0.2f, "Untagged", 1);
		enemyBullet.explosion = explosion;
		var enemy = Prefab<enemyScript>("Enemy", 1, "Enemy");
		enemy.BulletStarPos = Gun(enemy.gameObject);
		// Gun returns the tip, so the gun is the tip's parent.
		enemy.gun = enemy.BulletStarPos.parent.gameObject;
		enemy.bullet = enemyBullet.gameObject;
		var enemy2 = Prefab<enemyScript2>("Enemy2", 1, "Enemy");
		enemy2.BulletStarPos = Gun(enemy2.gameObject);
		enemy2.gun = enemy2.BulletStarPos.parent.gameObject;
		// Both enemy kinds share one EnemyBullet prefab.
		enemy2.bullet = enemyBullet.gameObject;

		var player = Body("Player", 0, 0, 1, 1, "Player");
		player.AddComponent<Rigidbody2D>();
		var tip = Gun(player);
		// Only one player script is added. firstSript gets just the gun, as its cabin, and no
		// bullet.
		if (keyboardTank) {
			player.AddComponent<firstSript>().cabin = tip.parent.gameObject;
		} else {
			var tank = player.AddComponent<FloatingPlayer2DController>();
			tank.gun = tip.parent.gameObject;
			tank.BulletStarPos = tip;
			tank.bullet = bullet.gameObject;
		}

		var control = new GameObject("GameControl").AddComponent<GameControl>();
		control.gameOverText = new GameObject("GameOverText");
		// The game-over text and the night layer start hidden, and Print reports them as "hidden"
		// until something calls SetActive(true).
		control.gameOverText.SetActive(false);
		control.nightLayer = new GameObject("NightLayer");
		control.nightLayer.SetActive(false);
		control.gameSticks = new GameObject("GameSticks");
		var clock = new GameObject("Clock");
		clock.AddComponent<Text>();
		// Print reads the Text beside this Clock.
		control.clock = clock.AddComponent<Clock>();
		control.playerTransform = player.transform;
		control.enemyPrefab = enemy.gameObject;
		control.enemyPrefab2 = enemy2.gameObject;
		control.spawnPosArray = Points(-6, 6, 6, 6, 6, -6);
		control.spawnPosArray2 = Points(-6, -6, -6, 0);

		// Walls 21 long and 1 thick at ±10 reach from -10.5 to 10.5, so they meet at the corners
		// and close a field whose inner faces are at ±9.5.
		foreach (var (x, y, width, height) in new[] { (0, 10, 21, 1), (0, -10, 21, 1), (10, 0, 1, 21), (-10, 0, 1, 21) })
			Body("Border", x, y, width, height, "Border");
		// The lake is the only body on layer 2, and the bullets are on layer 1.
		Body("Lake", -3, -3, 2, 2, "Lake", 2);
	}

	/// <summary>
	/// First throws when no object of that name is left in Engine.Scene.
	/// </summary>
	static string Shows(string name) => Engine.Scene.First(o => o.name == name).activeSelf ? "shows" : "hidden";

	static void Print() {
		// Only objects with a Rigidbody2D are listed, which means the player, the enemies and the
		// bullets in play. Prefabs are not in Engine.Scene.
		var bodies = Engine.Scene.Where(o => o.GetComponent<Rigidbody2D>() != null).Select(o => o.name + " " + o.transform.position.toVector2());
		var clock = Engine.Scene.First(o => o.name == "Clock").GetComponent<Text>().text;
		// For example: "1.00s  clock 0:01  night hidden  game over hidden  Player (5.00, -2.50)".
		Console.WriteLine(string.Join("  ", new[] { Time.time.ToString("0.00s", CultureInfo.InvariantCulture), "clock " + clock,
			"night " + Shows("NightLayer"), "game over " + Shows("GameOverText") }.Concat(bodies)));
	}

	// Plays frames for that many seconds of game time.
	public static void Play(float seconds) {
		// Rounds to whole frames: 1 second is 50 frames and 0.98 is 49, while anything under 0.01,
		// or negative, plays none.
		for (int i = 0; i < Math.Round(seconds / Engine.step); i++)
			Engine.Step();
	}

	/// <summary>
	/// The invariant culture reads "0.5" the same under every locale, and NumberStyles.Float also
	/// takes exponents.
	/// </summary>
	static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

	static void Main(string[] args) {
		// This has to be set before Load, because Build reads it.
		keyboardTank = args.Contains("first");
		Engine.Register(0, Build);
		Engine.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Runs of spaces give no empty words.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var axes = new Dictionary<string, float>();
			var held = new HashSet<string>();
			// A line is played only when its first word is a number and each later word is either
			// a known axis as NAME=VALUE with a number or a known button. A repeated name fails
			// TryAdd or Add and rejects the whole line, as does a word with two "=", which fails
			// the button check. For example, "1 Horizontal=1 Boost" plays one second.
			if (words.Length == 0 || !Number(words[0], out var seconds) || !words.Skip(1).All(word => word.Split('=') is [var name, var text]
				? axisNames.Contains(name) && Number(text, out var value) && axes.TryAdd(name, value)
				: buttonNames.Contains(word) && held.Add(word))) {
				Console.WriteLine("cannot read: " + line);
				continue;
			}
			// Input is replaced, not merged: any axis not named goes back to 0 through
			// GetValueOrDefault, and any button not named is released.
			Engine.axes.Clear();
			foreach (var axis in axes)
				Engine.axes[axis.Key] = axis.Value;
			Engine.held.Clear();
			Engine.held.UnionWith(held);
			// Remove returns whether "click" was there. Engine.Step clears Engine.click, so the
			// click lasts only the first frame of the span.
			Engine.click = Engine.held.Remove("click");
			Play(seconds);
			Print();
		}
	}
}
