/*
 * Runs one enemy's life in the scene, from placement through movement and shooting to removal.
 * Awake computes play-area bounds from the camera and, unless the enemy is monster-spawned, picks
 * a random position away from the player. Start caches the components it needs, scales speed and
 * firing interval by the current cycle, and starts the spawn and first-shot timers. After
 * spawning, Update checks death, moves within the bounds, fires the pattern named by ShotType,
 * animates and watches for the player's absence. Every path that destroys the enemy also
 * decrements the GameController's enemy counter.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour {

	/// <summary>
	/// Eight unit-grid directions, one per projectile of a Burst shot, starting north and going
	/// clockwise.
	/// </summary>
	private int[,] _burstDirectionPattern = new int[,] {{0, 1}, {1, 1}, {1, 0}, {1, -1}, {0, -1}, {-1, -1}, {-1, 0}, {-1, 1}};
	
	/// <summary>
	/// Move multiplies EnemyMechanics.speed by this value, so the distance covered per second is
	/// speed × baseSpeed.
	/// </summary>
	public float baseSpeed = 100;
	public float screenEdgePadding = 1.0f;
	public float spawnRange = 3.5f;
	public float spawnDelay = 1.0f;
	public float shotDelay = 5.0f;

	/// <summary>
	/// When true, Awake skips the random spawn placement, and the enemy keeps the position it was
	/// instantiated at.
	/// </summary>
	public bool isMonsterSpawnedEnemy = false;

	public GameObject drop;
	public GameObject spawnParticle;
	public GameObject deathParticle;
	public GameObject projectile;
	public GameObject mine;
	public GameObject deathSpawnObject;
	public GameObject pointsParticleDefault;
	public GameObject pointsParticleBonus;
	private GameObject pointsParticle;
	public GameObject floatingPointsText;

	private AudioController _componentAudioController;

	private float _minXPosition;
	private float _minYPosition;
	private float _maxXPosition;
	private float _maxYPosition;
	
	private EnemyMechanics _componentEnemyMechanics;
	private PackedSprite _componentPackedSprite;
	private GameController _componentGameController;
	private ScoreController _componentScoreController;
	
	/// <summary>
	/// Stays false until SpawnDelayCoroutine finishes, and Update does nothing before then.
	/// </summary>
	private bool _isMonsterSpawned = false;
	/// <summary>
	/// This flag gates Shoot. It is cleared as soon as a ShootCoroutine starts and set again only
	/// after that shot's wait, so only one ShootCoroutine runs at a time.
	/// </summary>
	private bool _isShootingReady = false;
	
	protected bool isPaused = false;

	void Awake () {
		// Bounds must exist before the spawn position is drawn from them; both steps run in Awake,
		// ahead of any Start.
		InitializeScreenBounds();

		if (!isMonsterSpawnedEnemy) {
			InitializeEnemySpawnPosition();
		}
	}
	
	void Start () {
		_componentEnemyMechanics = (EnemyMechanics)gameObject.GetComponent(typeof(EnemyMechanics));
		_componentPackedSprite = (PackedSprite)gameObject.GetComponentInChildren(typeof(PackedSprite));
		_componentGameController = (GameController)GameObject.Find("Game Controller").GetComponent(typeof(GameController));
		_componentScoreController = (ScoreController)GameObject.Find("Score").GetComponent(typeof(ScoreController));
		_componentAudioController = (AudioController)GameObject.Find("AudioController").GetComponent(typeof(AudioController));
		
		// This needs the mechanics and game controller cached just above.
		InitializeEnemyProperties();
		SpawnDelay();
		ShotDelay();
	}
	
	void Update () {
		if (!isPaused && _isMonsterSpawned) {
			CheckLife();
			Move();
			Shoot();
			Animate();
			CheckGameState();
		}
	}
	
	private void InitializeEnemyProperties() {
		// set up the points particle for later instantiation when the enemy is destroyed
		if (_componentEnemyMechanics.pointBonus) {
			pointsParticle = pointsParticleBonus;
		} else {
			pointsParticle = pointsParticleDefault;
		}

		// Speed grows by half its base value per cycle: cycle 0 keeps it and cycle 2 doubles it.
		// For example, 0.5 becomes 0.5 × (2 × 0.5 + 1) = 1.0.
		_componentEnemyMechanics.speed = _componentEnemyMechanics.speed * (_componentGameController.CurrentCycle * 0.5f + 1f);
		// At cycle 1 the interval becomes 0.1 of its value and stays there in later cycles, so it
		// never goes to zero or below.
		_componentEnemyMechanics.firingInterval = _componentEnemyMechanics.firingInterval * Mathf.Clamp(1 - (_componentGameController.CurrentCycle * 0.9f), 0.1f, 1f);
	}

	private void SpawnDelay() {
		StartCoroutine(SpawnDelayCoroutine());
	}
	
	IEnumerator SpawnDelayCoroutine() {
		// The spawn particle plays at once. The sprite is shown, the collider enabled and the tag
		// set to "Enemy" only after spawnDelay, so until then a search for the Enemy tag does not
		// find this object.
		Instantiate(spawnParticle, transform.position, transform.rotation);
		yield return new WaitForSeconds(spawnDelay);
		_componentPackedSprite.Hide(false);
		_componentPackedSprite.DoAnim("IdleSouth");
		collider.enabled = true;
		gameObject.tag = "Enemy";
		_isMonsterSpawned = true;
	}
	
	private void ShotDelay() {
		StartCoroutine(ShotDelayCoroutine());
	}
	
	IEnumerator ShotDelayCoroutine() {
		// This uses float Random.Range, so the first shot is allowed between spawnDelay and
		// shotDelay seconds after Start, which is 1 to 5 s with the defaults.
		yield return new WaitForSeconds(Random.Range(spawnDelay, shotDelay));
		_isShootingReady = true;
	}

	private void CheckGameState() {
		// This uses the implicit bool on GameObject, so it is true when no Player-tagged object
		// exists.
		if (!GameObject.FindWithTag("Player")) {
			StartCoroutine(CheckGameStateCoroutine());
		}
	}

	IEnumerator CheckGameStateCoroutine() {
		// Five seconds after the player is gone, the enemy removes itself and its count, without a
		// death particle, drop or score.
		yield return new WaitForSeconds(5.0f);
		_componentGameController.ChangeEnemyCounter(-1);
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider otherObject) {
		// Touching the player destroys the enemy at once with a particle and sound, but awards no
		// points and leaves no drop.
		if (otherObject.gameObject.tag == "Player") {
			_componentGameController.ChangeEnemyCounter(-1);
			Instantiate(deathParticle, transform.position, transform.rotation);
			AudioSource.PlayClipAtPoint(_componentAudioController.soundEffects[2].clip, transform.position, _componentAudioController.EffectsVolume);
			Destroy(gameObject);
		} else if (otherObject.gameObject.tag == "Player Projectile") {
			// Projectile hits only subtract power from life; the removal itself happens in
			// CheckLife on a later Update.
			_componentEnemyMechanics.ApplyDamage(otherObject.GetComponent<ProjectileMechanics>().power);
			AudioSource.PlayClipAtPoint(_componentAudioController.soundEffects[2].clip, transform.position, _componentAudioController.EffectsVolume);
		}
	}

	private void Move() {
		// Moves along the normalized move vector, then clamps the position into the padded bounds
		// and forces z to 0, keeping the enemy inside the play area.
		transform.Translate(_componentEnemyMechanics.GetMoveVector() * (_componentEnemyMechanics.speed * baseSpeed) * Time.deltaTime);
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, _minXPosition, _maxXPosition), Mathf.Clamp(transform.position.y, _minYPosition, _maxYPosition), 0);
	}
	
	private void Shoot() {
		if (_componentEnemyMechanics.ShotType != "None" && _isShootingReady && GameObject.FindWithTag("Player")) {
			StartCoroutine(ShootCoroutine());
		}
	}
	
	IEnumerator ShootCoroutine() {
		_isShootingReady = false;

		// The direction is taken once, when the shot starts, and Rapid's later projectiles reuse
		// it even if the player has moved.
		Vector3 projectileDirection = GameObject.FindWithTag("Player").transform.position - transform.position;
		projectileDirection = projectileDirection.normalized;
		
		if (_componentEnemyMechanics.ShotType == "Normal" || _componentEnemyMechanics.ShotType == "Smart" || _componentEnemyMechanics.ShotType == "Bouncy") {
			GameObject projectileClone = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
			projectileClone.GetComponent<EnemyProjectileMechanics>().ShotType = _componentEnemyMechanics.ShotType;
			projectileClone.GetComponent<EnemyProjectileMechanics>().Direction = projectileDirection;
		} else if (_componentEnemyMechanics.ShotType == "Blast") {
			GameObject projectileCloneA = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
			projectileCloneA.GetComponent<EnemyProjectileMechanics>().ShotType = "Blast";
			projectileCloneA.GetComponent<EnemyProjectileMechanics>().Direction = projectileDirection;

			// Vector3.Cross((x, y, 0), (5x, 5y, 5)) equals (5y, −5x, 0), a point 5 units to the
			// side of the unit direction; using −5 for the next clone gives the opposite side. For
			// example, direction (1, 0) places the side clones at offsets (0, −5) and (0, 5),
			// making three parallel shots.
			GameObject projectileCloneB = (GameObject)Instantiate(projectile, transform.position + Vector3.Cross(new Vector3(projectileDirection.x, projectileDirection.y, 0), new Vector3(projectileDirection.x, projectileDirection.y, 1) * 5), transform.rotation);
			projectileCloneB.GetComponent<EnemyProjectileMechanics>().ShotType = "Blast";
			projectileCloneB.GetComponent<EnemyProjectileMechanics>().Direction = projectileDirection;

			GameObject projectileCloneC = (GameObject)Instantiate(projectile, transform.position + Vector3.Cross(new Vector3(projectileDirection.x, projectileDirection.y, 0), new Vector3(projectileDirection.x, projectileDirection.y, 1) * - 5), transform.rotation);
			projectileCloneC.GetComponent<EnemyProjectileMechanics>().ShotType = "Blast";
			projectileCloneC.GetComponent<EnemyProjectileMechanics>().Direction = projectileDirection;
		} else if (_componentEnemyMechanics.ShotType == "Burst") {
			// Spawns one projectile per entry of _burstDirectionPattern, each with one fifth of
			// its controller's lifespan, so burst projectiles expire sooner than single shots.
			for (int i=0; i < 8; i++) {
				GameObject projectileClone = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
				projectileClone.GetComponent<EnemyProjectileMechanics>().ShotType = "Burst";
				projectileClone.GetComponent<EnemyProjectileMechanics>().Direction = new Vector3(_burstDirectionPattern[i, 0], _burstDirectionPattern[i, 1], 0);
				projectileClone.GetComponent<EnemyProjectileController>().lifespanInSeconds = projectileClone.GetComponent<EnemyProjectileController>().lifespanInSeconds / 5;
			}
		} else if (_componentEnemyMechanics.ShotType == "Rapid") {
			GameObject projectileCloneA = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
			projectileCloneA.GetComponent<EnemyProjectileMechanics>().ShotType = _componentEnemyMechanics.ShotType;
			projectileCloneA.GetComponent<EnemyProjectileMechanics>().Direction = projectileDirection;

			// The three projectiles come 0.3 s apart, each from the enemy's position at that
			// moment but all along the first direction.
			yield return new WaitForSeconds(0.3f);

			GameObject projectileCloneB = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
			projectileCloneB.GetComponent<EnemyProjectileMechanics>().ShotType = _componentEnemyMechanics.ShotType;
			projectileCloneB.GetComponent<EnemyProjectileMechanics>().Direction = projectileDirection;

			yield return new WaitForSeconds(0.3f);

			GameObject projectileCloneC = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
			projectileCloneC.GetComponent<EnemyProjectileMechanics>().ShotType = _componentEnemyMechanics.ShotType;
			projectileCloneC.GetComponent<EnemyProjectileMechanics>().Direction = projectileDirection;
		} else if (_componentEnemyMechanics.ShotType == "Mine") {
			GameObject projectileClone = (GameObject)Instantiate(mine, transform.position, transform.rotation);
			projectileClone.GetComponent<EnemyProjectileMechanics>().ShotType = _componentEnemyMechanics.ShotType;
			// Mines use the separate mine prefab, get no Direction and are set to Speed 0.
			projectileClone.GetComponent<EnemyProjectileMechanics>().Speed = 0;
		}
		
		// cue enemy shot sound effect >>>> MAKE SURE ALL ENEMY FIRE SHARE A CUEING INTEGER! <<<<
		AudioSource.PlayClipAtPoint(_componentAudioController.soundEffects[3].clip, transform.position, _componentAudioController.EffectsVolume);
		
		// The next shot waits the cycle-scaled firingInterval times a random 0.5–1.5. For example,
		// an interval of 5 s gives a wait of 2.5 to 7.5 s.
		yield return new WaitForSeconds(_componentEnemyMechanics.firingInterval * Random.Range(0.5f, 1.5f));
		
		_isShootingReady = true;
	}
	
	private void InitializeScreenBounds() {
		GameObject gameCamera = GameObject.Find("Game Camera");
		// ScreenToWorldPoint of the top-right pixel gives the world corner. The minimum bounds
		// mirror it through the origin, and each side is pulled in by screenEdgePadding. For
		// example, corner (8, 5) with padding 1 gives x in [−7, 7] and y in [−4, 4].
		Vector3 topRight = gameCamera.camera.ScreenToWorldPoint(new Vector3(GameObject.Find("Game Camera").camera.pixelWidth, GameObject.Find("Game Camera").camera.pixelHeight, 0));
		_minXPosition = -topRight.x + screenEdgePadding;
		_minYPosition = -topRight.y + screenEdgePadding;
		_maxXPosition = topRight.x - screenEdgePadding;
		_maxYPosition = topRight.y - screenEdgePadding;
	}
	
	private void CheckLife() {
		// Life at or below zero triggers the full death: particle, drop, points text if a player
		// exists, points particle, score report and counter decrement.
		if (_componentEnemyMechanics.life <= 0) {
			Instantiate(deathParticle, transform.position, transform.rotation);
			Instantiate(drop, transform.position, transform.rotation);
			
			if (GameObject.FindWithTag("Player") != null) {
				// The text shows points × round(Energy × 10), at least 1. For example, Energy 0.26
				// rounds to 3, so 100 points show 300, while ScoreReport below gets the base 100.
				int energyMultiplier = Mathf.RoundToInt(GameObject.FindWithTag("Player").GetComponent<PlayerMechanics>().Energy * 10);
				if (energyMultiplier < 1) {
					energyMultiplier = 1;
				}

				GameObject fPoints = (GameObject)Instantiate(floatingPointsText, transform.position, transform.rotation);
				fPoints.GetComponent<SpriteText>().Text = (_componentEnemyMechanics.points * energyMultiplier).ToString();
			}
			
			Instantiate(pointsParticle, transform.position, transform.rotation);
			_componentScoreController.ScoreReport(_componentEnemyMechanics.points);

			_componentGameController.ChangeEnemyCounter(-1);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Removes the enemy without score, drop or particle. For the Spawner death type, it first
	/// instantiates numberOfDeathSpawns copies of deathSpawnObject at the enemy's position.
	/// </summary>
	public void KillEnemy() {
		_componentGameController.ChangeEnemyCounter(-1);

		if (_componentEnemyMechanics.DeathType == "Spawner") {
			for (int i=0; i < _componentEnemyMechanics.numberOfDeathSpawns; i++) {
				Instantiate(deathSpawnObject, transform.position, transform.rotation);
			}
		}
		Destroy(gameObject);
	}
	
	private void InitializeEnemySpawnPosition() {
		bool isEnemySpawnPositionNotSet = true;
		
		// Retries random points in the bounds until one lies farther than spawnRange from the
		// player. This needs a Player-tagged object and a play area that reaches more than
		// spawnRange away from it.
		while (isEnemySpawnPositionNotSet) {
			Vector3 spawnPosition = new Vector3(Random.Range(_minXPosition, _maxXPosition), Random.Range(_minYPosition, _maxYPosition), 0);
			float distanceFromPlayer = Vector3.Distance(spawnPosition, GameObject.FindWithTag("Player").transform.position);
			
			if (distanceFromPlayer > spawnRange) {
				transform.position = spawnPosition;
				isEnemySpawnPositionNotSet = false;
			}
		}
	}
	
	private void Animate() {
		// Components of the normalized vector are rounded to classify the move. For example, (0.9,
		// 0.44) rounds to (1, 0) and plays WalkEast, while a diagonal such as (0.71, 0.71) rounds
		// to (1, 1) and falls through to the diagonal branch.
		if (Mathf.Abs(Mathf.RoundToInt(_componentEnemyMechanics.GetMoveVector().x)) > 0 && Mathf.Abs(Mathf.RoundToInt(_componentEnemyMechanics.GetMoveVector().y)) <= 0) {
			if (_componentEnemyMechanics.GetMoveVector().x > 0) {
				_componentPackedSprite.DoAnim("WalkEast");
			} else {
				_componentPackedSprite.DoAnim("WalkWest");
			}
		} else if (Mathf.Abs(Mathf.RoundToInt(_componentEnemyMechanics.GetMoveVector().x)) <= 0 && Mathf.Abs(Mathf.RoundToInt(_componentEnemyMechanics.GetMoveVector().y)) > 0) {
			if (_componentEnemyMechanics.GetMoveVector().y < 0) {
				_componentPackedSprite.DoAnim("WalkSouth");
			} else {
				_componentPackedSprite.DoAnim("WalkNorth");
			}
		} else if (Mathf.Abs(_componentEnemyMechanics.GetMoveVector().x) > 0 && Mathf.Abs(_componentEnemyMechanics.GetMoveVector().y) > 0) {
			if (_componentEnemyMechanics.GetMoveVector().x > 0 && _componentEnemyMechanics.GetMoveVector().y < 0) {
				_componentPackedSprite.DoAnim("WalkSouthEast");
			} else if (_componentEnemyMechanics.GetMoveVector().x < 0 && _componentEnemyMechanics.GetMoveVector().y < 0) {
				_componentPackedSprite.DoAnim("WalkSouthWest");
			} else if (_componentEnemyMechanics.GetMoveVector().x > 0 && _componentEnemyMechanics.GetMoveVector().y > 0) {
				_componentPackedSprite.DoAnim("WalkNorthEast");
			} else if (_componentEnemyMechanics.GetMoveVector().x < 0 && _componentEnemyMechanics.GetMoveVector().y > 0) {
				_componentPackedSprite.DoAnim("WalkNorthWest");
			}
		} else {
			// A zero move vector swaps the current walk animation for the matching idle one. Any
			// other animation, such as the IdleSouth set at spawn, is left playing.
			if (_componentPackedSprite.GetCurAnim() != null) {
				switch (_componentPackedSprite.GetCurAnim().name) {
					case "WalkEast": 		_componentPackedSprite.DoAnim("IdleEast"); break;
					case "WalkNorth": 		_componentPackedSprite.DoAnim("IdleNorth"); break;
					case "WalkNorthEast": 	_componentPackedSprite.DoAnim("IdleNorthEast"); break;
					case "WalkNorthWest": 	_componentPackedSprite.DoAnim("IdleNorthWest"); break;
					case "WalkSouth": 		_componentPackedSprite.DoAnim("IdleSouth"); break;
					case "WalkSouthEast": 	_componentPackedSprite.DoAnim("IdleSouthEast"); break;
					case "WalkSouthWest": 	_componentPackedSprite.DoAnim("IdleSouthWest"); break;
					case "WalkWest": 		_componentPackedSprite.DoAnim("IdleWest"); break;
					default: break;
				}
			}
		}
	}

	/// <summary>
	/// The pause messages only toggle the flag that Update checks.
	/// </summary>
	void OnPause() {
		isPaused = true;
	}
	
	void OnResume() {
		isPaused = false;
	}
}
