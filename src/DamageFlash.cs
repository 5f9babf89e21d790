/*
 * Flashes a GUI texture on hit: FlashWhenHit starts a coroutine that keeps the texture's colour,
 * sets its alpha to 0.5, waits 0.05 seconds and then sets the alpha to 0.
 */
using UnityEngine;
using System.Collections;

public class DamageFlash : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void FlashWhenHit() {
		StartCoroutine(FlashWhenHitCoroutine());
	}
	
	IEnumerator FlashWhenHitCoroutine() {
		guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, 0.5f);
		yield return new WaitForSeconds(0.05f);
		guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, 0f);
	}
}
