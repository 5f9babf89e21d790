// Plain stand-in for the Unity engine, not Unity's code: the built-in components that the game's
// scripts call. Nothing is rendered and no sound is played.
namespace UnityEngine {

	/// <summary>
	/// Orthographic, centred on its position.
	/// </summary>
	public class Camera : Component {
		public float orthographicSize = 5f;
		public int pixelWidth = 1600;
		public int pixelHeight = 900;

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float halfWidth = orthographicSize * pixelWidth / pixelHeight;
			return new Vector3(transform.position.x + (position.x / pixelWidth * 2f - 1f) * halfWidth, transform.position.y + (position.y / pixelHeight * 2f - 1f) * orthographicSize, position.z);
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f;

		/// <summary>
		/// Stand-in only: the clip that Play last played.
		/// </summary>
		public AudioClip playedClip;

		public void Play() {
			playedClip = clip;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
		}
	}

	public class GUITexture : Component {
		public Color color;
	}

	public class Material {
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	/// <summary>
	/// A plain sphere of the given radius around the object's position.
	/// </summary>
	public class Collider : Component {
		public bool enabled = true;
		public float radius = 0.5f;
	}
}
