using UnityEngine;

/// <summary>
/// Shows the player's energy as a percentage on this object's SpriteText.
/// </summary>
public class ShieldTextController : MonoBehaviour {

	private SpriteText _componentSpriteText;

	void Start () {
		_componentSpriteText = gameObject.GetComponent<SpriteText>();
	}

	public void ChangeShieldText(int shield) {
		_componentSpriteText.Text = shield.ToString();
	}
}
