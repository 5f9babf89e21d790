using UnityEngine;
using System.Collections;

/// <summary>
/// Moves an enemy shot or mine by its EnemyProjectileMechanics and removes it when it hits the
/// player or its lifespan runs out.
/// </summary>
public class EnemyProjectileController : MonoBehaviour {

	public float lifespanInSeconds = 3.0f;

	private EnemyProjectileMechanics _componentEnemyProjectileMechanics;

	protected bool isPaused = false;

	void Start () {
		_componentEnemyProjectileMechanics = gameObject.GetComponent<EnemyProjectileMechanics>();
		// Started here rather than in Awake, so a Burst shot's shortened lifespan is the one used.
		LifeClock();
	}

	void Update () {
		if (!isPaused) {
			Move();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			Destroy(gameObject);
		}
	}

	private void Move() {
		transform.Translate(_componentEnemyProjectileMechanics.Direction * _componentEnemyProjectileMechanics.Speed * Time.deltaTime);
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
