/*
 * Moves the smallest numbered ball enemy, which uses the same wall, floor and wheel handling as
 * MediumEnemy with slightly wider edge limits and a stronger edge bounce. Each bullet hit adds a
 * point of score and lowers its number. At zero it hides itself, spawns a coin and is destroyed
 * after its particles play.
 */
using UnityEngine;
using DG.Tweening;
public class SmallEnemy : MonoBehaviour {
	 float yPos;
	 bool flip;
	TextMesh meshText;
	int smallNum;
	Rigidbody2D rb;
	ParticleSystem particleSys;
	SpriteRenderer spriteRend;
	public GameObject coin;
	CircleCollider2D collider;
	float shakeAmount = .15f;

	public bool isGivenValue = true;

	void OnEnable(){
		meshText = gameObject.GetComponentInChildren<TextMesh> ();
		particleSys = gameObject.GetComponentInChildren<ParticleSystem>();
		particleSys.playOnAwake = false;
		spriteRend =  GetComponent<SpriteRenderer> ();
		collider = GetComponent<CircleCollider2D>();		
		rb = GetComponent<Rigidbody2D> ();
		// Values run from 5 to 19. A SmallEnemy spawned by a split still gets one here, but
		// ChangeSmallTextMesh overwrites it right after Instantiate.
		if(isGivenValue){
			smallNum = UnityEngine.Random.Range (5, 20);
			meshText.text = smallNum.ToString ();
		}
	}

	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.tag == "leftcoli") {
			if(transform.position.y > .5){
				rb.velocity = new Vector2 (1,0);
			}else{
				rb.velocity = new Vector2 (1, 3);
			}
			
		}
		if (other.gameObject.tag == "rightcoli") {
			if(transform.position.y > .5){
				rb.velocity = new Vector2 (-1,0);
			}else{
				rb.velocity = new Vector2 (-1, 3);
			}
		}
		if (other.gameObject.tag == "enemy") {
		}

		if (other.gameObject.tag == "wheel") {
			GameManager.instance.SendMessage ("GameEnd");
		}

		if (other.gameObject.tag == "Surface") {
			Camera.main.DOShakeRotation (.1f,.7f,2,90,true);
			// The edge limit is 2.6 here, against 2.45 for MediumEnemy, and the upward bounce
			// speed is 4.
			if (transform.position.x >= 2.6) {
				rb.velocity = new Vector2 (-.5f,4);
			}

			else if (transform.position.x <= -2.6) {
				rb.velocity = new Vector2 (.5f,4);
			}		
			else {
				rb.velocity = new Vector2 (UnityEngine.Random.Range (-2, 2), 2.5f);
			}
		}
		if (other.gameObject.tag == "bullet") {
			GameManager.instance.SendMessage ("UpdateScore");
			smallNum = smallNum - 1;
			meshText.text = smallNum.ToString ();

			// The collider is disabled at zero, so further bullets cannot push the count below
			// zero or spawn a second coin.
			if (smallNum == 0) {
				spriteRend.enabled = false;
				meshText.fontSize = 0;
				collider.enabled = false;
				GenrateCoin();
				particleSys.Play();
				Destroy (gameObject, 1.5f);

			}
			Destroy (other.gameObject);
		}

	} 
	/// <summary>
	/// Can be called right after Instantiate because OnEnable has already found meshText by then.
	/// </summary>
	public void ChangeSmallTextMesh(int num){
		smallNum = num;
		meshText.text = smallNum.ToString ();
	}

	void GenrateCoin(){
		// The coin appears at the enemy's position and gets a very small upward push.
		GameObject coinInsatance = Instantiate (coin,new Vector3(transform.position.x, transform.position.y, transform.position.z),Quaternion.identity);
		coinInsatance.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0, .0001f)) ;
	}
}
