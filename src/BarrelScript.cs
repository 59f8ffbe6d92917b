using UnityEngine;
/// <summary>
/// Fires a bullet every GameManager.bulletSpacing seconds, so a bought fire speed fires faster.
/// </summary>
public class BarrelScript : MonoBehaviour {
	public GameObject bullet;
	public float bulletSpeed = 10;
	float timer;

	void Update () {
		timer += Time.deltaTime;
		if (timer >= GameManager.bulletSpacing) {
			timer -= GameManager.bulletSpacing;
			GameObject bulletObj = Instantiate (bullet, transform.position, Quaternion.identity);
			bulletObj.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, bulletSpeed);
		}
	}

	public void StopFiring(){
		enabled = false;
	}
}
