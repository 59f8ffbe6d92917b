using UnityEngine;
/// <summary>
/// Moves sideways while the left or right arrow key is held, between the walls. GameManager reaches
/// it through the static inst to stop it with "CannonGameEnd".
/// </summary>
public class Cannon : MonoBehaviour {
	public static Cannon inst;
	public float speed = 3;

	void Start () {
		inst = this;
	}

	void Update () {
		float x = transform.position.x;
		if (Input.GetKey ("left")) {
			x -= speed * Time.deltaTime;
		}
		if (Input.GetKey ("right")) {
			x += speed * Time.deltaTime;
		}
		transform.position = new Vector3 (Mathf.Clamp (x, -2.6f, 2.6f), transform.position.y, transform.position.z);
	}

	void CannonGameEnd(){
		enabled = false;
	}
}
