using UnityEngine;

/// <summary>
/// Holds a banner for each level; GameController toggles a level's banner when its intro begins
/// and again when it ends.
/// </summary>
public class MenuSystemController : MonoBehaviour {

	public GameObject[] levelTexts;

	public void ToggleLevelText(int level) {
		levelTexts[level].renderer.enabled = !levelTexts[level].renderer.enabled;
	}
}
