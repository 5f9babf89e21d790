/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {
	private void Start() {
		
	}
	
	private void Update() {
		
		
	}
}
