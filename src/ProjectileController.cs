using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a player shot by its ProjectileMechanics and removes it when it hits an enemy or its
/// lifespan runs out.
/// </summary>
public class ProjectileController : MonoBehaviour {

	public float lifespanInSeconds = 1.5f;

	private ProjectileMechanics _componentProjectileMechanics;

	protected bool isPaused = false;

	void Start () {
		_componentProjectileMechanics = gameObject.GetComponent<ProjectileMechanics>();
		// Started here rather than in Awake, so a Burst shot's shortened lifespan is the one used.
		LifeClock();
	}

	void Update () {
		if (!isPaused) {
			Move();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Enemy") {
			Destroy(gameObject);
		}
	}

	private void Move() {
		transform.Translate(_componentProjectileMechanics.Direction * _componentProjectileMechanics.speed * Time.deltaTime);
	}

	private void LifeClock() {
		StartCoroutine(LifeClockCoroutine());
	}

	IEnumerator LifeClockCoroutine() {
		yield return new WaitForSeconds(lifespanInSeconds);
		Destroy(gameObject);
	}

	void OnPause() {
		isPaused = true;
	}

	void OnResume() {
		isPaused = false;
	}
}
