/*
 * Supplies an enemy's move direction, its shot and death type strings and its life to
 * EnemyController. Start picks a random starting step and variant for the boxing and strafing
 * patterns and converts the shooting and death enums into the strings the controller compares.
 * While unpaused, Update starts a coroutine whenever no direction change is pending. That
 * coroutine picks a new move vector for the current behaviour, then waits a randomised interval
 * before allowing the next.
 */
using UnityEngine;
using System.Collections;

public class EnemyMechanics : MonoBehaviour
{
	public enum MovementBehavior {
		none, 
		wandering,
		chasing,
		boxing,
		strafing
	}
	
	public enum ShootingBehavior {
		none,
		normal,
		bouncy,
		blast,
		burst,
		rapid,
		smart,
		mine
	}
	
	public enum DeathBehavior {
		none,
		spawner
	}

	public MovementBehavior movementBehavior = MovementBehavior.wandering;
	public ShootingBehavior shootingBehavior;
	public DeathBehavior deathBehavior;
	
	public float speed = 0.5F;
	public float life = 0.1F;
	public int points = 100;
	public int numberOfDeathSpawns;
	public float changeDirectionInterval = 2.0f;
	public float firingInterval = 5.0f;
	public bool pointBonus;

	private string _shotType = "Normal";
	private string _deathType = "None";
	private Vector3 _moveVector;
	private bool _isMoveVectorReady = true;
	private int _arrayPosition;
	private int _patternVarient;
	/// <summary>
	/// These are two four-step square paths: variant 0 goes right, down, left, up, and variant 1
	/// goes left, down, right, up.
	/// </summary>
	private int[,,] _boxPattern = new int[,,] {{{1, 0},  {0, -1},  {-1, 0}, {0,1 }},
											   {{-1, 0}, {0, -1},  {1,  0}, {0,1 }}};
	/// <summary>
	/// Variant 0 strafes left and right; variant 1 strafes down and up.
	/// </summary>
	private int[,,] _strafePattern = new int[,,] {{{-1, 0},  {1, 0}},
											      {{0, -1}, {0, 1}}};
	protected bool isPaused = false;
	
	public string ShotType {
		get {
			return _shotType;
		}
		set {
			_shotType = value;
		}
	}
	
	public string DeathType {
		get {
			return _deathType;
		}
		set {
			_deathType = value;
		}
	}
	
	void Start ()
	{
		if (movementBehavior == MovementBehavior.boxing || movementBehavior == MovementBehavior.strafing) {
			// The start index is 0–3 even for strafing's two steps. SetMoveVectorCoroutine wraps
			// any index above 1 to 0 before reading, so strafing begins at step 0 in three rolls
			// of four.
			_arrayPosition = Random.Range(0, 4);
			_patternVarient = Random.Range(0, 2);
		}
		SetShotType();
		SetOnDeathBehavior();
	}
	
	void Update ()
	{
		if (!isPaused) {
			SetMoveVector();
		}
	}
	
	private void SetMoveVector() {
		if (_isMoveVectorReady) {
			StartCoroutine(SetMoveVectorCoroutine());
		}
	}
	
	IEnumerator SetMoveVectorCoroutine() {
		_isMoveVectorReady = false;
		switch (movementBehavior) {
			// Integer Random.Range excludes 2, so each axis is −1, 0 or 1. A roll of (0, 0) makes
			// the enemy stand still until the next change.
			case MovementBehavior.wandering: _moveVector = new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), 0); break;
			case MovementBehavior.chasing:
				if (GameObject.FindWithTag("Player") != null) {
					_moveVector = GameObject.FindWithTag("Player").transform.position - transform.position; 	 
				} else {
					// With no player, the enemy switches to wandering for good. The move vector
					// keeps its last value until the next change.
					movementBehavior = MovementBehavior.wandering;
				}
				break;
			case MovementBehavior.boxing:
				if (_arrayPosition > 3) {
					_arrayPosition = 0;
				}
				
				_moveVector = new Vector3(_boxPattern[_patternVarient, _arrayPosition, 0], _boxPattern[_patternVarient, _arrayPosition, 1], 0);
				_arrayPosition += 1;
				break;
			case MovementBehavior.strafing:
				if (_arrayPosition > 1) {
					_arrayPosition = 0;
				}
				
				_moveVector = new Vector3(_strafePattern[_patternVarient, _arrayPosition, 0], _strafePattern[_patternVarient, _arrayPosition, 1], 0);
				_arrayPosition += 1;
				break;
				
		}
		// For example, changeDirectionInterval 2 gives a wait of 1 to 3 s. MovementBehavior.none
		// never sets the vector, so it stays zero.
		yield return new WaitForSeconds(changeDirectionInterval * Random.Range(0.5f, 1.5f));
		_isMoveVectorReady = true;
	}
	
	public Vector3 GetMoveVector() {
		// The vector is normalized so that speed alone sets the rate; a zero vector stays zero.
		return _moveVector.normalized;
	}
	
	public void ApplyDamage(float damage) {
		// Life is not clamped; EnemyController acts once it reaches zero or below.
		life -= damage;
	}
	
	private void SetShotType() {
		// EnemyController compares these exact strings. none and any unlisted value give "None",
		// which Shoot skips.
		switch (shootingBehavior) {
			case ShootingBehavior.normal: 	_shotType = "Normal";	break;
			case ShootingBehavior.bouncy: 	_shotType = "Bouncy";	break;
			case ShootingBehavior.blast: 	_shotType = "Blast";	break;
			case ShootingBehavior.burst: 	_shotType = "Burst";	break;
			case ShootingBehavior.rapid: 	_shotType = "Rapid";	break;
			case ShootingBehavior.smart: 	_shotType = "Smart";	break;
			case ShootingBehavior.mine: 	_shotType = "Mine";	    break;
			default: 						_shotType = "None";		break;
		}
	}
	
	private void SetOnDeathBehavior() {
		switch (deathBehavior) {
			case DeathBehavior.spawner: 	_deathType = "Spawner";	break;
			default: 						_deathType = "None";	break;
		}
	}

	void OnPause() {
		isPaused = true;
	}
	
	void OnResume() {
		isPaused = false;
	}
}
