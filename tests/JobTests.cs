/*
 * Plays each job the game offers through the built scene. It drives the scene with the same typed
 * commands a player uses, advances time with Engine.Run or Engine.Frame, then checks HUD texts,
 * tags, clones and component state. Each test starts from the inherited scene and uses the
 * SceneTest helpers to spawn, count and inspect objects. Its timings follow the values that Scene
 * sets up, such as spawner delays, the shot rate and a walk of 10 units a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job that the game offers, through the scene that the start builds.
/// </summary>
public class JobTests : SceneTest {

	[Fact]
	public void StartingAStoryGameSpawnsThePlayerAndShowsTheFirstLevel() {
		// A nonzero score shows that start resets it.
		scene.score.GetComponent<ScoreController>().score = 50;
		scene.Command("start");
		Assert.Equal(0, scene.score.GetComponent<ScoreController>().score);
		Assert.Equal("2", scene.lives.Text);
		Assert.Equal("1-1", scene.level.Text);
		Assert.Equal(new Vector3(0, 0, 0), Player().transform.position);
		Assert.True(scene.banners[0].renderer.enabled);
		Assert.Single(Clones("Level 1 Spawners"));
		// The first banner hides again within 2.05 seconds.
		Engine.Run(2.05f);
		Assert.False(scene.banners[0].renderer.enabled);
	}

	[Fact]
	public void SpawnersPlaceTheirEnemiesOneAnIntervalAndReportThem() {
		FreezeEnemies();
		scene.Command("start");
		GodMode();
		Engine.Run(0.1f);
		Assert.Empty(Clones("Level 1 Spawners"));
		Assert.Equal(2, All<SpawnerController>().Length);
		// Each clone drops its "(Clone)" suffix to find its template and must stand where that
		// template stands.
		Assert.All(All<SpawnerController>(), spawner => Assert.Equal(scene.prefabs[spawner.gameObject.name.Replace("(Clone)", "")].transform.position, spawner.transform.position));
		// Level 1 traced: the Wanderer spawner has delay 1, interval 2 and two waves; the Chaser
		// spawner has delay 3 and one wave. One enemy exists at 1.1 seconds and still one at 2.5.
		// By 3.6 there are three, after the Wanderer's second wave (1 + 2 = 3) and the Chaser (3);
		// then the spawners are gone and the level counts as populated.
		Engine.Run(1.0f);
		Assert.Single(All<EnemyController>());
		Engine.Run(1.4f);
		Assert.Single(All<EnemyController>());
		Assert.False(scene.gameController._isLevelPopulated);
		Engine.Run(1.1f);
		Assert.Equal(3, All<EnemyController>().Length);
		Assert.True(scene.gameController._isLevelPopulated);
		Assert.Empty(All<SpawnerController>());
	}

	[Fact]
	public void EnemiesSpawnAwayFromThePlayerThenShowThemselvesAndChase() {
		Spawn("Player", 0, 0);
		GameObject chaser = Spawn("Chaser", 0, 0);
		float distance = Vector3.Distance(chaser.transform.position, Player().transform.position);
		// The chaser is placed where the player stands, yet it ends more than 3.5 units away.
		Assert.True(distance > 3.5f);
		Assert.True(chaser.GetComponent<PackedSprite>().hidden);
		Assert.False(chaser.GetComponent<Collider>().enabled);
		// It shows itself between 0.95 and 1.05 seconds after spawning, and 0.4 seconds later it
		// has closed by over a unit.
		Engine.Run(0.95f);
		Assert.Equal("Untagged", chaser.tag);
		Engine.Run(0.1f);
		Assert.Equal("Enemy", chaser.tag);
		Assert.False(chaser.GetComponent<PackedSprite>().hidden);
		Assert.True(chaser.GetComponent<Collider>().enabled);
		Engine.Run(0.4f);
		Assert.True(Vector3.Distance(chaser.transform.position, Player().transform.position) < distance - 1);
		Assert.StartsWith("Walk", Animation(chaser));
	}

	[Fact]
	public void EnemiesShootAimedShotsThatHurtThePlayer() {
		Spawn("Player", 0, 0);
		SpawnedEnemy("Wanderer", 10, 0);
		Assert.True(RunUntil(() => Count("EnemyProjectile") > 0, 5));
		GameObject shot = GameObject.FindWithTag("EnemyProjectile");
		// The Wanderer sits at (10, 0), to the player's right, so the aimed shot points along
		// negative x.
		Assert.Equal(-1f, shot.GetComponent<EnemyProjectileMechanics>().Direction.x, 3);
		Assert.True(RunUntil(() => Mechanics().Energy < 1, 2));
		// One hit costs 0.2 energy, from 1 down to 0.8, and the shot is destroyed.
		Assert.Equal(0.8f, Mechanics().Energy, 3);
		Assert.False(shot);
	}

	[Fact]
	public void ThePlayerMovesInsideThePaddedScreen() {
		scene.Command("start");
		GodMode();
		scene.Command("move 1 0");
		Engine.Run(0.5f);
		// Half a second at input 1 reaches x 5, so the player walks 10 units a second.
		Assert.Equal(5f, Player().transform.position.x, 3);
		Assert.Equal("WalkEast", Animation(Player()));
		Assert.Equal("WalkEast", Animation(Shield(0)));
		scene.Command("move 1 1");
		Engine.Run(1f);
		// A full diagonal second would pass the edges, so the position stops at (15, 8).
		Assert.Equal(new Vector3(15, 8, 0), Player().transform.position);
		scene.Command("move 0 0");
		Engine.Frame();
		// Standing still keeps the last walking direction, and Shield 0 copies the player's
		// animation.
		Assert.Equal("IdleNorthEast", Animation(Player()));
		Assert.Equal("IdleNorthEast", Animation(Shield(0)));
	}

	[Fact]
	public void ThePlayerFiresAVolleyEveryRateSecondsForShotEnergy() {
		Spawn("Player", 0, 0);
		scene.Command("fire 1 0");
		Engine.Frame();
		Assert.Equal(1, Count("Player Projectile"));
		// The first volley leaves on the first frame and costs 0.005 energy.
		Assert.Equal(0.995f, Mechanics().Energy, 4);
		Engine.Run(0.2f);
		Assert.Equal(1, Count("Player Projectile"));
		Assert.True(GameObject.FindWithTag("Player Projectile").transform.position.x > 3);
		Engine.Run(0.1f);
		// The second volley comes between 0.2 and 0.3 seconds. Two volleys leave 0.99 energy,
		// shown as "99".
		Assert.Equal(2, Count("Player Projectile"));
		Assert.Equal("99", scene.shield.Text);
		scene.Command("fire 0 0");
		// All shots are gone within 1.6 seconds of the last volley.
		Engine.Run(1.6f);
		Assert.Equal(0, Count("Player Projectile"));
	}

	[Fact]
	public void APlayerShotKillsAnEnemyThatLeavesADropAndPoints() {
		Spawn("Player", 0, 0);
		GameObject enemy = SpawnedEnemy("Chaser", 6, 0);
		Spawn("Player Shot", 6, 0);
		Engine.Run(0.05f);
		Assert.False(enemy);
		Assert.Equal(0, Count("Player Projectile"));
		// At full energy the kill adds 100 to the score, while the floating text shows 1000.
		Assert.Equal("100", scene.score.Text);
		Assert.Single(Clones("Drop"));
		Assert.Single(Clones("Points Particle"));
		Assert.Equal("1000", Clones("Floating Points")[0].GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void APickedUpDropScoresRestoresEnergyAndGivesItsPowerUpForAWhile() {
		// With dropRate 1 the drop comes out as Bouncy.
		scene.prefabs["Drop"].GetComponent<DropMechanics>().dropRate = 1;
		Spawn("Player", 0, 0);
		Mechanics().Energy = 0.5f;
		GameObject drop = Spawn("Drop", 4, 0);
		// A drop 4 units away is collected within a second.
		Assert.True(RunUntil(() => !drop, 1));
		Assert.Equal("10", scene.score.Text);
		// The pickup adds 0.1 energy, from 0.5 to 0.6, and 10 points.
		Assert.Equal(0.6f, Mechanics().Energy, 3);
		Assert.Equal("60", scene.shield.Text);
		Assert.Single(Clones("Bonus Points Particle"));
		Assert.Single(Clones("Floating Points"));
		Assert.Equal("Bouncy", Mechanics().PowerUpState);
		Engine.Frame();
		// The shield change shows one frame after the power-up changes.
		Assert.True(Shield(1).renderer.enabled);
		Assert.False(Shield(0).renderer.enabled);
		// Bouncy lasts about 10 seconds, then Normal returns along with Shield 0.
		Engine.Run(10.1f);
		Assert.Equal("Normal", Mechanics().PowerUpState);
		Assert.True(Shield(0).renderer.enabled);
	}

	[Fact]
	public void HitsCostEnergyAndFlashUntilThePlayerDies() {
		Spawn("Player", 0, 0);
		GUITexture damage = GameObject.Find("Damage").GetComponent<GUITexture>();
		GameObject shot = Spawn("Enemy Shot", 0, 0);
		Engine.Frame();
		Assert.False(shot);
		Assert.Equal(0.8f, Mechanics().Energy, 3);
		Assert.Equal("80", scene.shield.Text);
		// The flash alpha goes to 0.5, and the shield sprite's alpha follows energy at 0.8.
		Assert.Equal(0.5f, damage.color.a);
		Assert.Equal(0.8f, Shield(0).renderer.material.color.a, 3);
		Engine.Run(0.1f);
		Assert.Equal(0f, damage.color.a);
		Mechanics().Energy = 0.2f;
		// At 0.2 energy one more 0.2 hit kills, leaving a Player Death clone.
		Spawn("Enemy Shot", 0, 0);
		Engine.Frame();
		Assert.Null(Player());
		Assert.Single(Clones("Player Death"));
	}

	[Fact]
	public void ALostPlayerRespawnsIntoTheRestartedLevelWhileLivesRemain() {
		FreezeEnemies();
		scene.Command("start");
		Engine.Run(2.2f);
		// At 2.2 seconds into level 1, only the first Wanderer has spawned.
		Assert.Equal(1, Count("Enemy"));
		Player().GetComponent<PlayerController>().KillPlayer();
		Engine.Run(0.1f);
		Assert.Null(Player());
		Assert.Empty(All<SpawnerController>());
		// The respawn comes between 5.1 and 5.6 seconds after the death. Meanwhile the enemy left
		// alive is cleared, lives drop from 2 to 1, and level 1 restarts with its banner and two
		// spawners.
		Engine.Run(5f);
		Assert.Empty(All<EnemyController>());
		Assert.Null(Player());
		Engine.Run(0.5f);
		Assert.NotNull(Player());
		Assert.Equal("1", scene.lives.Text);
		Assert.True(scene.banners[0].renderer.enabled);
		Assert.Equal(2, All<SpawnerController>().Length);
	}

	[Fact]
	public void AClearedLevelBringsTheNextWithNewMusicAndBackground() {
		FreezeEnemies();
		scene.Command("start");
		GodMode();
		// Keeps killing everything until the level text reads "1-2". The new track is then one of
		// 3 to 9, exactly one background is on, banner 1 shows, and level 2's three spawners
		// appear a frame later.
		Assert.True(RunUntil(() => { KillAll(); return scene.level.Text == "1-2"; }, 10));
		Assert.InRange(Track(scene.audioController.audio), 3, 9);
		Assert.Single(scene.backgrounds, background => background.renderer.enabled);
		Assert.True(scene.banners[1].renderer.enabled);
		Engine.Frame();
		Assert.Equal(3, All<SpawnerController>().Length);
	}

	[Fact]
	public void KillEnemyLowersTheCountAndASpawnerEnemyLeavesItsSpawns() {
		FreezeEnemies();
		// GameController counts levels from one, so 4 is the last group, the one with the Spawner
		// Enemy.
		scene.gameController.jumpToLevel = 4;
		scene.Command("start");
		GodMode();
		Assert.True(RunUntil(() => scene.gameController._isLevelPopulated, 6));
		Vector3 position = Clones("Spawner Enemy")[0].transform.position;
		foreach (EnemyController enemy in All<EnemyController>()) {
			// KillEnemy scores nothing, and the spawner enemy leaves two Spawned Chasers at its
			// spot. With level 4 cleared, the text moves on to "2-1".
			enemy.KillEnemy();
		}
		Engine.Frame();
		Assert.Empty(Clones("Chaser"));
		Assert.Equal(2, Clones("Spawned Chaser").Length);
		Assert.All(Clones("Spawned Chaser"), spawn => Assert.Equal(position, spawn.transform.position));
		Assert.Equal("0", scene.score.Text);
		Assert.Equal("2-1", scene.level.Text);
	}

	[Fact]
	public void PauseStopsPlayAndResumeStartsItAgain() {
		scene.Command("start");
		scene.Command("fire 1 0");
		Engine.Frame();
		scene.Command("fire 0 0");
		GameObject shot = GameObject.FindWithTag("Player Projectile");
		scene.Command("move 1 0");
		// Rate is set with 0.5 seconds left, so the pause must hold the timer.
		Mechanics().PowerUpState = "Rate";
		Mechanics().PowerUpTimer = 0.5f;
		Assert.Equal("paused", scene.Command("pause"));
		Vector3 shotPosition = shot.transform.position;
		GameObject drop = Spawn("Drop", 0, 0);
		drop.GetComponent<DropMechanics>().SoulHeartType = "Normal";
		// Two paused seconds move nothing, and the Normal drop survives.
		Engine.Run(2f);
		Assert.True(drop);
		Assert.Equal(0f, Player().transform.position.x);
		Assert.Equal("Rate", Mechanics().PowerUpState);
		Assert.True(shot);
		Assert.Equal(shotPosition, shot.transform.position);
		scene.Command("resume");
		Engine.Run(0.6f);
		// 0.6 seconds after resume the player is at x 6 at 10 units a second, Rate has expired,
		// the drop is gone and the shot moves again.
		Assert.Equal(6f, Player().transform.position.x, 3);
		Assert.Equal("Normal", Mechanics().PowerUpState);
		Assert.False(drop);
		Assert.True(shot);
		Assert.True(shot.transform.position.x > shotPosition.x);
		// An unknown command returns Help.
		Assert.Equal(Scene.Help, scene.Command("jump"));
	}

	[Fact]
	public void MusicPlaysFromTheStartAndTracksAndVolumesChange() {
		AudioSource music = scene.audioController.audio;
		AudioSource soundtrack = scene.soundtrackController.audio;
		// Start values: the music plays "Track 0" at volume 0.75, and the soundtrack plays "Game
		// Theme" at 0.5.
		Assert.Equal("Track 0", music.playedClip.name);
		Assert.Equal(0.75f, music.volume);
		Assert.Equal("Game Theme", soundtrack.playedClip.name);
		Assert.Equal(0.5f, soundtrack.volume);
		scene.audioController.PlayTrack(5);
		scene.audioController.MusicVolume = 0.3f;
		scene.audioController.EffectsVolume = 0.2f;
		Assert.Equal("Track 5", music.playedClip.name);
		Assert.Equal(0.3f, music.volume);
		// EffectsVolume reaches the effect sources; index 4 is checked.
		Assert.Equal(0.2f, scene.audioController.soundEffects[4].volume);
		scene.soundtrackController.PlayTrack(0);
		scene.soundtrackController.MusicVolume = 0.1f;
		Assert.Equal("Menu Theme", soundtrack.playedClip.name);
		Assert.Equal(0.1f, soundtrack.volume);
	}

	[Theory]
	[InlineData(0, new[] { "Wanderer", "Chaser" }, new[] { "Bouncy Boxer", "Blast Strafer", "Burst Chaser" })]
	[InlineData(2, new[] { "Rapid Wanderer", "Smart Chaser", "Mine Strafer", "Spawner Enemy" }, new[] { "Wanderer", "Chaser" })]
	public void WaveStoryModeSpawnsALevelsEnemiesThenAdvancesAndWraps(int jumpToLevel, string[] enemies, string[] nextEnemies) {
		FreezeEnemies();
		// GamePlayController counts levels from 0, unlike GameController. Row 2 is the last level,
		// so its next level wraps to 0.
		scene.gamePlayController.jumpToLevel = jumpToLevel;
		scene.Command("gameplay story");
		GodMode();
		int total = scene.gamePlayController.totalEnemiesPerLevel[jumpToLevel];
		// totalEnemiesPerLevel gives 3 for level 0 and 5 for level 2.
		Assert.True(RunUntil(() => Count("Enemy") == total, 8));
		Assert.All(All<EnemyController>(), enemy => Assert.Contains(enemy.gameObject.name.Replace("(Clone)", ""), enemies));
		KillAll();
		Engine.Frame();
		Assert.True(RunUntil(() => All<EnemyController>().Length > 0, 2));
		Assert.All(All<EnemyController>(), enemy => Assert.Contains(enemy.gameObject.name.Replace("(Clone)", ""), nextEnemies));
		Assert.Single(scene.backgrounds, background => background.renderer.enabled);
	}

	[Fact]
	public void SurvivalStopsAboveFiftyEnemiesAndResumesAtThirty() {
		FreezeEnemies();
		scene.Command("gameplay survival");
		GodMode();
		Engine.Run(2f);
		// After 2 seconds, 5 or 6 enemies are up.
		Assert.InRange(All<EnemyController>().Length, 5, 6);
		// The cap is 51, built only from the two survival prefabs, and the count holds at 51 for
		// another 1.5 seconds.
		Assert.True(RunUntil(() => All<EnemyController>().Length == 51, 20));
		Assert.Equal(2, All<EnemyController>().Select(enemy => enemy.gameObject.name).Distinct().Count());
		Engine.Run(1.5f);
		Assert.Equal(51, All<EnemyController>().Length);
		EnemyMechanics[] enemies = All<EnemyMechanics>();
		foreach (EnemyMechanics enemy in enemies.Take(20)) {
			// Zero life kills an enemy. Twenty kills leave 31 and spawning stays off; one more,
			// down to 30, starts it again.
			enemy.life = 0;
		}
		Engine.Run(1f);
		Assert.Equal(31, All<EnemyController>().Length);
		enemies[20].life = 0;
		Engine.Run(1f);
		Assert.True(All<EnemyController>().Length > 30);
	}
}
