using UnityEngine;

/// <summary>
/// Adds the points that enemies and drops report to the score and shows it on this object's
/// SpriteText.
/// </summary>
public class ScoreController : MonoBehaviour {

	public int score = 0;

	private SpriteText _componentSpriteText;

	void Start () {
		_componentSpriteText = gameObject.GetComponent<SpriteText>();
	}

	public void ScoreReport(int points) {
		score += points;
		_componentSpriteText.Text = score.ToString();
	}
}
