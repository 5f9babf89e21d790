using UnityEngine;

/// <summary>
/// Holds a player shot's direction, speed and power, and picks how it flies from the player's
/// power-up when it is fired: Bouncy bounces off the screen edges, Smart steers at the
/// targetNumber-th live enemy, the others fly straight. ProjectileController moves it.
/// </summary>
public class ProjectileMechanics : MonoBehaviour {

	public float speed = 20.0f;
	public float power = 0.1f;
	public int targetNumber;

	private string _shotType = "Normal";
	private Vector3 _direction;
	private Vector3 _screenTopRight;

	protected bool isPaused = false;

	public Vector3 Direction {
		get {
			return _direction;
		}
		set {
			_direction = value;
		}
	}

	void Awake () {
		// Shots are instantiated by the player, so it is there to read the power-up from.
		_shotType = GameObject.FindWithTag("Player").GetComponent<PlayerMechanics>().PowerUpState;
		Camera gameCamera = GameObject.Find("Game Camera").camera;
		_screenTopRight = gameCamera.ScreenToWorldPoint(new Vector3(gameCamera.pixelWidth, gameCamera.pixelHeight, 0));
	}

	void Update () {
		if (!isPaused) {
			if (_shotType == "Smart") {
				SteerAtEnemy();
			} else if (_shotType == "Bouncy") {
				Bounce();
			}
		}
	}

	/// <summary>
	/// Aims at the targetNumber-th live enemy, or the first when there are fewer; with none the
	/// shot flies straight on.
	/// </summary>
	private void SteerAtEnemy() {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		if (enemies.Length > 0) {
			GameObject target = enemies[targetNumber < enemies.Length ? targetNumber : 0];
			_direction = (target.transform.position - transform.position).normalized;
		}
	}

	/// <summary>
	/// Turns back whichever part of the direction leads further past a screen edge.
	/// </summary>
	private void Bounce() {
		if (Mathf.Abs(transform.position.x) > _screenTopRight.x && transform.position.x * _direction.x > 0) {
			_direction.x = -_direction.x;
		}
		if (Mathf.Abs(transform.position.y) > _screenTopRight.y && transform.position.y * _direction.y > 0) {
			_direction.y = -_direction.y;
		}
	}

	void OnPause() {
		isPaused = true;
	}

	void OnResume() {
		isPaused = false;
	}
}
