// Small working replacement for the PackedSprite class of a third-party Unity sprite asset, written
// from its callers: it keeps the animation it plays and whether it is hidden; nothing is drawn.
using UnityEngine;

public class PackedSprite : MonoBehaviour {

	public class Animation {
		public string name;
	}

	public bool hidden;
	private Animation _currentAnimation;

	public void DoAnim(string name) {
		_currentAnimation = new Animation { name = name };
	}

	/// <summary>
	/// Null before any animation has been played.
	/// </summary>
	public Animation GetCurAnim() {
		return _currentAnimation;
	}

	public void Hide(bool hide) {
		hidden = hide;
	}
}
