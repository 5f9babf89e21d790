using UnityEngine;

/// <summary>
/// Shows the lives left on this object's SpriteText.
/// </summary>
public class LivesTextController : MonoBehaviour {

	private SpriteText _componentSpriteText;

	void Start () {
		_componentSpriteText = gameObject.GetComponent<SpriteText>();
	}

	public void ChangeLivesText(int lives) {
		_componentSpriteText.Text = lives.ToString();
	}
}
