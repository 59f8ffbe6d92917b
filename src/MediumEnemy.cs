/*
 * Moves a numbered ball enemy that bounces around the play area and counts down once for each
 * bullet hit. Wall and floor contacts set fixed velocities that keep it inside the area. Touching
 * the wheel ends the game through GameManager. At zero it hides itself, splits into two SmallEnemy
 * objects that each start with half its starting value, and is destroyed after its particles play.
 */
using UnityEngine;
using DG.Tweening;
public class MediumEnemy : MonoBehaviour {
	float yPos;
	bool flip;
	Rigidbody2D rb;
	TextMesh meshText;
	public int medNum;
	public GameObject smallEnemy;
	int prevNumb;
	ParticleSystem particleSys;
	SpriteRenderer spriteRend;
	CircleCollider2D collider;

	float shakeAmount = .15f;


	/// <summary>
	/// When false, OnEnable skips the random value and the spawner is expected to call
	/// ChangeTextMesh.
	/// </summary>
	public bool isGivenValue = true;

	void OnEnable(){
		meshText = gameObject.GetComponentInChildren<TextMesh> ();
		particleSys = gameObject.GetComponentInChildren<ParticleSystem>();
		particleSys.playOnAwake = false;
		spriteRend =  GetComponent<SpriteRenderer> ();
		collider = GetComponent<CircleCollider2D>();			
		rb = GetComponent<Rigidbody2D> ();
		if(isGivenValue){
			// Integer Range excludes 30, so values run from 5 to 29; prevNumb keeps this starting
			// value for the split.
			medNum = UnityEngine.Random.Range (5, 30);
			prevNumb = medNum;
			meshText.text = medNum.ToString ();
		}
	}
	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.tag == "leftcoli") {
			// Above y 0.5 the ball is pushed back inward only horizontally; lower down it also
			// gets an upward speed of 3.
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

		if (other.gameObject.tag == "wheel") {
			GameManager.instance.SendMessage ("GameEnd");
		}

		if (other.gameObject.tag == "Surface") {
			Camera.main.DOShakeRotation (.1f,.7f,2,90,true);
			// Near an edge the ball bounces toward the centre. Elsewhere the integer Range(-2, 2)
			// gives a horizontal speed from -2 to 1.
			if (transform.position.x >= 2.45) {
				rb.velocity = new Vector2 (-.5f,3);
			}

			else if (transform.position.x <= -2.45) {
				rb.velocity = new Vector2 (.5f,3);
			}		
			else {
				rb.velocity = new Vector2 (UnityEngine.Random.Range (-2, 2), 2.5f);
			}

		}
		if (other.gameObject.tag == "bullet") {
			GameManager.instance.SendMessage ("UpdateScore");
			medNum = medNum - 1;
			if (medNum == 0) {
				LargeBreak ();
				// The object is hidden and made non-colliding rather than destroyed at once, so
				// the particle burst can play for the 1.5 seconds before removal.
				spriteRend.enabled = false;
				meshText.fontSize = 0;
				collider.enabled = false;
				particleSys.Play();
				Destroy (gameObject, 1.5f);
			}
			meshText.text = medNum.ToString ();
			Destroy (other.gameObject);
		}
	} 
	void LargeBreak(){
		int temp = -1;
		// Two children: i=0 spawns 0.5 left with force (-50, 50), and i=1 spawns 0.5 right with
		// force (50, 50). A start of 25 gives each child 12.
		for (int i = 0; i <= 1; i++) {
			GameObject enemyLineObj = Instantiate(smallEnemy,new Vector3(transform.position.x + i -.5f, transform.position.y, transform.position.z),Quaternion.identity);
			enemyLineObj.GetComponent<SmallEnemy> ().ChangeSmallTextMesh(prevNumb / 2);
			enemyLineObj.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (50 * temp, 50));		
			temp = temp * -1;		 
		}
	}

	public void ChangeTextMesh(int num){
		medNum = num;
		prevNumb = num;
		meshText.text = medNum.ToString ();
	
	}
}
