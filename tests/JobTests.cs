/*
 * Plays MasterScene through the Game helpers and checks the game's behaviour. Most tests call
 * Game.Start, which seeds Random, loads a fresh scene and plays one frame; they then hold keys,
 * move objects or set fields, and assert on positions, names, counts and text. The engine's scene,
 * keys, Random state and GameManagerScript.Score are static and shared across tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of JOBS.md, played through MasterScene.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The player's shots are read as the children of the object named PlayerBullets.
    /// </summary>
    static Transform[] Bullets() => Game.Under("PlayerBullets");

    [Fact]
    public void WasdMovesTheShipInsideTheMapBorders() {
        GameObject player = Game.Start();
        Game.Play(50, KeyCode.D);
        // Fifty frames of 0.02 s with D held take x from 0 to 3, so the ship moves 3 units a
        // second, and y keeps Build's -4.
        Assert.Equal(3f, player.transform.position.x, 3);
        Assert.Equal(-4f, player.transform.position.y, 3);
        player.transform.position = new Vector3(20.9f, 15.9f, 0);
        Game.Play(10, KeyCode.W, KeyCode.D);
        // From (20.9, 15.9), ten frames of W and D would add 0.6 to each axis, but the ship stops
        // at the borders x 21 and y 16, which are compared exactly.
        Assert.Equal((21f, 16f), (player.transform.position.x, player.transform.position.y));
    }

    [Fact]
    public void HoldingSpaceFiresTheWeaponsOfTheBooksHeld() {
        GameObject player = Game.Start();
        player.GetComponent<PlayerPickupManager>().AddBook(AttackType.Yellow);
        Game.Play(1);
        Assert.Empty(Bullets());
        Game.Play(60, KeyCode.Space);
        Assert.Equal(new[] { "GreenProjectileMid", "YellowProjectileLeft", "YellowProjectileRight" },
            Bullets().Select(bullet => bullet.name).Distinct().OrderBy(name => name));
        Assert.Equal(6, Bullets().Length);

        PlayerAttackScript attack = player.GetComponent<PlayerAttackScript>();
        attack.autoShoot = true;
        // Field writes the private level field Purple by reflection, and autoShoot fires on the
        // next frame with no key held.
        Game.Field(attack, "Purple", 3);
        Game.Play(1);
        Assert.Equal(2, Bullets().Count(bullet => bullet.name.StartsWith("Purple")));
    }

    [Fact]
    public void PTogglesTheCheatOfEveryColourAtLevelThree() {
        GameObject player = Game.Start();
        Game.Play(1, KeyCode.P);
        Game.Play(1, KeyCode.Space);
        // After P, a single frame of Space fires nine shots, the sum 3 + 4 + 2 over the three
        // colours at level three.
        Assert.Equal(3 + 4 + 2, Bullets().Length);
        Game.Play(100);
        Game.Play(1, KeyCode.P);
        Game.Play(1, KeyCode.Space);
        // After 100 idle frames the old shots are gone. A second P turns the cheat off, so only
        // one shot lies below the ship's y plus 2.
        Assert.Single(Bullets(), bullet => bullet.position.y < player.transform.position.y + 2);
    }

    [Fact]
    public void PlayerShotsFlyHitOnceHomeAndLeave() {
        GameObject player = Game.Start();
        EnemyMain enemy = Game.FirstEnemy();
        enemy.health = 5;
        enemy.transform.position = new Vector3(0, 2, 0);
        Game.Play(1, KeyCode.Space);
        Transform shot = Bullets()[0];
        Game.Play(1);
        // The expected -2.26 is -2.5 plus one frame at 12 units a second: -2.5 + 0.24.
        Assert.Equal(-2.5f + 12 * 0.02f, shot.position.y, 3);
        Game.Play(30);
        Assert.Equal(4, enemy.health);
        Assert.Empty(Bullets());

        // A purple shot steers onto an enemy off its straight path.
        player.GetComponent<PlayerPickupManager>().AddBook(AttackType.Purple);
        enemy.transform.position = new Vector3(-6, 0, 0);
        Game.Play(100, KeyCode.Space);
        // At (-6, 0) the enemy is off the shots' straight path, yet its health still drops by one
        // more, to 3.
        Assert.Equal(3, enemy.health);

        Assert.NotEmpty(Bullets());
        foreach (Transform bullet in Bullets()) {
            // At y 49.9, one frame at 0.24 a frame carries a shot to 50.14, past 50, and the test
            // expects it removed.
            bullet.position = new Vector3(10, 49.9f, 0);
        }
        Game.Play(1);
        Assert.Empty(Bullets());
    }

    [Fact]
    public void EnemiesComeInWaves() {
        Game.Start();
        Assert.Equal(new[] { "gunboat_00" }, Game.Under("Enemies").Select(enemy => enemy.name));
        Game.Play(200);
        Assert.Equal(new[] { "gunboat_00", "gunboat_01" }, Game.Under("Enemies").Select(enemy => enemy.name));
    }

    [Fact]
    public void EnemiesMoveFireScoreAndCostABookOnContact() {
        GameObject player = Game.Start();
        EnemyMain enemy = Game.FirstEnemy();
        Assert.Equal(19, enemy.transform.position.y);
        Assert.InRange(enemy.transform.position.x, -12, 11);
        Game.Play(160);
        // The expected 12.6 is 19 - 0.04 × 160, so the enemy falls 0.04 a frame, or 2 units a
        // second.
        Assert.Equal(19 - 0.04f * 160, enemy.transform.position.y, 2);
        Assert.Equal("gunboat_00_Attack", Assert.Single(Game.Under("EnemyAttacks")).name);

        enemy.health = 0;
        Game.Play(1);
        Assert.True(enemy == null);
        Assert.Equal(1, GameManagerScript.Score);

        Game.Play(50);
        EnemyMain next = Game.FirstEnemy();
        next.transform.position = new Vector3(0, -8.6f, 0);
        Game.Play(1);
        Assert.True(next == null);

        Game.Play(200);
        player.GetComponent<PlayerPickupManager>().AddBook(AttackType.Yellow);
        Game.FirstEnemy().transform.position = player.transform.position;
        Game.Play(1);
        // The ship starts with one book and holds two once Yellow is added, so the contact takes
        // one away.
        Assert.Single(player.GetComponent<PlayerPickupManager>().bookList);
    }

    [Fact]
    public void EnemyShotsFlyLeaveAndCostABook() {
        GameObject player = Game.Start();
        player.GetComponent<PlayerPickupManager>().AddBook(AttackType.Yellow);
        EnemyMain enemy = Game.FirstEnemy();
        Transform shot = enemy.SpawnEnemyAttacks().transform;
        float y = shot.position.y;
        Game.Play(1);
        // An enemy shot falls 0.15 × 100 × 0.02 = 0.3 units in one frame.
        Assert.Equal(y - 0.15f * 100 * 0.02f, shot.position.y, 3);
        shot.position = new Vector3(0, -8.6f, 0);
        Game.Play(1);
        Assert.Empty(Game.Under("EnemyAttacks"));

        enemy.SpawnEnemyAttacks().transform.position = player.transform.position;
        Game.Play(1);
        Assert.Empty(Game.Under("EnemyAttacks"));
        Assert.Single(player.GetComponent<PlayerPickupManager>().bookList);
    }

    [Fact]
    public void PickupsFallAndAddTheirBookThreeAtMost() {
        GameObject player = Game.Start();
        PlayerPickupManager manager = player.GetComponent<PlayerPickupManager>();
        AttackType[] caught = new AttackType[3];
        for (int i = 0; i < 3; i++) {
            Transform pickup = Game.FirstEnemy().SpawnPickupDrops().transform;
            float y = pickup.position.y;
            Game.Play(10);
            // Ten frames are 0.2 s, so a fall from 0.6 to 1.2 means a speed from 3 to 6 units a
            // second.
            Assert.InRange(y - pickup.position.y, 3 * 0.2f - 0.001f, 6 * 0.2f + 0.001f);
            caught[i] = pickup.GetComponent<PickupScript>().type;
            pickup.position = player.transform.position;
            Game.Play(1);
            Assert.Empty(Game.Under("Pickups"));
        }
        // The list equals exactly the three caught books, in order, so the starting book was
        // dropped to keep three. Seed 1 gives two colours among them.
        Assert.Equal(caught, manager.bookList);
        Assert.Equal(2, caught.Distinct().Count());
    }

    [Fact]
    public void LosingTheLastBookEndsTheGameAndReloadsMasterScene() {
        GameObject player = Game.Start();
        GameManagerScript.AddScore(5);
        Game.FirstEnemy().transform.position = player.transform.position;
        Game.Play(1);
        Assert.True(player == null);
        Assert.NotNull(GameObject.Find("GameOverPanel"));
        // The reload waits: 199 more frames leave no Player, and the 200th, 4 s after the loss,
        // rebuilds the scene with the panel hidden and Score back to 0.
        Game.Play(199);
        Assert.Null(GameObject.Find("Player"));
        Game.Play(1);
        Assert.NotNull(GameObject.Find("Player"));
        Assert.Null(GameObject.Find("GameOverPanel"));
        Assert.Equal(0, GameManagerScript.Score);
    }

    [Fact]
    public void EscapeQuits() {
        Game.Start();
        Game.Play(1, KeyCode.Escape);
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void TheScoreTextShowsTheScore() {
        Game.Start();
        Assert.Equal("0", Game.Text("Score"));
        Game.FirstEnemy().health = 0;
        Game.Play(1);
        Assert.Equal("1", Game.Text("Score"));
    }

    [Fact]
    public void TheHeartsTextShowsAHeartForEachBook() {
        GameObject player = Game.Start();
        // The text holds one heart per book, each with a trailing space, and is empty once the
        // player is destroyed.
        Assert.Equal("♥ ", Game.Text("Hearts"));
        player.GetComponent<PlayerPickupManager>().AddBook(AttackType.Purple);
        Game.Play(1);
        Assert.Equal("♥ ♥ ", Game.Text("Hearts"));
        Object.Destroy(player);
        Game.Play(2);
        Assert.Equal("", Game.Text("Hearts"));
    }

    [Fact]
    public void TheMapScrollsAndReplacesAPiecePastMinus50() {
        Game.Start();
        Assert.Equal(-0.1f, Game.Under("Map")[0].position.y, 3);
        Game.Play(510);
        Transform[] pieces = Game.Under("Map");
        float[] heights = pieces.Select(piece => piece.position.y).ToArray();
        Assert.Equal(4, heights.Length);
        // The map scrolls 0.1 a frame. The first frame brings a piece to -0.1, and 510 more move
        // it down 51 to -51.1, past -50. The expected extremes, 44.5 - 51.1 and 89 - 51.1, are
        // shifted by that same 51.1.
        Assert.Equal(44.5f - 51.1f, heights.Min(), 2);
        Assert.Equal(89f - 51.1f, heights.Max(), 2);
        Assert.All(pieces, piece => Assert.Equal(10f, piece.position.z));
    }

    [Fact]
    public void TheEnemyAttacksAssetGivesARandomShotPrefab() {
        EnemyAttacksScriptableObject asset = ScriptableObject.CreateInstance<EnemyAttacksScriptableObject>();
        asset.enemyAttacksPrefabs = new[] { GameObject.CreatePrefab("a"), GameObject.CreatePrefab("b") };
        UnityEngine.Random.InitState(1);
        GameObject[] picked = Enumerable.Range(0, 20).Select(i => asset.GetAttackPrefab()).ToArray();
        Assert.Equal(asset.enemyAttacksPrefabs, picked.Distinct().OrderBy(prefab => prefab.name));
    }

    [Fact]
    public void UnityServiceGivesTheAxesAndFrameTime() {
        IUnityService service = new UnityService();
        Input.SetKeys(new[] { KeyCode.A, KeyCode.W });
        Assert.Equal((-1f, 1f), (service.GetAxisRaw("Horizontal"), service.GetAxisRaw("Vertical")));
        Input.SetKeys(new[] { KeyCode.D });
        Assert.Equal((1f, 0f), (service.GetAxisRaw("Horizontal"), service.GetAxisRaw("Vertical")));
        Assert.Equal(0.02f, service.GetDeltaTime());
    }
}
