using UnityEngine;

/// <summary>
/// Places every spawner prefab at its own position, then destroys itself, leaving only the
/// spawners.
/// </summary>
public class SpawnersGroupController : MonoBehaviour {

	public GameObject[] spawners;
	
	// Use this for initialization
	void Start () {
		SpawnTheSpawners();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void SpawnTheSpawners() {
		foreach (GameObject spawner in spawners) {
			Instantiate (spawner, spawner.transform.position, spawner.transform.rotation);
		}
		Destroy (gameObject);
	}
}
