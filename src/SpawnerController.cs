/*
 * Spawns copies of one enemy prefab. After initialWaveDelay it makes one every spawnInterval
 * seconds until wavesPerLevel have been made, reporting each spawn to the Game Controller object's
 * GameController as a +1 count. The spawner destroys itself when its quota is reached or no
 * Player-tagged object exists.
 */
using UnityEngine;
using System.Collections;

public class SpawnerController : MonoBehaviour {
	
	public GameObject enemy;
	public float initialWaveDelay;
	public float spawnInterval;
	public int wavesPerLevel;
	private int _currentWave;
	
	private bool _isSpawnerReady = true;
	private bool isWaveDelay = true;
	
	private GameController _componentGameController;

	// Use this for initialization
	void Start () {
		_componentGameController = GameObject.Find("Game Controller").GetComponent<GameController>();
		StartCoroutine (WaveDelay ());
	}
	
	IEnumerator WaveDelay() {
		yield return new WaitForSeconds (initialWaveDelay);
		isWaveDelay = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isPaused) {
		
			if (GameObject.FindWithTag("Player") && (_currentWave < wavesPerLevel)) {
					if (!isWaveDelay) {
					SpawnEnemy ();
				}
			}
			else {
				// This also runs during the initial delay, so a spawner made while no player
				// exists is removed on its first unpaused frame.
				Destroy(gameObject);
			}
		}
	}
	
	void SpawnEnemy() {
		if (_isSpawnerReady) {
			StartCoroutine(SpawnEnemyCoroutine());
		}
	}
	
	IEnumerator SpawnEnemyCoroutine() {
		_isSpawnerReady = false;

		Instantiate (enemy, transform.position, transform.rotation);
		_currentWave += 1;
		_componentGameController.ChangeEnemyCounter(1);
		yield return new WaitForSeconds(spawnInterval);
		
		_isSpawnerReady = true;

	}
	
	private void OnPause() {
		isPaused = true;
	}
	private void OnResume() {
		isPaused = false;
	}
	protected bool isPaused = false;
}
