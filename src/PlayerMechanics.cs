using UnityEngine;

/// <summary>
/// Holds the player's energy, speed, shot cost, regen and fire rate, and the power-up picked up
/// from drops, which runs out after powerUpTimerReset seconds; PlayerController applies them.
/// </summary>
public class PlayerMechanics : MonoBehaviour {

	public float speed = 0.1f;
	public float shot = 0.005f;
	public float regen = 0.1f;
	public float rate = 0.25f;
	public float powerUpRate = 0.1f;
	public float powerUpTimerReset = 10.0f;

	private float _energy = 1.0f;
	private string _powerUpState = "Normal";
	private float _powerUpTimer;

	protected bool isPaused = false;

	public float Energy {
		get {
			return _energy;
		}
		set {
			_energy = value;
		}
	}

	public float Speed {
		get {
			return speed;
		}
	}

	/// <summary>
	/// The energy one volley costs.
	/// </summary>
	public float Shot {
		get {
			return shot;
		}
	}

	/// <summary>
	/// The energy one drop restores.
	/// </summary>
	public float Regen {
		get {
			return regen;
		}
	}

	/// <summary>
	/// Seconds between volleys, shorter while the power-up is "Rate".
	/// </summary>
	public float Rate {
		get {
			if (_powerUpState == "Rate") {
				return powerUpRate;
			}
			return rate;
		}
	}

	public string PowerUpState {
		get {
			return _powerUpState;
		}
		set {
			_powerUpState = value;
		}
	}

	public float PowerUpTimer {
		get {
			return _powerUpTimer;
		}
		set {
			_powerUpTimer = value;
		}
	}

	/// <summary>
	/// The shield of the current power-up, in PlayerController.shieldSpriteObject.
	/// </summary>
	public int ShieldSpriteObjectIndex {
		get {
			switch (_powerUpState) {
				case "Bouncy":	return 1;
				case "Blast":	return 2;
				case "Smart":	return 3;
				case "Burst":	return 4;
				case "Rate":	return 5;
				default:		return 0;
			}
		}
	}

	void Update () {
		if (!isPaused) {
			CountDownPowerUp();
		}
	}

	private void CountDownPowerUp() {
		if (_powerUpState != "Normal") {
			_powerUpTimer -= Time.deltaTime;
			if (_powerUpTimer <= 0) {
				_powerUpState = "Normal";
			}
		}
	}

	void OnPause() {
		isPaused = true;
	}

	void OnResume() {
		isPaused = false;
	}
}
