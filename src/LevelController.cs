using UnityEngine;

/// <summary>
/// Shows the cycle and level, counting from 1, as "1-1" on this object's SpriteText.
/// </summary>
public class LevelController : MonoBehaviour {

	private SpriteText _componentSpriteText;

	void Start () {
		_componentSpriteText = gameObject.GetComponent<SpriteText>();
	}

	public void ChangeLevelText(int cycle, int level) {
		_componentSpriteText.Text = (cycle + 1) + "-" + (level + 1);
	}
}
