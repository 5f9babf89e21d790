/*
 * Pins down the rules behind the jobs: level numbering, cycles and the end of a game that is not
 * the full version, and lives. It also covers contact and god-mode hits, and how the points text
 * and the shot cost follow energy. Further tests check each power-up's and each enemy shot type's
 * volley, steering and bouncing shots, one-axis movement, and drop types and lifespans. Tests
 * drive the scene with its commands and Engine time, and set component fields directly to reach
 * edge cases quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest {

	[Fact]
	public void JumpToLevelCountsFromOneInStoryPlay() {
		// GameController counts from one: 3 shows "1-3" and clones Level 3 Spawners.
		scene.gameController.jumpToLevel = 3;
		scene.Command("start");
		Assert.Equal("1-3", scene.level.Text);
		Assert.Single(Clones("Level 3 Spawners"));
	}

	[Fact]
	public void AfterTheLastLevelANewCycleBeginsWithFasterEnemies() {
		// With level 4 cleared in a full version, the next cycle's enemy moves at 0.06, against
		// the 0.04 set in Scene, and fires every 0.5 seconds.
		ClearTheLastLevel(true);
		Engine.Run(1.2f);
		EnemyMechanics enemy = All<EnemyMechanics>().Single();
		Assert.Equal(0.06f, enemy.speed, 4);
		Assert.Equal(0.5f, enemy.firingInterval, 4);
		// Setting CurrentCycle to 2 directly gives a later spawn the same firing interval.
		scene.gameController.CurrentCycle = 2;
		GameObject later = Spawn("Wanderer", 0, 0);
		Engine.Frame();
		Assert.Equal(0.5f, later.GetComponent<EnemyMechanics>().firingInterval, 4);
	}

	[Fact]
	public void AGameThatIsNotTheFullVersionEndsWhenTheSecondCycleBegins() {
		// Without the full version, reaching the second cycle ends play: lives go to 0 and no
		// player returns within 6 seconds.
		ClearTheLastLevel(false);
		Engine.Frame();
		Assert.Null(Player());
		Assert.Equal(0, scene.gameController.CurrentLives);
		Engine.Run(6f);
		Assert.Null(Player());
	}

	private void ClearTheLastLevel(bool isFullVersion) {
		scene.gameController.isFullVersion = isFullVersion;
		scene.gameController.jumpToLevel = 4;
		scene.Command("start");
		GodMode();
		// Runs KillAll at each step until "2-1" shows; then the track lies in 3 to 5 and level 1's
		// group is cloned again.
		Assert.True(RunUntil(() => { KillAll(); return scene.level.Text == "2-1"; }, 10));
		Assert.InRange(Track(scene.audioController.audio), 3, 5);
		Assert.Single(Clones("Level 1 Spawners"));
	}

	[Fact]
	public void WithNoLivesLeftPlayEnds() {
		scene.Command("start");
		// With no lives left, a death brings no respawn within 6 seconds.
		scene.gameController.CurrentLives = 0;
		Player().GetComponent<PlayerController>().KillPlayer();
		Engine.Run(6f);
		Assert.Null(Player());
	}

	[Fact]
	public void TouchingThePlayerKillsAnEnemyWithoutScoreAndCostsEnergy() {
		Spawn("Player", 0, 0);
		// On contact at 0.5 units the enemy dies with no score and no drop, and the player loses
		// 0.2 energy.
		GameObject enemy = SpawnedEnemy("Chaser", 0.5f, 0);
		Engine.Frame();
		Assert.False(enemy);
		Assert.Equal("0", scene.score.Text);
		Assert.Empty(Clones("Drop"));
		Assert.Equal(0.8f, Mechanics().Energy, 3);
	}

	[Fact]
	public void GodModeIgnoresHits() {
		Spawn("Player", 0, 0);
		// Under GodMode a hit leaves energy, the shield text and the flash untouched.
		GodMode();
		Spawn("Enemy Shot", 0, 0);
		Engine.Frame();
		Assert.Equal(1f, Mechanics().Energy);
		Assert.Equal("100", scene.shield.Text);
		Assert.Equal(0f, GameObject.Find("Damage").GetComponent<GUITexture>().color.a);
	}

	[Fact]
	public void PointsTextScalesWithEnergyButNeverBelowOnce() {
		Spawn("Player", 0, 0);
		Mechanics().Energy = 0.35f;
		SpawnedEnemy("Chaser", 6, 0);
		Spawn("Player Shot", 6, 0);
		Engine.Run(0.05f);
		// At 0.35 energy the 100-point kill shows 400. At 0.04 energy the Bouncy drop's 10 points
		// still show as 10.
		Assert.Equal("400", Clones("Floating Points")[0].GetComponent<SpriteText>().Text);
		Mechanics().Energy = 0.04f;
		scene.prefabs["Drop"].GetComponent<DropMechanics>().dropRate = 1;
		Spawn("Drop", 0, 0);
		Engine.Frame();
		Assert.Equal("10", Clones("Floating Points")[1].GetComponent<SpriteText>().Text);
	}

	[Theory]
	[InlineData(0.05f, 0.05f)]
	[InlineData(0.06f, 0.055f)]
	public void VolleysAreFreeAtOrBelowMinimumLife(float energy, float energyAfter) {
		Spawn("Player", 0, 0);
		Mechanics().Energy = energy;
		scene.Command("fire 0 1");
		Engine.Frame();
		Assert.Equal(energyAfter, Mechanics().Energy, 4);
	}

	[Theory]
	[InlineData("Normal", 1, 1)]
	[InlineData("Blast", 3, 3)]
	[InlineData("Burst", 8, 0)]
	[InlineData("Smart", 3, 3)]
	public void EachPowerUpFiresItsOwnVolley(string powerUp, int shots, int shotsAfterAWhile) {
		Spawn("Player", 0, 0);
		Mechanics().PowerUpState = powerUp;
		Mechanics().PowerUpTimer = 10;
		scene.Command("fire 1 0");
		Engine.Frame();
		scene.Command("fire 0 0");
		// Normal fires 1 shot, Blast 3, Smart 3 and Burst 8. Burst shots are gone within 0.35
		// seconds while the others remain.
		Assert.Equal(shots, Count("Player Projectile"));
		Engine.Run(0.35f);
		Assert.Equal(shotsAfterAWhile, Count("Player Projectile"));
	}

	[Fact]
	public void TheRatePowerUpShortensTheWaitUntilItRunsOut() {
		Spawn("Player", 0, 0);
		Mechanics().PowerUpState = "Rate";
		Mechanics().PowerUpTimer = 0.5f;
		scene.Command("fire 0 -1");
		Engine.Run(0.45f);
		// Rate brings 4 or 5 volleys in 0.45 seconds and shows Shield 5. Once it runs out, Rate is
		// back to 0.25.
		Assert.InRange(Count("Player Projectile"), 4, 5);
		Assert.True(Shield(5).renderer.enabled);
		Engine.Run(0.1f);
		Assert.Equal("Normal", Mechanics().PowerUpState);
		Assert.Equal(0.25f, Mechanics().Rate);
	}

	[Fact]
	public void SmartShotsSteerAtTheirEnemyOrTheFirst() {
		Spawn("Player", 0, 0);
		GameObject first = SpawnedEnemy("Chaser", 10, 5);
		GameObject second = SpawnedEnemy("Chaser", -10, 5);
		Mechanics().PowerUpState = "Smart";
		Mechanics().PowerUpTimer = 10;
		scene.Command("fire 0 -1");
		Engine.Run(2 / 60f);
		ProjectileMechanics[] shots = All<ProjectileMechanics>();
		// Smart shots take the enemies in turn, first, second, then first again, each steering
		// straight at its target.
		GameObject[] targets = { first, second, first };
		for (int i = 0; i < 3; i++) {
			Vector3 aim = (targets[i].transform.position - shots[i].transform.position).normalized;
			Assert.True(Vector3.Distance(aim, shots[i].Direction) < 0.001f);
		}
	}

	[Fact]
	public void BouncyShotsTurnBackAtTheScreenEdge() {
		Spawn("Player", 0, 0);
		// From x 14, a shot fired right meets the edge and is back between x 6 and 10 after 0.5
		// seconds.
		Player().transform.position = new Vector3(14, 0, 0);
		Mechanics().PowerUpState = "Bouncy";
		Mechanics().PowerUpTimer = 10;
		scene.Command("fire 1 0");
		Engine.Frame();
		scene.Command("fire 0 0");
		Engine.Run(0.5f);
		GameObject shot = GameObject.FindWithTag("Player Projectile");
		Assert.True(shot.GetComponent<ProjectileMechanics>().Direction.x < 0);
		Assert.InRange(shot.transform.position.x, 6f, 10f);
	}

	[Fact]
	public void EnemyShotsSteerAtThePlayerOrBounce() {
		Spawn("Player", 0, 0);
		EnemyProjectileMechanics smart = Spawn("Enemy Shot", 10, 5).GetComponent<EnemyProjectileMechanics>();
		smart.ShotType = "Smart";
		smart.Direction = new Vector3(1, 0, 0);
		EnemyProjectileMechanics bouncy = Spawn("Enemy Shot", 15, -5).GetComponent<EnemyProjectileMechanics>();
		bouncy.ShotType = "Bouncy";
		bouncy.Direction = new Vector3(1, 0, 0);
		Engine.Run(0.5f);
		// The smart shot from (10, 5) closes within 8 units of the player. The bouncy one from x
		// 15 turns back and lies between 12 and 14.
		Assert.True(Vector3.Distance(smart.transform.position, Player().transform.position) < 8);
		Assert.True(bouncy.Direction.x < 0);
		Assert.InRange(bouncy.transform.position.x, 12f, 14f);
	}

	[Theory]
	[InlineData("Wanderer", 1, 1)]
	[InlineData("Blast Strafer", 3, 3)]
	[InlineData("Burst Chaser", 8, 0)]
	[InlineData("Rapid Wanderer", 1, 3)]
	[InlineData("Mine Strafer", 1, 1)]
	public void EachEnemyShotTypeFiresItsOwnVolley(string enemy, int shots, int shotsAfterAWhile) {
		Spawn("Player", 0, 0);
		SpawnedEnemy(enemy, 14, 7);
		Assert.True(RunUntil(() => Count("EnemyProjectile") > 0, 5));
		Assert.Equal(shots, Count("EnemyProjectile"));
		Vector3 position = GameObject.FindWithTag("EnemyProjectile").transform.position;
		Engine.Run(0.65f);
		Assert.Equal(shotsAfterAWhile, Count("EnemyProjectile"));
		Assert.Equal(enemy == "Mine Strafer", GameObject.FindGameObjectsWithTag("EnemyProjectile").Any(shot => shot.transform.position.Equals(position)));
	}

	[Theory]
	[InlineData("Bouncy Boxer")]
	[InlineData("Blast Strafer")]
	public void BoxersAndStrafersMoveAlongTheAxesInsideTheScreen(string prefab) {
		Spawn("Player", 0, 0);
		GameObject enemy = Spawn(prefab, 0, 0);
		// The player is removed before the 1.05 seconds pass. For the next 240 frames each step
		// moves along one axis only and stays inside x -15 to 15 and y -8 to 8.
		Object.Destroy(Player());
		Engine.Run(1.05f);
		Vector3 start = enemy.transform.position;
		bool moved = false;
		for (int frame = 0; frame < 240; frame++) {
			Vector3 before = enemy.transform.position;
			Engine.Frame();
			Vector3 step = enemy.transform.position - before;
			Assert.True(step.x == 0 || step.y == 0);
			Assert.InRange(enemy.transform.position.x, -15f, 15f);
			Assert.InRange(enemy.transform.position.y, -8f, 8f);
			moved |= !enemy.transform.position.Equals(start);
		}
		Assert.True(moved);
	}

	[Fact]
	public void DropsRollTheirTypeWithItsLifespanAndPoints() {
		// With dropRate 6, 200 drops roll all six types. Normal lasts 5 seconds and is worth 5
		// points; the others last 10 seconds and are worth 10.
		scene.prefabs["Drop"].GetComponent<DropMechanics>().dropRate = 6;
		DropMechanics[] drops = Enumerable.Range(0, 200).Select(i => Spawn("Drop", 0, 0).GetComponent<DropMechanics>()).ToArray();
		Assert.Equal(new[] { "Blast", "Bouncy", "Burst", "Normal", "Rate", "Smart" }, drops.Select(d => d.SoulHeartType).Distinct().OrderBy(t => t));
		Assert.All(drops, d => Assert.Equal(d.SoulHeartType == "Normal" ? 5f : 10f, d.LifespanInSeconds));
		Assert.All(drops, d => Assert.Equal(d.SoulHeartType == "Normal" ? 5 : 10, d.points));
	}

	[Fact]
	public void ADropOutOfReachStaysPutAndVanishesAfterItsLifespan() {
		Spawn("Player", 0, 0);
		// With the player in the opposite corner, the drop stays at (15, 8) until its lifespan
		// ends, then leaves a Death Particle.
		Player().transform.position = new Vector3(-15, -8, 0);
		GameObject drop = Spawn("Drop", 15, 8);
		float lifespan = drop.GetComponent<DropMechanics>().LifespanInSeconds;
		Engine.Run(lifespan - 0.1f);
		Assert.Equal(new Vector3(15, 8, 0), drop.transform.position);
		Engine.Run(0.2f);
		Assert.False(drop);
		Assert.Single(Clones("Death Particle"));
	}

	[Fact]
	public void FiringWhileWalkingShowsTheWalkingAttack() {
		Spawn("Player", 0, 0);
		scene.Command("move 0 1");
		scene.Command("fire 1 0");
		Engine.Frame();
		// Moving up while firing east shows WalkAttackEast. Standing still gives IdleAttackEast,
		// and once firing stops the shield idles facing east.
		Assert.Equal("WalkAttackEast", Animation(Player()));
		scene.Command("move 0 0");
		Engine.Frame();
		Assert.Equal("IdleAttackEast", Animation(Player()));
		scene.Command("fire 0 0");
		Engine.Frame();
		Assert.Equal("IdleEast", Animation(Shield(0)));
	}
}
