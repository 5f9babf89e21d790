/*
 * Chooses a drop's type, lifespan and point value once in Awake, so they are set before
 * DropController's Start reads them; the pause messages only toggle a flag.
 */
using UnityEngine;

public class DropMechanics : MonoBehaviour {
	
	private string _soulHeartType = "Normal";
	private float _lifespanInSeconds;
	public int points = 0;
	
	public float lifespanInSecondsDefault = 5f;
	public float lifespanInSecondsBonus = 10f;
	
	public int pointsDefault = 5;
	public int pointsBonus = 10;
	
	public int dropRate = 41;

	protected bool isPaused = false;
	
	public string SoulHeartType {
        get {
            return _soulHeartType;
        }
        set {
            _soulHeartType = value;
        }
    }
	
	public float LifespanInSeconds {
        get {
            return _lifespanInSeconds;
        }
        set {
            _lifespanInSeconds = value;
        }
    }
	
	void Awake () {
		// Integer Random.Range excludes the upper bound, so with dropRate 41 the roll is 0 to 40.
		// Rolls 0–4 give one of five bonus types (5 chances in 41), and every other roll gives
		// Normal.
		InitializeSoulHeartType(Random.Range(0, dropRate));
	}
	
	void Start () {

	}
	
	void Update () {
		if (!isPaused) {
			
		}
	}
	
	private void InitializeSoulHeartType(int i) {
		switch (i) {
			// All bonus types share the bonus lifespan and points, and only the type name differs.
			// DropController passes that name to the sprite as an animation name, so each name
			// needs a matching animation.
			case 0: _soulHeartType = "Bouncy"; _lifespanInSeconds = lifespanInSecondsBonus; points = pointsBonus; break;
			case 1: _soulHeartType = "Blast"; _lifespanInSeconds = lifespanInSecondsBonus; points = pointsBonus; break;
			case 2: _soulHeartType = "Smart"; _lifespanInSeconds = lifespanInSecondsBonus; points = pointsBonus; break;
			case 3: _soulHeartType = "Burst"; _lifespanInSeconds = lifespanInSecondsBonus; points = pointsBonus; break;
			case 4: _soulHeartType = "Rate"; _lifespanInSeconds = lifespanInSecondsBonus; points = pointsBonus; break;
			default: _soulHeartType = "Normal"; _lifespanInSeconds = lifespanInSecondsDefault; points = pointsDefault; break;
		}
	}
	
	void OnPause() {
		isPaused = true;
	}

	void OnResume() {
		isPaused = false;
	}
}
