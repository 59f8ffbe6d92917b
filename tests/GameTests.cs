/*
 * Each test rebuilds the example's scene with Open, which runs one frame so every script's Start
 * has run. The test then drives the game by calling GameManager methods, pressing keys, spawning
 * prefab copies and sending collisions. It checks the texts, PlayerPrefs values, positions and
 * velocities that result. The constructor empties PlayerPrefs, so any saved coins or upgrades a
 * test needs are written before Open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// PlayerPrefs, the scene and GameManager's statics are shared, so all tests are in this one class,
// which runs in order. Each plays the game's scripts in the example's scene.
public class GameTests {
	GamePlay scene;
	GameManager gm;

	public GameTests () {
		// xUnit creates a new instance of the class for each test, so this runs before every test.
		PlayerPrefs.DeleteAll ();
	}

	void Open () {
		scene = new GamePlay ();
		gm = scene.manager;
		GamePlay.Run (GamePlay.FrameTime);
	}

	/// <summary>
	/// The order is coins, fire speed price, fire speed, fire power price, fire power.
	/// </summary>
	string[] Texts () => new[] { gm.diamondscoreText.text, gm.buyBulletSpacing.text, gm.fireSpeedText.text, gm.buyBulletPower.text, gm.bulletPowerText.text };

	/// <summary>
	/// The copy is active at the origin, and its OnEnable has already run.
	/// </summary>
	static GameObject Spawn (GameObject prefab) => Object.Instantiate (prefab, new Vector3 (), Quaternion.identity);

	static string Number (GameObject ball) => ball.GetComponentInChildren<TextMesh> ().text;

	/// <summary>
	/// False only when both the sprite and the collider are off.
	/// </summary>
	static bool Shown (GameObject ball) => ball.GetComponent<SpriteRenderer> ().enabled || ball.GetComponent<CircleCollider2D> ().enabled;

	[Fact]
	public void RoundOpensWithFirstRunDefaults () {
		Open ();
		Assert.Equal (new[] { "0", "10", "1.0  BPS", "10", "0.01  %" }, Texts ());
		Assert.Equal ("0", gm.scoreText.text);
		Assert.False (gm.tapToRestart.activeSelf);
	}

	[Fact]
	public void SavedUpgradesAreKeptOnlyWithinTheirLimits () {
		PlayerPrefs.SetFloat ("firespeed", .1f);
		PlayerPrefs.SetFloat ("firepower", .005f);
		Open ();
		Assert.Equal (new[] { "11.0  BPS", "5  %" }, new[] { gm.fireSpeedText.text, gm.bulletPowerText.text });
		PlayerPrefs.SetFloat ("firespeed", .3f);
		PlayerPrefs.SetFloat ("firepower", 0);
		Open ();
		// The 0.3 and 0 saved before the second Open come back as 0.2 and 0.00001, so out-of-range
		// saves are replaced by the limits.
		Assert.Equal (new[] { .2f, .00001f }, new[] { PlayerPrefs.GetFloat ("firespeed"), PlayerPrefs.GetFloat ("firepower") });
	}

	[Fact]
	public void EachPanelButtonShowsOnlyItsPanel () {
		Open ();
		foreach (var (button, panel) in new[] { ("SpeedBtn", gm.img1), ("PowerBtn", gm.img2), ("OfflineEarning", gm.img3) }) {
			gm.SendMessage (button);
			Assert.Equal (new[] { panel }, new[] { gm.img1, gm.img2, gm.img3 }.Where (o => o.activeSelf));
		}
	}

	[Fact]
	public void SpaceKeyBuysFireSpeedAtRisingPrices () {
		PlayerPrefs.SetInt ("coins", 25);
		Open ();
		Input.Press ("space");
		// The key is down for this single frame. The direct call after it makes a second purchase.
		GamePlay.Run (GamePlay.FrameTime);
		gm.IncreaseFireSpeed ();
		Assert.Equal (new[] { "15", "20", "1.5  BPS", "10", "0.01  %" }, Texts ());
		Assert.Equal (new[] { 15, 20 }, new[] { PlayerPrefs.GetInt ("coins"), PlayerPrefs.GetInt ("firespeedCoin") });
		Assert.Equal (.195f, PlayerPrefs.GetFloat ("firespeed"), 5);
	}

	[Fact]
	public void FirePowerBuysAtRisingPrices () {
		PlayerPrefs.SetInt ("coins", 10);
		Open ();
		gm.IncreaseFirePower ();
		// The asserted 0 coins and price of 20 show that only the first of the two calls could
		// pay.
		gm.IncreaseFirePower ();
		Assert.Equal (new[] { "0", "10", "1.0  BPS", "20", "1.01  %" }, Texts ());
		Assert.Equal (new[] { 0, 20 }, new[] { PlayerPrefs.GetInt ("coins"), PlayerPrefs.GetInt ("firePowerCoin") });
		Assert.Equal (.00101f, PlayerPrefs.GetFloat ("firepower"));
	}

	[Fact]
	public void TapToStartBringsMediumBalls () {
		Open ();
		gm.GameStart ();
		Assert.False (gm.powerUpMenu.activeSelf || gm.tapToStart.activeSelf);
		// 325 frames hold spawns at 3 s and 6 s, which gives two medium balls.
		GamePlay.Run (6.5f);
		Assert.Equal (2, GamePlay.Live ("Medium ball").Length);
	}

	[Fact]
	public void CannonMovesBetweenTheWallsAndFiresAtItsSpacing () {
		PlayerPrefs.SetFloat ("firespeed", .1f);
		Open ();
		// At speed 3, half a second moves the cannon from 0 to -1.5. Two seconds to the right
		// would reach 4.5 but is clamped to 2.6. The bullet range allows one fewer bullet where
		// the barrel's summed float timer falls just short.
		GamePlay.Run (.5f, "left");
		Assert.Equal (-1.5f, scene.cannon.transform.position.x, 3);
		GamePlay.Run (2, "right");
		Assert.Equal (2.6f, scene.cannon.transform.position.x);
		Assert.InRange (GamePlay.Live ("Bullet").Length, 24, 25);
	}

	[Fact]
	public void MediumBallCountsDownAndSplitsInHalves () {
		Open ();
		var ball = Spawn (scene.mediumBall);
		Assert.InRange (int.Parse (Number (ball)), 5, 29);
		ball.GetComponent<MediumEnemy> ().ChangeTextMesh (7);
		GamePlay.Shoot (ball, 6);
		Assert.Equal (new[] { "1", "6" }, new[] { Number (ball), gm.scoreText.text });
		Assert.Empty (GamePlay.Live ("Bullet"));
		GamePlay.Shoot (ball, 1);
		var halves = GamePlay.Live ("Small ball");
		// The halves sit 0.5 to either side of the medium ball's spawn point at the origin.
		Assert.Equal (new[] { -.5f, .5f }, halves.Select (o => o.transform.position.x));
		Assert.Equal (new[] { "3", "3" }, halves.Select (Number));
		Assert.False (Shown (ball));
		// 1.5 s of frames lets any delayed Destroy fall due in Engine.Frame.
		GamePlay.Run (1.5f);
		Assert.Empty (GamePlay.Live ("Medium ball"));
	}

	[Fact]
	public void SmallBallDropsACoinThatTheWheelPicksUp () {
		PlayerPrefs.SetInt ("coins", 5);
		Open ();
		var ball = Spawn (scene.smallBall);
		Assert.InRange (int.Parse (Number (ball)), 5, 19);
		ball.GetComponent<SmallEnemy> ().ChangeSmallTextMesh (2);
		GamePlay.Shoot (ball, 2);
		Assert.False (Shown (ball));
		// Single also checks that exactly one coin dropped. The 5 saved coins plus its value of 10
		// give 15.
		GamePlay.Touch (GamePlay.Live ("Coin").Single (), scene.wheel);
		Assert.Equal ("15", gm.diamondscoreText.text);
		Assert.Equal (15, PlayerPrefs.GetInt ("coins"));
		GamePlay.Run (1.5f);
		Assert.Empty (GamePlay.Live ("Coin").Concat (GamePlay.Live ("Small ball")));
	}

	// Walls: sideways above y 0.5, lifted by 3 below. Floor: aimed inward past the edge, else up 2.5.
	[Theory]
	[InlineData (true, 2.45f, 3)]
	[InlineData (false, 2.6f, 4)]
	public void BallsBounceOffWallsAndFloor (bool medium, float edge, float up) {
		Open ();
		var ball = Spawn (medium ? scene.mediumBall : scene.smallBall);
		var rb = ball.GetComponent<Rigidbody2D> ();
		// Each row gives a position, the object touched and the exact velocity expected after the
		// touch.
		foreach (var (x, y, with, vx, vy) in new (float, float, GameObject, float, float)[] { (-2.6f, .6f, scene.leftWall, 1, 0), (-2.6f, .4f, scene.leftWall, 1, 3), (2.6f, .6f, scene.rightWall, -1, 0), (2.6f, .4f, scene.rightWall, -1, 3), (edge + .01f, -3, scene.floor, -.5f, up), (-edge - .01f, -3, scene.floor, .5f, up) }) {
			ball.transform.position = new Vector3 (x, y, 0);
			GamePlay.Touch (ball, with);
			Assert.Equal ((vx, vy), (rb.velocity.x, rb.velocity.y));
		}
		// Just inside the edge, x is only asserted to fall between -2 and 1.
		ball.transform.position = new Vector3 (edge - .01f, -3, 0);
		GamePlay.Touch (ball, scene.floor);
		Assert.InRange (rb.velocity.x, -2, 1);
		Assert.Equal (2.5f, rb.velocity.y);
	}

	[Fact]
	public void BallOnTheWheelEndsTheRound () {
		Open ();
		gm.GameStart ();
		GamePlay.Run (3.5f);
		GamePlay.Touch (GamePlay.Live ("Medium ball").Single (), scene.wheel);
		Assert.True (gm.tapToRestart.activeSelf);
		Assert.False (gm.fireButton.activeSelf);
		int objects = Engine.objects.Count;
		// If the cannon still moved, 4 s of left would take it to -2.6. An unchanged object count
		// means nothing is spawned or fired after the round ends.
		GamePlay.Run (4, "left");
		Assert.Equal (objects, Engine.objects.Count);
		Assert.Equal (0, scene.cannon.transform.position.x);
	}

	[Fact]
	public void RestartLoadsEitherSceneAndKeepsTheUpgrades () {
		PlayerPrefs.SetInt ("coins", 10);
		Open ();
		gm.IncreaseFirePower ();
		// 200 random restarts: the 70 to 130 range allows an uneven split, and every result must
		// be one of the two scene names.
		var loaded = Enumerable.Range (0, 200).Select (i => { gm.RestartBtn (); return SceneManager.loadedScene; }).ToList ();
		Assert.InRange (loaded.Count (s => s == "GamePlay"), 70, 130);
		Assert.Equal (200, loaded.Count (s => s == "GamePlay" || s == "GamePlay1"));
		// Open rebuilds the scene that LoadScene cleared. The bought fire power is still in
		// PlayerPrefs.
		Open ();
		Assert.Equal (new[] { "0", "10", "1.0  BPS", "20", "1.01  %" }, Texts ());
	}
}
