using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a new scene, as the start builds it.
/// </summary>
public abstract class SceneTest {
	protected readonly Scene scene = Scene.Build();

	protected static GameObject Player() {
		return GameObject.FindWithTag("Player");
	}

	protected static PlayerMechanics Mechanics() {
		return Player().GetComponent<PlayerMechanics>();
	}

	protected static GameObject Shield(int index) {
		return Player().GetComponent<PlayerController>().shieldSpriteObject[index];
	}

	protected static string Animation(GameObject go) {
		return go.GetComponent<PackedSprite>().GetCurAnim().name;
	}

	protected static void GodMode() {
		Player().GetComponent<PlayerController>().isGodMode = true;
	}

	protected GameObject Spawn(string prefab, float x, float y) {
		return (GameObject)Object.Instantiate(scene.prefabs[prefab], new Vector3(x, y, 0), Quaternion.identity);
	}

	/// <summary>
	/// An enemy that has come out of its spawn delay, standing still at (x, y).
	/// </summary>
	protected GameObject SpawnedEnemy(string prefab, float x, float y) {
		GameObject enemy = Spawn(prefab, 0, 0);
		enemy.GetComponent<EnemyMechanics>().speed = 0;
		Assert.True(RunUntil(() => enemy.tag == "Enemy", 1.1f));
		enemy.transform.position = new Vector3(x, y, 0);
		return enemy;
	}

	/// <summary>
	/// The scene's enemies stand still, so that they touch nothing by chance.
	/// </summary>
	protected void FreezeEnemies() {
		foreach (GameObject prefab in scene.prefabs.Values) {
			if (prefab.GetComponent<EnemyMechanics>()) {
				prefab.GetComponent<EnemyMechanics>().speed = 0;
			}
		}
	}

	/// <summary>
	/// Takes every enemy's life; each dies in its next Update once it has spawned.
	/// </summary>
	protected static void KillAll() {
		foreach (EnemyMechanics enemy in All<EnemyMechanics>()) {
			enemy.life = 0;
		}
	}

	protected static T[] All<T>() where T : Object {
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	protected static GameObject[] Clones(string prefab) {
		return All<GameObject>().Where(go => go.name == prefab + "(Clone)").ToArray();
	}

	protected static int Count(string tag) {
		return GameObject.FindGameObjectsWithTag(tag).Length;
	}

	protected static bool RunUntil(Func<bool> condition, float seconds) {
		for (int frames = Mathf.RoundToInt(seconds * 60); frames > 0 && !condition(); frames--) {
			Engine.Frame();
		}
		return condition();
	}

	protected static int Track(AudioSource source) {
		return int.Parse(source.playedClip.name.Replace("Track ", ""));
	}
}
