using UnityEngine;
/// <summary>
/// Dropped by SmallEnemy. Picked up when it touches the cannon's wheel.
/// </summary>
public class Coin : MonoBehaviour {
	public int coinValue;

	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.tag == "wheel") {
			GameManager.instance.UpdateDiamond (coinValue);
			Destroy (gameObject);
		}
	}
}
