/*
 * Spawns enemies directly in one of two modes. In story mode, once StartGame has run and a
 * Player-tagged object exists, each level spawns totalEnemiesPerLevel enemies one at a time,
 * waiting spawnIntervalPerLevel seconds between them, and advances when the live count reaches
 * zero. In survival mode it tries a spawn every 0.4 seconds, limited by the isParLevel hysteresis.
 * Both modes share _enemyCount, which rises with its own spawns and changes through
 * ChangeEnemyCounter. Both use isEnemySpawnerReady as a one-coroutine-at-a-time lock, which
 * StartGame first opens.
 */
using UnityEngine;
using System.Collections;

public class GamePlayController : MonoBehaviour {
	public enum GameMode{story=0, survival=1};	
	public GameMode gameMode;
	
	public static bool isGame = false;
	public int jumpToLevel;
	
	public GameObject player;
	
	public float spawnInterval = 0.25f;
	public float[] spawnIntervalPerLevel;
	public int[] totalEnemiesPerLevel;
	public GameObject[] enemyPrefabs;
	public GameObject[] enemyPrefabsSurvivalMode;
	public int[] minPrefabLocation;
	public int[] maxPrefabLocation;
	private int _enemyCount;
	
	public int enemyMinParLevel = 25;
	public int enemyMaxParLevel = 50;
	private int _enemyCountForLevel;
	
	private bool isBelowMinPar = true;
	
	private bool isNewLevel = true;
	private bool isLevelReady = true;
	private bool _isPar = true;
	private int _currentLevelTotalEnemies;
	private int _currentLevel;
	
	private ScoreController _componentScoreController;
	private BackgroundController _componentBackgroundController;
	private SoundtrackController _componentSoundtrackController;
	
	private bool isGameOn;
	private bool isPlayerSpawnerReady = false;
	private bool isEnemySpawnerReady = false;
	
	public GameObject scoreUI;
	
