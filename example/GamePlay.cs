using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The host's part: builds the GamePlay scene in code, with the objects, tags, components, children
// and public fields that the editor would set, runs frames and delivers the collisions that physics
// would. Prefabs are kept inactive, as they are not in the scene.
public class GamePlay {
	public const float FrameTime = .02f;
	public GameManager manager;
	public GameObject cannon, wheel, leftWall, rightWall, floor, mediumBall, smallBall;

	public GamePlay () {
		Engine.objects.Clear ();
		Make ("Main Camera", "MainCamera").AddComponent<Camera> ();
		var bullet = Make ("Bullet", "bullet");
		bullet.AddComponent<Rigidbody2D> ();
		bullet.SetActive (false);
		var coin = Make ("Coin");
		coin.AddComponent<Rigidbody2D> ();
		coin.AddComponent<Coin> ().coinValue = 10;
		coin.SetActive (false);
		smallBall = Ball<SmallEnemy> ("Small ball");
		smallBall.GetComponent<SmallEnemy> ().coin = coin;
		mediumBall = Ball<MediumEnemy> ("Medium ball");
		mediumBall.GetComponent<MediumEnemy> ().smallEnemy = smallBall;
		leftWall = Make ("Left wall", "leftcoli");
		rightWall = Make ("Right wall", "rightcoli");
		floor = Make ("Floor", "Surface");

		cannon = Make ("Cannon");
		cannon.transform.position = new Vector3 (0, -3.5f, 0);
		cannon.AddComponent<Cannon> ();
		wheel = Make ("Wheel", "wheel");
		wheel.transform.SetParent (cannon.transform);
		var barrel = Make ("Barrel");
		barrel.transform.SetParent (cannon.transform);
		barrel.AddComponent<BarrelScript> ().bullet = bullet;
		var generator = Make ("Enemy generator");
		generator.AddComponent<EnemyGernator> ().mediumEnemy = mediumBall;
		generator.SetActive (false);

		manager = Make ("GameManager").AddComponent<GameManager> ();
		manager.enemy = manager.enemyGern = generator;
		manager.cannonBarrel = barrel;
		// Each of its texts and panels is an object named after the field.
		foreach (var field in typeof (GameManager).GetFields ().Where (f => !f.IsStatic && f.GetValue (manager) == null)) {
			var ui = Make (field.Name);
			field.SetValue (manager, field.FieldType == typeof (Text) ? ui.AddComponent<Text> () : ui);
		}
		manager.img2.SetActive (false);
		manager.img3.SetActive (false);
	}

	static GameObject Make (string name, string tag = "Untagged") => new GameObject (name) { tag = tag };

	// A ball prefab: the script, body, sprite and collider, and a child with its number and particles.
	static GameObject Ball<T> (string name) where T : Component, new() {
		var ball = Make (name, "enemy");
		ball.AddComponent<T> ();
		ball.AddComponent<Rigidbody2D> ();
		ball.AddComponent<SpriteRenderer> ();
		ball.AddComponent<CircleCollider2D> ();
		var number = Make (name + " number");
		number.AddComponent<TextMesh> ().fontSize = 40;
		number.AddComponent<ParticleSystem> ();
		number.transform.SetParent (ball.transform);
		ball.SetActive (false);
		return ball;
	}

	// Runs frames for that long, holding the key through them if one is named.
	public static void Run (float seconds, string key = null) {
		for (int i = 0; i < Mathf.Round (seconds / FrameTime); i++) {
			if (key != null)
				Input.Press (key);
			Engine.Frame (FrameTime);
		}
	}

	// A collision, sent to both objects, unless a collider is off.
	public static void Touch (GameObject a, GameObject b) {
		if (a.GetComponent<CircleCollider2D> ()?.enabled == false || b.GetComponent<CircleCollider2D> ()?.enabled == false)
			return;
		a.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = b });
		b.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = a });
	}

	// The objects of that name in the scene, prefabs left out.
	public static GameObject[] Live (string name) => Engine.objects.Where (o => o.name == name && o.activeSelf).ToArray ();

	// The barrel's bullets hit the ball one by one.
	public static void Shoot (GameObject ball, int hits) {
		for (int i = 0; i < hits; i++) {
			while (Live ("Bullet").Length == 0)
				Engine.Frame (FrameTime);
			Touch (ball, Live ("Bullet").First ());
		}
	}
}
