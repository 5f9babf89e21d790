// The start: builds in code the scene that the Unity editor would hold, with the game's own
// scripts, and does the engine host's part: it runs the frames and feeds the typed input.
// Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The fields stay null until BuildScene runs, and only Build calls it. They are public so that
/// Command, Status and the tests can reach the built objects.
/// </summary>
public class Scene {

	/// <summary>
	/// Main prints this once at the start. Command returns it for any line it does not recognise,
	/// including a known word with the wrong number of arguments, such as "move 1".
	/// </summary>
	public const string Help = "commands: start | gameplay story | gameplay survival | move X Y | fire X Y | run SECONDS | pause | resume | quit";

	public GameController gameController;
	public GamePlayController gamePlayController;
	public SpriteText score;
	public SpriteText lives;
	public SpriteText level;
	public SpriteText shield;
	public GameObject[] banners;
	public GameObject[] backgrounds;
	public AudioController audioController;
	public SoundtrackController soundtrackController;
	/// <summary>
	/// Holds every template made through Prefab, keyed by its name; a second template with the same
	/// name would replace the first. Enemy reads several of these keys, and the tests read them to
	/// compare clones with their templates.
	/// </summary>
	public readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// Reads commands until input ends or a line reads "quit" (surrounding spaces allowed), skips
	/// blank lines and prints each command's reply.
	/// </summary>
	public static void Main() {
		Scene scene = Build();
		Console.WriteLine(Help);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			if (line.Trim() != "") {
				Console.WriteLine(scene.Command(line));
			}
		}
	}

	/// <summary>
	/// Clears the engine, builds the scene and runs its first frame, in which every script starts.
	/// </summary>
	public static Scene Build() {
		Engine.Clear();
		Scene scene = new Scene();
		scene.BuildScene();
		Engine.Frame();
		return scene;
	}

	/// <summary>
	/// Carries out one typed command and says what came of it.
	/// </summary>
	public string Command(string line) {
		// RemoveEmptyEntries folds runs of spaces, so "move  1   0" splits into the same three
		// words as "move 1 0".
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0f;
		float y = 0f;
		// hasNumbers is true only for exactly three words whose last two parse. The run branch
		// below reuses x for its own number.
		bool hasNumbers = words.Length == 3 && Number(words[1], out x) && Number(words[2], out y);
		// "start" drives GameController's story play, while "gameplay" drives the separate
		// GamePlayController that sits on the same object.
		if (words.Length == 1 && words[0] == "start") {
			gameController.StartGame();
			return "story game started";
		} else if (words.Length == 2 && words[0] == "gameplay" && (words[1] == "story" || words[1] == "survival")) {
			// The mode is set before StartGame so that the start sees it.
			gamePlayController.gameMode = words[1] == "story" ? GamePlayController.GameMode.story : GamePlayController.GameMode.survival;
			gamePlayController.StartGame();
			return words[1] + " mode started";
		} else if (hasNumbers && (words[0] == "move" || words[0] == "fire")) {
			// The axis names are built from the verb: "fire 1 0" sets HorizontalFire to 1 and
			// VerticalFire to 0. The values stay until another move or fire command changes them,
			// which is why stopping takes "move 0 0" or "fire 0 0".
			string axis = words[0] == "move" ? "Move" : "Fire";
			Input.SetAxis("Horizontal" + axis, x);
			Input.SetAxis("Vertical" + axis, y);
			return words[0] + " " + x + " " + y;
		} else if (words.Length == 2 && words[0] == "run" && Number(words[1], out x) && x >= 0) {
			Engine.Run(x);
			return Status();
		} else if (words.Length == 1 && (words[0] == "pause" || words[0] == "resume")) {
			string message = words[0] == "pause" ? "OnPause" : "OnResume";
			// Pausing sets timeScale to 0 and sends OnPause to every GameObject found; resuming
			// restores 1 and sends OnResume. The tests show that while paused the player, shots,
			// drops and power-up timers stand still, and that they move again after resume.
			Time.timeScale = words[0] == "pause" ? 0f : 1f;
			foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject))) {
				go.SendMessage(message);
			}
			return words[0] == "pause" ? "paused" : "resumed";
		}
		return Help;
	}

	/// <summary>
	/// What a player would see.
	/// </summary>
	public string Status() {
		// Builds one line from the live objects. The player part stays "no player" when nothing
		// tagged Player is found, as between a death and a respawn.
		GameObject player = GameObject.FindWithTag("Player");
		string playerText = "no player";
		if (player) {
			// The shield named is the first of the player's shield children whose renderer is on,
			// in lower case, so the Bouncy power-up reads "shield bouncy".
			GameObject shown = Array.Find(player.GetComponent<PlayerController>().shieldSpriteObject, s => s.renderer.enabled);
			playerText = "player " + player.transform.position + " " + shown.name.ToLower();
		}
		// Banners print 1-based, so a shown banners[0] reads "level 1", and "-" means none is
		// shown. The background prints its raw index, which is -1 when all are hidden.
		int banner = Array.FindIndex(banners, b => b.renderer.enabled);
		return "score " + score.Text + " | lives " + lives.Text + " | level " + level.Text + " | shield " + shield.Text
			+ " | banner " + (banner < 0 ? "-" : "level " + (banner + 1))
			+ " | background " + Array.FindIndex(backgrounds, b => b.renderer.enabled)
			+ " | music " + audioController.audio.playedClip.name + ", " + soundtrackController.audio.playedClip.name
			+ " | " + playerText
			+ " | enemies " + GameObject.FindGameObjectsWithTag("Enemy").Length
			+ ", drops " + GameObject.FindGameObjectsWithTag("Drop").Length
			+ ", shots " + GameObject.FindGameObjectsWithTag("Player Projectile").Length
			+ ", enemy shots " + GameObject.FindGameObjectsWithTag("EnemyProjectile").Length;
	}

	/// <summary>
	/// InvariantCulture makes "0.5" parse the same on every machine. NumberStyles.Float accepts a
	/// sign, a decimal point and an exponent, so "1e1" reads as 10, but it does not accept
	/// thousands separators.
	/// </summary>
	private static bool Number(string word, out float value) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// BuildPrefabs runs last because the GameController it makes is handed the score, level and
	/// lives objects created here.
	/// </summary>
	private void BuildScene() {
		GameObject gameCamera = new GameObject("Game Camera");
		gameCamera.transform.position = new Vector3(0, 0, -10);
		gameCamera.AddComponent<Camera>().orthographicSize = 9;

		// Score and shield start as "0" and "100". Level and lives stay empty until a game starts
		// and fills them, for example with "1-1" and "2" after start.
		score = Text("Score", "0");
		score.gameObject.AddComponent<ScoreController>();
		level = Text("Level", "");
		level.gameObject.AddComponent<LevelController>();
		lives = Text("Lives", "");
		lives.gameObject.AddComponent<LivesTextController>();
		shield = Text("Shield", "100");
		shield.gameObject.AddComponent<ShieldTextController>();

		GameObject damage = new GameObject("Damage");
		// Alpha 0 keeps the red overlay invisible. The tests show a hit raising it to 0.5 and it
		// being back to 0 within 0.1 seconds.
		damage.AddComponent<GUITexture>().color = new Color(1, 0, 0, 0);
		damage.AddComponent<DamageFlash>();

		GameObject audioObject = new GameObject("AudioController");
		// The music player has its own AudioSource plus ten track children and eight effect
		// children. Their clips are named "Track 0" to "Track 9" and "Effect 0" to "Effect 7", so
		// PlayTrack(5) plays "Track 5".
		audioObject.AddComponent<AudioSource>();
		audioController = audioObject.AddComponent<AudioController>();
		audioController._componentAudioSourceSoundtrack = Sources(audioObject, "Track ", 10);
		audioController.soundEffects = Sources(audioObject, "Effect ", 8);

		GameObject soundtrack = new GameObject("Soundtrack");
		soundtrack.AddComponent<AudioSource>();
		soundtrackController = soundtrack.AddComponent<SoundtrackController>();
		// Index order matters: PlayTrack(0) plays "Menu Theme", and index 1 is "Game Theme", the
		// one heard once the scene has started.
		soundtrackController.clip = new AudioClip[] { new AudioClip("Menu Theme"), new AudioClip("Game Theme") };

		GameObject backgroundSystem = new GameObject("Background System");
		// Builds three backgrounds and four banners, one banner per story level, all hidden by
		// Children. Background 0 is switched on below so that a background shows before any game
		// starts.
		backgrounds = Children(backgroundSystem, "Background ", 3);
		backgroundSystem.AddComponent<BackgroundController>().backgrounds = backgrounds;
		GameObject menuSystem = new GameObject("Menu System");
		banners = Children(menuSystem, "Level Banner ", 4);
		menuSystem.AddComponent<MenuSystemController>().levelTexts = banners;
		backgrounds[0].renderer.enabled = true;

		BuildPrefabs();
	}

	private void BuildPrefabs() {
		// Order matters: Enemy looks up Drop, Spawn Particle, Death Particle, Enemy Shot, Mine,
		// the points particles and Floating Points by name. The dictionary indexer throws
		// KeyNotFoundException if any of them is built after the first enemy. A radius of 0 gives
		// a template with no Collider.
		GameObject deathParticle = Prefab("Death Particle", "Untagged", 0);
		GameObject pointsParticleDefault = Prefab("Points Particle", "Untagged", 0);
		GameObject pointsParticleBonus = Prefab("Bonus Points Particle", "Untagged", 0);
		GameObject floatingPointsText = Prefab("Floating Points", "Untagged", 0);
		floatingPointsText.AddComponent<SpriteText>();

		GameObject playerShot = Prefab("Player Shot", "Player Projectile", 0.3f);
		playerShot.AddComponent<ProjectileController>();
		playerShot.AddComponent<ProjectileMechanics>();
		GameObject enemyShot = Prefab("Enemy Shot", "EnemyProjectile", 0.3f);
		enemyShot.AddComponent<EnemyProjectileController>();
		enemyShot.AddComponent<EnemyProjectileMechanics>();
		GameObject mine = Prefab("Mine", "EnemyProjectile", 0.4f);
		// Mines use the enemy-shot scripts but live 8 seconds. The tests show that a mine stays
		// where it was laid while other shots fly on.
		mine.AddComponent<EnemyProjectileController>().lifespanInSeconds = 8;
		mine.AddComponent<EnemyProjectileMechanics>();

		GameObject drop = Prefab("Drop", "Drop", 0.5f);
		drop.AddComponent<PackedSprite>();
		DropController dropController = drop.AddComponent<DropController>();
		dropController.deathParticle = deathParticle;
		dropController.pointsParticleDefault = pointsParticleDefault;
		dropController.pointsParticleBonus = pointsParticleBonus;
		dropController.floatingPointsText = floatingPointsText;
		drop.AddComponent<DropMechanics>();

		GameObject player = Prefab("Player", "Player", 0.5f);
		player.AddComponent<PackedSprite>();
		PlayerController playerController = player.AddComponent<PlayerController>();
		player.AddComponent<PlayerMechanics>();
		playerController.projectileObject = playerShot;
		playerController.deathObject = Prefab("Player Death", "Untagged", 0);
		playerController.deathParticle = deathParticle;
		// Makes six hidden shield children, renamed so that index i matches powerUps[i]: Shield(1)
		// is "Shield Bouncy" and Shield(5) is "Shield Rate". The shield shown follows the current
		// power-up.
		playerController.shieldSpriteObject = Children(player, "Shield ", 6);
		string[] powerUps = { "Normal", "Bouncy", "Blast", "Smart", "Burst", "Rate" };
		for (int i = 0; i < powerUps.Length; i++) {
			playerController.shieldSpriteObject[i].name = "Shield " + powerUps[i];
			playerController.shieldSpriteObject[i].AddComponent<PackedSprite>();
		}

		// Built only so that Enemy can find it in prefabs.
		Prefab("Spawn Particle", "Untagged", 0);

		// The spawned chaser is made first because the spawner enemy needs it as its death spawn.
		// On death the spawner enemy leaves numberOfDeathSpawns (2) of them at its own position.
		GameObject spawnedChaser = Enemy("Spawned Chaser", EnemyMechanics.MovementBehavior.chasing, EnemyMechanics.ShootingBehavior.none);
		spawnedChaser.GetComponent<EnemyController>().isMonsterSpawnedEnemy = true;
		GameObject spawnerEnemy = Enemy("Spawner Enemy", EnemyMechanics.MovementBehavior.boxing, EnemyMechanics.ShootingBehavior.normal);
		spawnerEnemy.GetComponent<EnemyController>().deathSpawnObject = spawnedChaser;
		EnemyMechanics spawnerMechanics = spawnerEnemy.GetComponent<EnemyMechanics>();
		spawnerMechanics.deathBehavior = EnemyMechanics.DeathBehavior.spawner;
		spawnerMechanics.numberOfDeathSpawns = 2;
		spawnerMechanics.pointBonus = true;
		spawnerMechanics.points = 300;

		// The order of this array is the index that GamePlayController's min and max prefab
		// locations select from. Story level 0 takes indexes 0 to 1 (Wanderer, Chaser), level 1
		// takes 2 to 4, and level 2 takes 5 to 8; survival uses the first two.
		GameObject[] enemies = {
			Enemy("Wanderer", EnemyMechanics.MovementBehavior.wandering, EnemyMechanics.ShootingBehavior.normal),
			Enemy("Chaser", EnemyMechanics.MovementBehavior.chasing, EnemyMechanics.ShootingBehavior.none),
			Enemy("Bouncy Boxer", EnemyMechanics.MovementBehavior.boxing, EnemyMechanics.ShootingBehavior.bouncy),
			Enemy("Blast Strafer", EnemyMechanics.MovementBehavior.strafing, EnemyMechanics.ShootingBehavior.blast),
			Enemy("Burst Chaser", EnemyMechanics.MovementBehavior.chasing, EnemyMechanics.ShootingBehavior.burst),
			Enemy("Rapid Wanderer", EnemyMechanics.MovementBehavior.wandering, EnemyMechanics.ShootingBehavior.rapid),
			Enemy("Smart Chaser", EnemyMechanics.MovementBehavior.chasing, EnemyMechanics.ShootingBehavior.smart),
			Enemy("Mine Strafer", EnemyMechanics.MovementBehavior.strafing, EnemyMechanics.ShootingBehavior.mine),
			spawnerEnemy
		};

		GameObject gameControllerObject = new GameObject("Game Controller");
		gameController = gameControllerObject.AddComponent<GameController>();
		gameController.playerObject = player;
		gameController.scoreUI = score.gameObject;
		gameController.levelUI = level.gameObject;
		gameController.livesUI = lives.gameObject;
		// One spawner group a level; enemyCountForLevel is the number of waves its spawners make.
		gameController.spawnerObjects = new GameObject[] {
			Group("Level 1 Spawners", Spawner(enemies[0], 1, 2, 2), Spawner(enemies[1], 3, 1, 1)),
			Group("Level 2 Spawners", Spawner(enemies[2], 1, 1, 1), Spawner(enemies[3], 2, 1, 1), Spawner(enemies[4], 3, 1, 1)),
			Group("Level 3 Spawners", Spawner(enemies[5], 1, 1, 1), Spawner(enemies[6], 2, 1, 1), Spawner(enemies[7], 3, 1, 1)),
			Group("Level 4 Spawners", Spawner(enemies[8], 1, 1, 1), Spawner(enemies[1], 2, 2, 2))
		};
		// Each count equals the waves of its group: level 1 has the Wanderer spawner's 2 waves
		// plus the Chaser's 1, giving 3, and level 4 has 1 plus 2. The four groups, four counts
		// and four banners are kept in step.
		gameController.enemyCountForLevel = new int[] { 3, 3, 3, 3 };

		gamePlayController = gameControllerObject.AddComponent<GamePlayController>();
		gamePlayController.player = player;
		gamePlayController.scoreUI = score.gameObject;
		gamePlayController.enemyPrefabs = enemies;
		gamePlayController.enemyPrefabsSurvivalMode = new GameObject[] { enemies[0], enemies[1] };
		// The tests show survival spawning stopping at 51 enemies and starting again only once
		// kills bring the count down to this 30.
		gamePlayController.enemyMinParLevel = 30;
		// Sets up three story levels, each array indexed by level: 3, 4 and 5 enemies, spawned
		// 1.0, 0.8 and 0.6 seconds apart, from the prefab ranges set below. After the last level,
		// play wraps back to level 0.
		gamePlayController.totalEnemiesPerLevel = new int[] { 3, 4, 5 };
		gamePlayController.spawnIntervalPerLevel = new float[] { 1.0f, 0.8f, 0.6f };
		gamePlayController.minPrefabLocation = new int[] { 0, 2, 5 };
		gamePlayController.maxPrefabLocation = new int[] { 1, 4, 8 };
	}

	/// <summary>
	/// Makes a template through Engine.Prefab, tags it and registers it by name. Only a positive
	/// radius adds a Collider, so templates given radius 0 have none.
	/// </summary>
	private GameObject Prefab(string name, string tag, float colliderRadius) {
		GameObject prefab = Engine.Prefab(name);
		prefab.tag = tag;
		if (colliderRadius > 0) {
			prefab.AddComponent<Collider>().radius = colliderRadius;
		}
		prefabs[name] = prefab;
		return prefab;
	}

	/// <summary>
	/// Hidden and harmless until EnemyController's spawn delay ends.
	/// </summary>
	private GameObject Enemy(string name, EnemyMechanics.MovementBehavior movement, EnemyMechanics.ShootingBehavior shooting) {
		// Enemies start Untagged with the collider off; the tests show the tag becoming Enemy and
		// the collider turning on about one second after spawning. Every enemy shares speed 0.04,
		// which the second cycle raises to 0.06. The prefabs looked up here must already exist.
		GameObject enemy = Prefab(name, "Untagged", 0.75f);
		enemy.GetComponent<Collider>().enabled = false;
		enemy.AddComponent<PackedSprite>().Hide(true);
		EnemyController enemyController = enemy.AddComponent<EnemyController>();
		enemyController.drop = prefabs["Drop"];
		enemyController.spawnParticle = prefabs["Spawn Particle"];
		enemyController.deathParticle = prefabs["Death Particle"];
		enemyController.projectile = prefabs["Enemy Shot"];
		enemyController.mine = prefabs["Mine"];
		enemyController.pointsParticleDefault = prefabs["Points Particle"];
		enemyController.pointsParticleBonus = prefabs["Bonus Points Particle"];
		enemyController.floatingPointsText = prefabs["Floating Points"];
		EnemyMechanics enemyMechanics = enemy.AddComponent<EnemyMechanics>();
		enemyMechanics.movementBehavior = movement;
		enemyMechanics.shootingBehavior = shooting;
		enemyMechanics.speed = 0.04f;
		return enemy;
	}

	private GameObject Spawner(GameObject enemy, float initialWaveDelay, float spawnInterval, int wavesPerLevel) {
		// The delay is part of the name so that two spawners of the same enemy get different keys,
		// such as "Chaser Spawner 3" in level 1 and "Chaser Spawner 2" in level 4. The position
		// follows the delay: x = 6 * 1 - 12 = -6, a delay of 2 gives 0 and a delay of 3 gives 6,
		// all at y 6.
		GameObject spawner = Prefab(enemy.name + " Spawner " + initialWaveDelay, "Untagged", 0);
		// Each spawner stands at its own place along the top of the arena.
		spawner.transform.position = new Vector3(6 * initialWaveDelay - 12, 6, 0);
		SpawnerController spawnerController = spawner.AddComponent<SpawnerController>();
		spawnerController.enemy = enemy;
		spawnerController.initialWaveDelay = initialWaveDelay;
		spawnerController.spawnInterval = spawnInterval;
		spawnerController.wavesPerLevel = wavesPerLevel;
		return spawner;
	}

	/// <summary>
	/// The group is itself a template. The tests show a started level's group clone replaced by
	/// clones of its spawners within 0.1 seconds.
	/// </summary>
	private GameObject Group(string name, params GameObject[] spawners) {
		GameObject group = Prefab(name, "Untagged", 0);
		group.AddComponent<SpawnersGroupController>().spawners = spawners;
		return group;
	}

	/// <summary>
	/// HUD texts are plain scene objects, not prefabs, so they never enter the prefabs dictionary.
	/// </summary>
	private static SpriteText Text(string name, string text) {
		SpriteText spriteText = new GameObject(name).AddComponent<SpriteText>();
		spriteText.Text = text;
		return spriteText;
	}

	/// <summary>
	/// Children with a Renderer, hidden.
	/// </summary>
	private static GameObject[] Children(GameObject parent, string name, int count) {
		// Names count from 0, as "Shield 0" to "Shield 5", and each child is parented so that it
		// moves with its parent.
		GameObject[] children = new GameObject[count];
		for (int i = 0; i < count; i++) {
			children[i] = new GameObject(name + i);
			children[i].transform.parent = parent.transform;
			children[i].AddComponent<Renderer>().enabled = false;
		}
		return children;
	}

	/// <summary>
	/// Each child gets its own AudioSource and a new clip named like the child, such as "Effect 4".
	/// </summary>
	private static AudioSource[] Sources(GameObject parent, string name, int count) {
		AudioSource[] sources = new AudioSource[count];
		for (int i = 0; i < count; i++) {
			GameObject child = new GameObject(name + i);
			child.transform.parent = parent.transform;
			sources[i] = child.AddComponent<AudioSource>();
			sources[i].clip = new AudioClip(name + i);
		}
		return sources;
	}
}
