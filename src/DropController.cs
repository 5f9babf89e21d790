/*
 * Drives a pickup dropped by an enemy, taking its type, points and lifespan from the DropMechanics
 * on the same object and playing the animation named by that type. It drifts toward a nearby
 * player, and on touching the player it reports score and spawns a points particle and floating
 * points text. A coroutine destroys it with a death particle once its lifespan runs out, and
 * OnPause/OnResume messages stop and restart the drift.
 */
using UnityEngine;
using System.Collections;

public class DropController : MonoBehaviour {

	public GameObject deathParticle;
	public GameObject pointsParticleDefault;
	public GameObject pointsParticleBonus;
	private GameObject pointsParticle;
	public GameObject floatingPointsText;

	private PackedSprite _componentPackedSprite;
	private DropMechanics _componentDropMechanics;
	private ScoreController _componentScoreController;

	protected bool isPaused = false;

	public float distance = 20.0f;
	public float baseSpeed = 7.5f;
	public float speed = 0.75f;

	void Start () {
		_componentDropMechanics = gameObject.GetComponent<DropMechanics>();
		_componentPackedSprite = gameObject.GetComponentInChildren<PackedSprite>();
		_componentScoreController = GameObject.Find("Score").GetComponent<ScoreController>();

		SetAnimation(_componentDropMechanics.SoulHeartType);

		// Only the exact string "Normal" uses the default particle; every bonus type gets the
		// bonus one.
		if (_componentDropMechanics.SoulHeartType == "Normal") {
			pointsParticle = pointsParticleDefault;
		} else {
			pointsParticle = pointsParticleBonus;
		}

		LifeClock();
	}
	
	void Update () {
		if (!isPaused) {
			Move();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			_componentScoreController.ScoreReport(_componentDropMechanics.points);
			Instantiate(pointsParticle, transform.position, transform.rotation);

			// The multiplier is the player's Energy times ten, rounded and raised to at least 1.
			// For example, Energy 0.34 gives 3, so 5 points show as 15, while ScoreReport above
			// receives the unmultiplied 5.
			int energyMultiplier = Mathf.RoundToInt(GameObject.FindWithTag("Player").GetComponent<PlayerMechanics>().Energy * 10);
			if (energyMultiplier < 1) {
				energyMultiplier = 1;
			}

			GameObject fPoints = (GameObject)Instantiate(floatingPointsText, transform.position, transform.rotation);
			fPoints.GetComponent<SpriteText>().Text = (_componentDropMechanics.points * energyMultiplier).ToString();
		}
	}

	private void LifeClock() {
		StartCoroutine(LifeClockCoroutine());
	}

	IEnumerator LifeClockCoroutine() {
		yield return new WaitForSeconds(_componentDropMechanics.LifespanInSeconds);
		Instantiate(deathParticle, transform.position, transform.rotation);
		Destroy(gameObject);

	}

	private void SetAnimation(string animation) {
		_componentPackedSprite.DoAnim(animation);
	}

	private void Move() {
		if (GameObject.FindWithTag("Player") != null && Vector3.Distance(GameObject.FindWithTag("Player").transform.position, transform.position) < distance) {
			// Lerp closes a fraction deltaTime × speed × baseSpeed of the remaining gap each
			// frame. At 60 fps with the defaults that is about 0.0167 × 0.75 × 7.5 ≈ 0.094, so the
			// drop eases in rather than moving at constant speed.
			transform.position = Vector3.Lerp(transform.position, GameObject.FindWithTag("Player").transform.position, Time.deltaTime * (speed * baseSpeed));
		}
	}

	public void PickedUpDestroy() {
		Destroy(gameObject);
	}

	void OnPause() {
		isPaused = true;
	}
	
	void OnResume() {
		isPaused = false;
	}
}
