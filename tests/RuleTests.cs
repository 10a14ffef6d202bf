/*
 * Xunit tests that drive the game through the Game helper: each test starts a scene with
 * Game.Start, sets state directly, and advances frames with Game.Play. Results are read from the
 * bullets and enemies found under named parents by Game.Under, and private fields are read or
 * written with Game.Field. The checks cover how score, books and attack levels decide which hulls
 * appear, how far and where shots move, how much damage they do, and how often enemies and shots
 * appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void EnemyHullsArePickedByScore() {
        Game.Start();
        EnemyMainScriptableObject asset = ScriptableObject.CreateInstance<EnemyMainScriptableObject>();
        asset.enemyMainPrefabs = Enumerable.Range(0, 4).Select(i => GameObject.CreatePrefab(i.ToString())).ToArray();
        // Makes 300 picks and maps each returned prefab to its index in the array, so the
        // assertions work on indices.
        int[] Draw() => Enumerable.Range(0, 300).Select(i => Array.IndexOf(asset.enemyMainPrefabs, asset.GetEnemyPrefab())).ToArray();

        // With the counter at 7 and no score, every pick is hull 0, and picking resets the counter
        // to 0.
        asset.enemiesSinceLastFortress = 7;
        Assert.Equal(new[] { 0 }, Draw().Distinct());
        Assert.Equal(0, asset.enemiesSinceLastFortress);
        // Score adds up: 10, then 25, then 50 in total, and each step lets one more hull be
        // picked.
        GameManagerScript.AddScore(10);
        Assert.Equal(new[] { 0, 1 }, Draw().Distinct().OrderBy(i => i));
        GameManagerScript.AddScore(15);
        Assert.Equal(new[] { 0, 1, 2 }, Draw().Distinct().OrderBy(i => i));
        GameManagerScript.AddScore(25);
        int[] drawn = Draw();
        Assert.Contains(3, drawn);
        // At 50 points hull 3 appears, but no two neighbouring picks in the 300 are both hull 3.
        Assert.DoesNotContain(drawn.Zip(drawn.Skip(1)), pair => pair.First == 3 && pair.Second == 3);
    }

    [Fact]
    public void EachMapBorderHolds() {
        PlayerMovementScript movement = Game.Start().GetComponent<PlayerMovementScript>();
        Vector3 start = new Vector3(0, 5, 0);
        // 0.06 units in 0.02 seconds is a speed of 3 per second, checked to 4 decimals.
        Assert.Equal(5.06f, movement.NextPosition(start, 0.02f, PlayerMovementScript.Direction.Up).y, 4);
        // Four seconds up would reach 17 and four down -7, so the limits are 16 and -6; eight
        // seconds sideways would reach ±24, held at ±21.
        Assert.Equal(16, movement.NextPosition(start, 4, PlayerMovementScript.Direction.Up).y);
        Assert.Equal(-6, movement.NextPosition(start, 4, PlayerMovementScript.Direction.Down).y);
        Assert.Equal(-21, movement.NextPosition(start, 8, PlayerMovementScript.Direction.Left).x);
        Assert.Equal(21, movement.NextPosition(start, 8, PlayerMovementScript.Direction.Right).x);
    }

    [Fact]
    public void BooksSetTheLevelsAndTheLastOneLostEndsTheGame() {
        GameObject player = Game.Start();
        PlayerPickupManager manager = player.GetComponent<PlayerPickupManager>();
        // Two purples and one yellow give purple level 2 and yellow level 1, and the list keeps
        // the order they were added in.
        foreach (AttackType book in new[] { AttackType.Purple, AttackType.Yellow, AttackType.Purple }) {
            manager.AddBook(book);
        }
        Assert.Equal(new[] { AttackType.Purple, AttackType.Yellow, AttackType.Purple }, manager.bookList);
        // One frame with Space held fires every colour the books allow.
        Game.Play(1, KeyCode.Space);
        // Yellow level 1 fires its outer pair, purple level 2 one shot of damage 2.
        Assert.Equal(new[] { ("PurpleProjectileLeft", 2), ("YellowProjectileLeft", 1), ("YellowProjectileRight", 1) },
            Game.Under("PlayerBullets").Select(bullet => (bullet.name, bullet.GetComponent<PlayerProjectileScript>().damage)).OrderBy(shot => shot));

        manager.isTesting = true;
        for (int i = 0; i < 3; i++) {
            manager.RemoveBook();
        }
        // With all three books gone, a single frame is enough for the player to be destroyed; the
        // == null check uses Unity's test for destroyed objects.
        Game.Play(1);
        Assert.True(player == null);
        Assert.Null(GameObject.Find("GameOverPanel"));
    }

    [Fact]
    public void EachColourAndLevelFiresItsShotsDamageAndCooldown() {
        PlayerAttackScript attack = Game.Start().GetComponent<PlayerAttackScript>();
        // Each case gives the three colour levels, the private cooldown field for that colour, the
        // damage of each new shot in spawn order, and the cooldown set right after firing.
        var cases = new (int green, int yellow, int purple, string cooldown, int[] damage, float seconds)[] {
            (1, 0, 0, "LastGreen", new[] { 1 }, 1.0f),
            (2, 0, 0, "LastGreen", new[] { 1, 1 }, 0.9f),
            (3, 0, 0, "LastGreen", new[] { 2, 1, 1 }, 0.8f),
            (0, 1, 0, "LastYellow", new[] { 1, 1 }, 1.0f),
            (0, 2, 0, "LastYellow", new[] { 1, 1, 1, 1 }, 1.0f),
            (0, 3, 0, "LastYellow", new[] { 1, 1, 1, 1 }, 0.7f),
            (0, 0, 1, "LastPurple", new[] { 1 }, 2.0f),
            (0, 0, 2, "LastPurple", new[] { 2 }, 1.4f),
            (0, 0, 3, "LastPurple", new[] { 2, 2 }, 1.4f),
        };
        foreach (var shot in cases) {
            // New bullets are taken as those past the old count, so earlier cases never affect
            // this one.
            int before = Game.Under("PlayerBullets").Length;
            attack.Shoot(shot.green, shot.yellow, shot.purple);
            Assert.Equal(shot.damage, Game.Under("PlayerBullets").Skip(before).Select(bullet => bullet.GetComponent<PlayerProjectileScript>().damage));
            Assert.Equal(shot.seconds, (float)Game.Field(attack, shot.cooldown), 4);
            // No colour fires again until its cooldown is back at 0.
            attack.Shoot(shot.green, shot.yellow, shot.purple);
            // A second Shoot while cooling down adds no bullets.
            Assert.Equal(before + shot.damage.Length, Game.Under("PlayerBullets").Length);
            // Clearing the cooldown lets the next case fire at once.
            Game.Field(attack, shot.cooldown, 0f);
        }
        // Single purple shots take turns, left then right.
        attack.Shoot(0, 0, 1);
        Game.Field(attack, "LastPurple", 0f);
        attack.Shoot(0, 0, 1);
        Assert.Equal(new[] { "PurpleProjectileLeft", "PurpleProjectileRight" }, Game.Under("PlayerBullets").TakeLast(2).Select(bullet => bullet.name));
    }

    [Fact]
    public void ProjectilesStepByTypeAndHomeOnTheNearestEnemy() {
        Game.Start();
        PlayerProjectileScript shot = new GameObject("shot").AddComponent<PlayerProjectileScript>();
        // Speed 10 over 0.1 seconds moves a Forward shot exactly 1 unit, from (0, 0) to (0, 1).
        shot.bulletSpeed = 10;
        var steps = new (PlayerProjectileScript.BulletType type, float x, float y)[] {
            (PlayerProjectileScript.BulletType.Forward, 0, 1),
            (PlayerProjectileScript.BulletType.left, -0.5f, 0.5f),
            (PlayerProjectileScript.BulletType.right, 0.5f, 0.5f),
            (PlayerProjectileScript.BulletType.heatLeft, -0.3f, 0.7f),
            (PlayerProjectileScript.BulletType.heatRight, 0.3f, 0.7f),
        };
        foreach (var step in steps) {
            // Each type starts at the origin, so the asserted position is that type's single step.
            shot.transform.position = Vector3.zero;
            shot.bulletType = step.type;
            shot.MoveProjectile(0.1f);
            Assert.Equal((step.x, step.y), (shot.transform.position.x, shot.transform.position.y), new Near());
        }

        // Once drifted, a right-side shot goes straight up and becomes heatLeft, which homes.
        shot.AliveTime = 1.7f;
        // The heatRight shot from the last step, at (0.3, 0.7), moves straight up by 1 to (0.3,
        // 1.7) and its type changes to heatLeft.
        shot.MoveProjectile(0.1f);
        Assert.Equal(PlayerProjectileScript.BulletType.heatLeft, shot.bulletType);
        Assert.Equal((0.3f, 1.7f), (shot.transform.position.x, shot.transform.position.y), new Near());

        shot.transform.position = Vector3.zero;
        // With no tagged enemy, NearEnemy returns (-20, -20, -20).
        Assert.Equal(new Vector3(-20, -20, -20), shot.NearEnemy("Enemy"));
        // Distances from the origin are 4, 3 and about 5.59, so (3, 0, 0) is the nearest.
        foreach (Vector3 place in new[] { new Vector3(0, 4, 0), new Vector3(3, 0, 0), new Vector3(-1, -5.5f, 0) }) {
            new GameObject { tag = "Enemy" }.transform.position = place;
        }
        Assert.Equal(new Vector3(3, 0, 0), shot.NearEnemy("Enemy"));
        shot.MoveProjectile(0.1f);
        // A homing step of length 1 toward (3, 0, 0) ends at (1, 0).
        Assert.Equal((1f, 0f), (shot.transform.position.x, shot.transform.position.y), new Near());
    }

    [Fact]
    public void EnemiesScoreTurnSweepAndArmTheirShotsByType() {
        Game.Start();
        GameObject[] hulls = GameObject.Find("GameManager").GetComponent<GameManagerScript>().enemyMainSO.enemyMainPrefabs;
        // Points awarded for killing hulls 0 to 3 in order.
        int[] scores = { 1, 3, 10, 5 };
        for (int i = 0; i < 4; i++) {
            EnemyMain enemy = Object.Instantiate(hulls[i]).GetComponent<EnemyMain>();
            // Each hull's spawned shot has an attack type with the same name as the enemy's type.
            Assert.Equal(enemy.enemyType.ToString(), enemy.SpawnEnemyAttacks().GetComponent<EnemyAttacks>().attackType.ToString());
            int score = GameManagerScript.Score;
            // Health 0 and one frame are enough for the score to rise by that hull's points.
            enemy.health = 0;
            Game.Play(1);
            Assert.Equal(scores[i], GameManagerScript.Score - score);
        }

        // A jet past x = 21 turns back, and one past -21 turns again.
        EnemyMain jet = Object.Instantiate(hulls[1]).GetComponent<EnemyMain>();
        // Sets the private chooseDirectionInt to 0 before the border checks.
        Game.Field(jet, "chooseDirectionInt", 0);
        // The jet starts 0.05 past the border, and three frames later it must be back inside.
        jet.transform.position = new Vector3(21.05f, 10, 0);
        Game.Play(3);
        Assert.True(jet.transform.position.x < 21);
        jet.transform.position = new Vector3(-21.05f, 10, 0);
        Game.Play(3);
        Assert.True(jet.transform.position.x > -21);

        // The machine gun vehicle's shots sweep through indices 0 to 6, then start again.
        Object.Instantiate(hulls[3]).transform.position = new Vector3(0, 10, 0);
        List<EnemyAttacks> seen = new List<EnemyAttacks>();
        // Runs 170 frames, long enough for the test to expect eight new machine gun vehicle shots.
        for (int frame = 0; frame < 21 * 8 + 2; frame++) {
            Game.Play(1);
            // Only shots not yet in the list are added, so a shot that lives for several frames
            // counts once.
            seen.AddRange(Game.Under("EnemyAttacks").Select(go => go.GetComponent<EnemyAttacks>())
                .Where(attack => attack.attackType == EnemyAttacks.eAttackType.machineGunVehicle && !seen.Contains(attack)));
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 0 }, seen.Select(attack => attack.rotationIndex));
    }

    [Fact]
    public void EnemyShotsTurnByTheirIndexAndFortressTilt() {
        Game.Start();
        EnemyMain enemy = Game.FirstEnemy();
        for (int index = 0; index < 8; index++) {
            EnemyAttacks attack = enemy.SpawnEnemyAttacks().GetComponent<EnemyAttacks>();
            // Indices 0 to 6 test the machine gun vehicle, and index 7 tests the flying fortress.
            attack.attackType = index < 7 ? EnemyAttacks.eAttackType.machineGunVehicle : EnemyAttacks.eAttackType.flyingFortress;
            attack.rotationIndex = index;
            attack.transform.position = Vector3.zero;
            Game.Play(1);
            Vector3 step = attack.transform.position;
            // Atan2(x, -y) gives the angle from straight down, positive toward +x, in degrees.
            double angle = Math.Atan2(step.x, -step.y) * 180 / Math.PI;
            if (index < 7) {
                // Index 0 aims at -45 degrees and each index adds 15, so index 6 aims at 45.
                Assert.Equal(-45 + 15 * index, angle, 2);
            } else {
                // The fortress tilt is a whole number of degrees from -45 to 44.
                Assert.InRange(angle, -45.01, 44.01);
                Assert.Equal(Math.Round(angle), angle, 2);
            }
            Object.Destroy(attack.gameObject);
        }
    }

    [Fact]
    public void TheSpawnDelayShrinksWithTheScoreDownTo1Point5Seconds() {
        int Frames(int score) {
            // Each call starts a new game, so the score and the spawn timer begin fresh.
            Game.Start().GetComponent<PlayerPickupManager>().isTesting = true;
            GameManagerScript.AddScore(score);
            List<int> spawns = new List<int>();
            for (int frame = 0; spawns.Count < 3; frame++) {
                int before = Game.Under("Enemies").Length;
                Game.Play(1);
                if (Game.Under("Enemies").Length > before) {
                    spawns.Add(frame);
                }
            }
            // The gap is measured between the second and third spawns, skipping the first one.
            return spawns[2] - spawns[1];
        }
        // The gap shrinks from 201 frames at score 0 to 77 at 62 and 76 at 63.
        Assert.Equal(201, Frames(0));
        Assert.Equal(77, Frames(62));
        Assert.Equal(76, Frames(63));
    }

    sealed class Near : IEqualityComparer<(float, float)>
    {
        /// <summary>
        /// Both pairs match when each part is within 1e-4.
        /// </summary>
        public bool Equals((float, float) a, (float, float) b) => Math.Abs(a.Item1 - b.Item1) < 1e-4 && Math.Abs(a.Item2 - b.Item2) < 1e-4;

        /// <summary>
        /// A constant hash keeps any two pairs that are close together in the same bucket.
        /// </summary>
        public int GetHashCode((float, float) value) => 0;
    }
}
