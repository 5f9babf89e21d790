// Small working replacement for the SpriteText class of a third-party Unity sprite asset, written
// from its callers: it holds the string that it shows; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour {
	public string Text { get; set; } = "";
}