	// Use this for initialization
	void Start () {
		_componentScoreController = scoreUI.GetComponent<ScoreController>();
		_componentBackgroundController = GameObject.Find ("Background System").GetComponent<BackgroundController>();
		_componentSoundtrackController = GameObject.Find ("Soundtrack").GetComponent<SoundtrackController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isPaused) {
			switch (gameMode) {
			case GameMode.story:
				if (isGameOn && GameObject.FindWithTag("Player")) {
					ManageLevel();
				}
				break;
			case GameMode.survival:
				SpawnEnemySurvivalMode();
				break;
			default:
				break;
				
			}
		}
	}
	
	public void StartGame() {
		isGameOn = true;
		_enemyCount = 0;
		if (jumpToLevel > 0) {
			// Unlike GameController, this uses the value directly as an index: 3 starts at index
			// 3.
			_currentLevel = jumpToLevel;
		}
		else {
			_currentLevel = 0;
		}
		isNewLevel = true;
		// The level is set up before the player spawns. isPlayerSpawnerReady lets SpawnPlayer
		// instantiate once and then closes.
		InitializeLevel();
		
		isPlayerSpawnerReady = true;
		SpawnPlayer ();
		
		isEnemySpawnerReady = true;
		_componentScoreController.score = 0;
	}
	
	void InitializeLevel() {
		// A zero-second wait still suspends until a later frame, so isLevelReady stays false for
		// that gap and ManageLevel neither populates nor advances.
		StartCoroutine(InitializeLevelCoroutine());
		// Past the last entry, play wraps to level 0 without counting a cycle; with three levels,
		// index 3 becomes 0.
		if (_currentLevel >= totalEnemiesPerLevel.Length) {
			_currentLevel = 0;
		}
		_currentLevelTotalEnemies = totalEnemiesPerLevel[_currentLevel];
		
		_enemyCountForLevel = 0;
	}
	
	IEnumerator InitializeLevelCoroutine() {
		isLevelReady = false;
		yield return new WaitForSeconds(0f);
		isLevelReady = true;
	}
	
	void ManageLevel() {
		if (!isGameOn) {
			EndGame();
		}
		// A level has two phases: it populates while isNewLevel is set, then waits for the live
		// count to reach zero before advancing.
		if (isNewLevel && isLevelReady) {
			PopulateLevel();
		}
		else if (_enemyCount <= 0 && isLevelReady) {
			_currentLevel += 1;
			_componentBackgroundController.SwitchRandomBackground();
			// InitializeLevel runs before isNewLevel is set, so the new level's quota and
			// readiness are in place when populating resumes.
			InitializeLevel();
			isNewLevel = true;
		}
	}
	
	void SpawnPlayer() {
		if (isPlayerSpawnerReady) {
			Instantiate(player, transform.position, transform.rotation);
			isPlayerSpawnerReady = false;
		}
	}
	
	void PopulateLevel() {
		if (_enemyCountForLevel < _currentLevelTotalEnemies && isEnemySpawnerReady) {
			StartCoroutine(PopulateLevelCoroutine());
		}
		else if (isEnemySpawnerReady) {
			isNewLevel = false;
		}
	}
	
	IEnumerator PopulateLevelCoroutine() {
		isEnemySpawnerReady = false;

		SpawnEnemy ();
		yield return new WaitForSeconds(spawnIntervalPerLevel[_currentLevel]);
		
		isEnemySpawnerReady = true;
	}
	
	void SpawnEnemy() {
		// Without a Player nothing spawns and neither counter moves, so population waits.
		if (GameObject.FindWithTag("Player")) {
			// Random.Range with ints excludes its maximum, hence the +1: min 2 and max 4 pick
			// index 2, 3 or 4.
			Instantiate(enemyPrefabs[Random.Range (minPrefabLocation[_currentLevel],maxPrefabLocation[_currentLevel] + 1)], transform.position, transform.rotation);
			_enemyCount += 1;
			_enemyCountForLevel += 1;
		}
	}
	
	void EndGame() {
		_componentSoundtrackController.PlayTrack(0);
		_currentLevel = 0;
		isGameOn = false;
	}
	
	public void ChangeEnemyCounter(int change) {
		_enemyCount += change;
	}
	
	void SpawnEnemySurvivalMode() {
		if (isEnemySpawnerReady) {
			StartCoroutine(SpawnEnemySurvivalModeCoroutine());
		}	
	}
	
	IEnumerator SpawnEnemySurvivalModeCoroutine() {
		isEnemySpawnerReady = false;
		
		if (GameObject.FindWithTag("Player") && isParLevel()) {
			Instantiate(enemyPrefabsSurvivalMode[Random.Range(0,enemyPrefabsSurvivalMode.Length)], transform.position, transform.rotation);
			_enemyCount += 1;
		}
		
		// The wait follows every attempt, whether or not an enemy spawned.
		yield return new WaitForSeconds(0.4f);
		isEnemySpawnerReady = true;
	}
	
	/// <summary>
	/// Hysteresis: above enemyMaxParLevel live enemies spawning stops and resumes only once the
	/// count drops to enemyMinParLevel or below.
	/// </summary>
	bool isParLevel() {
		print (_enemyCount);
		print (_isPar);
		// Example with min 25 and max 50: at 51 spawning stops; at 30 it stays stopped through the
		// third branch; at 25 it resumes and continues up to 50.
		if (_enemyCount > enemyMaxParLevel) {
			_isPar = false;
			return false;
		}
		else if (_enemyCount <= enemyMinParLevel && !_isPar) {
			_isPar = true;
			return true;
		}
		else if (_enemyCount <= enemyMaxParLevel && !_isPar) {
			return false;
		}
		else {
			return true;
		}
	}
	
	
	private void OnPause() {
		isPaused = true;
	}
	private void OnResume() {
		isPaused = false;
	}
	protected bool isPaused = false;
}
