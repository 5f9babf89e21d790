/*
 * Runs a story game made of numbered levels repeated in cycles. StartGame resets score, level,
 * cycle and lives, then spawns the player and the first level's spawner prefab, and Update then
 * advances levels or respawns the player. Spawners report each enemy through ChangeEnemyCounter,
 * which tracks both the net live count and how many enemies were spawned this level, and it
 * forwards every change to a GamePlayController on the same object. A level ends once its
 * configured number of enemies has spawned and the net count reaches zero. When the player object
 * is gone, CheckLives either ends play or respawns the player after a delay and restarts the
 * current level.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	
	public static bool isGame = false;
	public int jumpToLevel;
	
	public GameObject playerObject;
	public bool isFullVersion = true;
	public int startingLives = 3;
	/// <summary>
	/// Holds spare lives: StartGame sets startingLives and SpawnPlayer subtracts one per spawn, so
	/// with 3 the text reads 2, 1, 0 across three players and the next loss ends play.
	/// </summary>
	public int CurrentLives {
		get {
			return _currentLives;
		}
		set {
			_currentLives = value;
		}
	} // outside class access
	private int _currentLives;
	
	private bool _isNewLife;
	private GameObject player;
	private bool _isPlay;
	
	
	public GameObject[] spawnerObjects;
	public int[] enemyCountForLevel;
	private int _enemyCount;
	private int _enemyCountForCurrentLevel;
	public bool _isLevelPopulated;
	private bool _isLevelReady;
	private ScoreController _componentScoreController;
	private LevelController _componentLevelController;
	private LivesTextController _componentLivesTextController;
	private BackgroundController _componentBackgroundController;
	private AudioController _componentAudioController;
	private MenuSystemController _componentMenuSystemController;
	private int _currentLevel;
	private int reportedLevel;
	private int _currentCycle;
	public int CurrentCycle {
		get {
			return _currentCycle;
		}
		set {
			_currentCycle = value;
		}
	} // outside class access
	
	public GameObject scoreUI;
	public GameObject levelUI;
	public GameObject livesUI;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		_componentScoreController = scoreUI.GetComponent<ScoreController>();
		_componentLevelController = levelUI.GetComponent<LevelController>();
		_componentLivesTextController = livesUI.GetComponent<LivesTextController>();
		_componentBackgroundController = GameObject.Find ("Background System").GetComponent<BackgroundController>();
		_componentAudioController = GameObject.Find ("AudioController").GetComponent<AudioController>();
		_componentMenuSystemController = GameObject.Find ("Menu System").GetComponent<MenuSystemController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isPaused) {
			// If the version isn't full, play stops after the first cycle: lives go to zero before
			// the kill, so CheckLives ends play instead of respawning.
			if (_currentCycle > 0 && !isFullVersion && GameObject.FindWithTag("Player") != null) {
				_currentLives = 0;
				// to introduce the lose game(full screen)
				GameObject.FindWithTag("Player").GetComponent<PlayerController>().KillPlayer ();
			}
			
			if (_isPlay && player != null) {
				// Marks the level populated once spawners have reported as many spawns as
				// enemyCountForLevel asks for. ManageLevels needs this so that an empty level
				// between spawns doesn't count as cleared.
				if (_enemyCountForCurrentLevel >= enemyCountForLevel[_currentLevel]) {
					_isLevelPopulated = true;
				}
				ManageLevels ();
			}
			else if (player == null) {
				CheckLives();
			}
		}
	}
	
	void ManageLevels() {
		if (_enemyCount <= 0 && _isLevelPopulated) {
			print ("NewLevel!");
			GameObject.Find ("AudioController").GetComponent<AudioController>().PlayTrack(Random.Range (3, 10));
			_componentBackgroundController.SwitchRandomBackground();
			// The index is advanced before InitializeLevel, which wraps it to 0 and starts a new
			// cycle once it passes the last entry, so the spawner index below stays in range.
			_currentLevel++;
			_componentLevelController.ChangeLevelText(_currentCycle, _currentLevel);
			InitializeLevel ();
			InstantiateLevelSpawners ();
		}
	}
	
	void SpawnPlayer() {
		player = Instantiate(playerObject, transform.position, transform.rotation) as GameObject;
		_currentLives -= 1;
		_componentLivesTextController.ChangeLivesText(_currentLives);
	}
	
	void InstantiateLevelSpawners() {
		// Each level has one spawner prefab, indexed the same way as enemyCountForLevel.
		Instantiate(spawnerObjects[_currentLevel], transform.position, transform.rotation);
	}
	
	public void StartGame() {
		_isPlay = true;
		_componentScoreController.score = 0;
		if (jumpToLevel > 0) {
			// jumpToLevel counts from 1: a value of 3 starts at index 2.
			_currentLevel = jumpToLevel - 1;
		}
		else {
			_currentLevel = 0;
		}
		_currentCycle = 0;
		_currentLives = startingLives;
		_componentLivesTextController.ChangeLivesText(_currentLives);
		SpawnPlayer ();
		InitializeLevel();
		InstantiateLevelSpawners();
	}
	
	public void ChangeEnemyCounter(int change) {
		_enemyCount += change;
		if (change > 0) {
			// Only positive changes count toward the level quota, while _enemyCount takes the net
			// change.
			_enemyCountForCurrentLevel += 1;
		}
		// Enemies report only here; a GamePlayController beside this one keeps its own count.
		if (GetComponent<GamePlayController>()) {
			GetComponent<GamePlayController>().ChangeEnemyCounter(change);
		}
	}
	
	void InitializeLevel() {
		print (_currentLevel + " : " + enemyCountForLevel.Length);
		// For example, with four entries, index 4 becomes 0 and the cycle goes from 0 to 1 with a
		// new random track.
		if (_currentLevel >= enemyCountForLevel.Length) {
			_currentLevel = 0;
			_currentCycle++;
			_componentAudioController.PlayTrack(Random.Range (3, 6));
		}
		_componentLevelController.ChangeLevelText(_currentCycle, _currentLevel);
		// The coroutine runs up to its first yield at once, so the level text toggles now and
		// again two seconds later. The counters are reset after this call.
		StartCoroutine(InitializeLevelCoroutine());
		_enemyCountForCurrentLevel = 0;
		_enemyCount = 0;
		_isLevelPopulated = false;
	}
	
	IEnumerator InitializeLevelCoroutine() {
		_isLevelReady = false;
		_componentMenuSystemController.ToggleLevelText(_currentLevel);
		yield return new WaitForSeconds(2f);
		_componentMenuSystemController.ToggleLevelText(_currentLevel);
		_isLevelReady = true;
	}
	
	void CheckLives() {
		// With no lives left, play stops and Update no longer manages levels.
		if (_currentLives <= 0) {
			_isPlay = false;
		}
		else if (!_isNewLife){
			StartCoroutine(CheckLivesCoroutine());
		}
	}
	
	IEnumerator CheckLivesCoroutine() {
		_isNewLife = true;
		yield return new WaitForSeconds(5.5f);
		_enemyCountForCurrentLevel = 0;
		_enemyCount = 0;
		_isLevelPopulated = false;
		// The respawn restarts the current level with fresh counters and a new spawner. Older
		// spawners destroy themselves once no Player object exists.
		SpawnPlayer ();
		InitializeLevel();
		InstantiateLevelSpawners();
		_isNewLife = false;
	}
	
	public bool isGameEnded = false;
	private void OnPause() {
		isPaused = true;
	}
	private void OnResume() {
		isPaused = false;
	}
	protected bool isPaused = false;
}
