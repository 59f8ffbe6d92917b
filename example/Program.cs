// The start: builds the scene, plays one round and prints what it shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The GamePlay constructor empties Engine.objects, then builds every object, so nothing from an
// earlier scene stays live.
var scene = new GamePlay ();
var gm = scene.manager;
// Prints the step, then the GameManager texts, then the names of the panels and buttons whose own
// object is active. Each of these fields holds an object named after the field, because that is
// how GamePlay fills them.
void Show (string step) {
	var shown = new[] { gm.img1, gm.img2, gm.img3, gm.powerUpMenu, gm.tapToStart, gm.tapToRestart, gm.fireButton }.Where (o => o.activeSelf).Select (o => o.name);
	Console.WriteLine ($"{step}\n    score {gm.scoreText.text} | coins {gm.diamondscoreText.text} | {gm.fireSpeedText.text} (price {gm.buyBulletSpacing.text}) | {gm.bulletPowerText.text} (price {gm.buyBulletPower.text}) | shown: {string.Join (" ", shown)}");
}
string Ball (GameObject ball) {
	var v = ball.GetComponent<Rigidbody2D> ().velocity;
	// The number comes from the TextMesh on the ball's child. "hidden" is added only while the
	// ball's SpriteRenderer is disabled.
	return $"{ball.name} at x {ball.transform.position.x:0.##}, number {ball.GetComponentInChildren<TextMesh> ().text}, velocity ({v.x}, {v.y}){(ball.GetComponent<SpriteRenderer> ().enabled ? "" : ", hidden")}";
}
// The ball is placed before the collision is sent, so its scripts see that position. The velocity
// it ends with is then printed.
void Bounce (GameObject ball, float x, float y, GameObject with) {
	ball.transform.position = new Vector3 (x, y, 0);
	GamePlay.Touch (ball, with);
	Console.WriteLine ($"   {with.name} at y {y}: {Ball (ball)}");
}

// One frame runs Start on every active script before any button or key reaches them.
GamePlay.Run (GamePlay.FrameTime);
Show ("The round opens");
foreach (string button in new[] { "SpeedBtn", "PowerBtn", "OfflineEarning" }) {
	// SendMessage finds methods by name through reflection, public or not. A button name that no
	// script defines does nothing.
	gm.SendMessage (button);
	Show (button);
}
gm.IncreaseFireSpeed ();
gm.IncreaseFirePower ();
Show ("Both upgrades with too few coins: nothing changes");
gm.GameStart ();
Show ("Tap to start");
// At 0.02 s a frame this is 175 frames. With the generator's 3 s spawn time, one spawn falls
// inside it.
GamePlay.Run (3.5f);
var medium = GamePlay.Live ("Medium ball").First ();
Console.WriteLine ($"    3.5 s later: {Ball (medium)}");
foreach (string key in new[] { "right", "left", "left" }) {
	int bullets = GamePlay.Live ("Bullet").Length;
	// Run presses the key again on each frame, because the stub clears pressed keys after every
	// frame. At speed 3 the cannon tries to move 3 units each second, but it is clamped at ±2.6:
	// right goes 0 to 2.6, then left to -0.4, then left to -2.6.
	GamePlay.Run (1, key);
	Console.WriteLine ($"{key} arrow held 1 s: cannon at x {scene.cannon.transform.position.x:0.##}, {GamePlay.Live ("Bullet").Length - bullets} bullets fired");
}

Console.WriteLine ("Medium ball");
Bounce (medium, -2.6f, 1, scene.leftWall);
Bounce (medium, 2.6f, 0, scene.rightWall);
Bounce (medium, 2.5f, -3, scene.floor);
GamePlay.Shoot (medium, 3);
Show ($"   3 hits: {Ball (medium)}");
medium.GetComponent<MediumEnemy> ().ChangeTextMesh (6);
GamePlay.Shoot (medium, 6);
Show ($"   ChangeTextMesh (6), 6 hits: {Ball (medium)}; split into {string.Join ("; ", GamePlay.Live ("Small ball").Select (Ball))}");
// Live returns an array, so coins created during this loop don't change what it walks over.
foreach (var small in GamePlay.Live ("Small ball")) {
	Console.WriteLine ("Small ball");
	Bounce (small, 2.65f, -3, scene.floor);
	GamePlay.Shoot (small, 3);
	Show ($"   3 hits: {Ball (small)}; coins dropped: {GamePlay.Live ("Coin").Length}");
}
foreach (var coin in GamePlay.Live ("Coin")) {
	// A coin has no CircleCollider2D, so Touch's check gives null rather than false and the
	// collision is delivered. The coin sees the "wheel" tag and adds its value of 10.
	GamePlay.Touch (coin, scene.wheel);
	Show ($"A coin touches the wheel: saved coins {PlayerPrefs.GetInt ("coins")}");
}
// The pressed key lasts only through the next frame, so exactly one frame sees it.
Input.Press ("space");
GamePlay.Run (GamePlay.FrameTime);
Show ("Space key buys fire speed");
gm.IncreaseFirePower ();
Show ("Fire power bought");
GamePlay.Run (1.5f);
Console.WriteLine ($"   1.5 s later, balls: {GamePlay.Live ("Medium ball").Length} medium, {GamePlay.Live ("Small ball").Length} small");

medium = GamePlay.Live ("Medium ball").First ();
GamePlay.Touch (medium, scene.wheel);
Show ($"{Ball (medium)} touches the wheel");
float cannonX = scene.cannon.transform.position.x;
// Comparing the object count before and after the 10 seconds shows whether anything was spawned or
// fired.
int objects = Engine.objects.Count;
GamePlay.Run (10, "right");
Console.WriteLine ($"   10 s later: cannon moved {scene.cannon.transform.position.x - cannonX}, new objects {Engine.objects.Count - objects}");
// Every call to RestartBtn that loads a scene clears Engine.objects, and loadedScene keeps only
// the last name.
int gamePlay1 = Enumerable.Range (0, 100).Count (i => { gm.RestartBtn (); return SceneManager.loadedScene == "GamePlay1"; });
Console.WriteLine ($"Tap to restart, 100 times: GamePlay1 {gamePlay1}, GamePlay {100 - gamePlay1}; last {SceneManager.loadedScene}");
// A new GamePlay rebuilds the scene that LoadScene emptied. PlayerPrefs stay in memory, so saved
// coins and upgrades carry over into it.
gm = new GamePlay ().manager;
GamePlay.Run (GamePlay.FrameTime);
Show ("   The new round opens");
