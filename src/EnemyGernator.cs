using UnityEngine;
/// <summary>
/// Spawns a medium ball every few seconds while its object is active. GameManager.GameStart
/// activates it and GameEnd stops it.
/// </summary>
public class EnemyGernator : MonoBehaviour {
	public GameObject mediumEnemy;
	public float spawnTime = 3;
	float timer;

	void Update () {
		timer += Time.deltaTime;
		if (timer >= spawnTime) {
			timer -= spawnTime;
			// A random x between the walls, above the floor.
			Instantiate (mediumEnemy, new Vector3 (Random.Range (-2, 3), 4, 0), Quaternion.identity);
		}
	}

	public void StopGenrating(){
		enabled = false;
	}
}
