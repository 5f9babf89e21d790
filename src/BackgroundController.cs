using UnityEngine;

/// <summary>
/// Holds the backgrounds and shows one of them at a time.
/// </summary>
public class BackgroundController : MonoBehaviour {

	public GameObject[] backgrounds;

	public void SwitchRandomBackground() {
		int shown = Random.Range(0, backgrounds.Length);
		for (int i = 0; i < backgrounds.Length; i++) {
			backgrounds[i].renderer.enabled = (i == shown);
		}
	}
}
