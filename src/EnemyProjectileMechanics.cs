using UnityEngine;

/// <summary>
/// Holds an enemy shot's type, direction and speed, set by EnemyController when it fires, and
/// picks how it flies: Smart steers at the player, Bouncy bounces off the screen edges, the others
/// fly straight. A Mine is given speed 0 and stays where it was dropped.
/// </summary>
public class EnemyProjectileMechanics : MonoBehaviour {

	private string _shotType = "Normal";
	private Vector3 _direction;
	private float _speed = 8.0f;
	private Vector3 _screenTopRight;

	protected bool isPaused = false;

	public string ShotType {
		get {
			return _shotType;
		}
		set {
			_shotType = value;
		}
	}

	public Vector3 Direction {
		get {
			return _direction;
		}
		set {
			_direction = value;
		}
	}

	public float Speed {
		get {
			return _speed;
		}
		set {
			_speed = value;
		}
	}

	void Awake () {
		Camera gameCamera = GameObject.Find("Game Camera").camera;
		_screenTopRight = gameCamera.ScreenToWorldPoint(new Vector3(gameCamera.pixelWidth, gameCamera.pixelHeight, 0));
	}

	void Update () {
		if (!isPaused) {
			if (_shotType == "Smart") {
				SteerAtPlayer();
			} else if (_shotType == "Bouncy") {
				Bounce();
			}
		}
	}

	/// <summary>
	/// With no player the shot flies straight on.
	/// </summary>
	private void SteerAtPlayer() {
		if (GameObject.FindWithTag("Player") != null) {
			_direction = (GameObject.FindWithTag("Player").transform.position - transform.position).normalized;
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
