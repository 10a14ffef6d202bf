// Builds the assets and MasterScene's objects in code, as Unity's loader builds them from its asset and
// scene files, which this project does not have. The sprites and map pieces are blank placeholders.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MasterScene
{
    /// <summary>
    /// Besides holding the enemy asset, a non-null value marks that Register has already run.
    /// </summary>
    static EnemyMainScriptableObject enemyMainSO;
    /// <summary>
    /// Index 0 is green, 1 yellow and 2 purple, matching the three fields that Build sets on
    /// PlayerAttackScript.
    /// </summary>
    static GameObject[] playerProjectiles;
    static TilemapCollection[] tilemapCollection;

    /// <summary>
    /// Makes the assets once, kept across reloads as Unity's are, and registers MasterScene.
    /// </summary>
    public static void Register() {
        // Register runs again for every fresh game, as each Game.Start calls it. Returning here
        // keeps the first prefabs and the first scene registration. Prefabs sit outside
        // Engine.scene, so scene loads never remove them.
        if (enemyMainSO != null) {
            return;
        }
        // The enemy attack prefab and pickup prefab made here are shared by all four hulls below.
        GameObject enemyAttack = Prefab("EnemyAttack", 0.25f);
        enemyAttack.AddComponent<EnemyAttacks>();
        GameObject pickup = Prefab("Pickup", 0.5f);
        PickupScript pickupScript = pickup.AddComponent<PickupScript>();
        pickup.AddComponent<SpriteRenderer>();
        pickup.AddComponent<ParticleSystem>();
        pickup.AddComponent<Rigidbody>();
        // The names must match PickupScript's private fields exactly, because a wrong name makes
        // GetField return null and SetValue throw.
        SetField(pickupScript, "greenSprite", new Sprite { name = "GreenBook" });
        SetField(pickupScript, "yellowSprite", new Sprite { name = "YellowBook" });
        SetField(pickupScript, "purpleSprite", new Sprite { name = "PurpleBook" });
        SetField(pickupScript, "greenColor", new Color(0, 1, 0));
        SetField(pickupScript, "yellowColor", new Color(1, 1, 0));
        SetField(pickupScript, "purpleColor", new Color(0.5f, 0, 1));

        enemyMainSO = ScriptableObject.CreateInstance<EnemyMainScriptableObject>();
        // The order that GetEnemyPrefab expects: gunboat, jet, flyingFortress, machineGunVehicle.
        enemyMainSO.enemyMainPrefabs = new[] {
            Hull(EnemyMain.eEnemyType.gunboat, 100, 2, 1f, enemyAttack, pickup),
            Hull(EnemyMain.eEnemyType.jet, 100, 1, 1f, enemyAttack, pickup),
            Hull(EnemyMain.eEnemyType.flyingFortress, 200, 8, 1.5f, enemyAttack, pickup),
            Hull(EnemyMain.eEnemyType.machineGunVehicle, 100, 4, 1f, enemyAttack, pickup),
        };
        playerProjectiles = new GameObject[3];
        string[] colours = { "Green", "Yellow", "Purple" };
        for (int i = 0; i < 3; i++) {
            playerProjectiles[i] = Prefab("PlayerProjectile" + colours[i], 0.25f);
            playerProjectiles[i].AddComponent<PlayerProjectileScript>();
        }
        tilemapCollection = new TilemapCollection[2];
        for (int i = 0; i < 2; i++) {
            tilemapCollection[i] = new TilemapCollection {
                foreground = GameObject.CreatePrefab("Map" + i + "Foreground"),
                background = GameObject.CreatePrefab("Map" + i + "Background"),
            };
        }
        // Build runs on every load of MasterScene, including the reload after game over, so the
        // scene objects are rebuilt while the assets above are reused.
        SceneManager.RegisterScene("MasterScene", Build);
    }

    static void Build() {
        GameObject panel = new GameObject("GameOverPanel");
        panel.AddComponent<Text>().text = "GAME OVER";
        // While inactive, the panel is skipped by GameObject.Find and by Program's printout until
        // something activates it.
        panel.SetActive(false);
        // AddComponent sends Awake at once, before enemyMainSO and gmPanel are set on the next
        // lines; Start, on the first played frame, sees them.
        GameManagerScript gameManager = new GameObject("GameManager").AddComponent<GameManagerScript>();
        gameManager.enemyMainSO = enemyMainSO;
        gameManager.gmPanel = panel;
        // The tests find these empty holders by name and read spawned enemies, enemy shots and
        // pickups as their children.
        new GameObject("Enemies");
        new GameObject("EnemyAttacks");
        new GameObject("Pickups");

        GameObject player = new GameObject("Player") { tag = "Player" };
        // The tests rely on this start: fifty frames of D take the ship to (3, -4).
        player.transform.position = new Vector3(0, -4, 0);
        player.AddComponent<SphereCollider>();
        player.AddComponent<PlayerMovementScript>();
        PlayerAttackScript attack = player.AddComponent<PlayerAttackScript>();
        attack.playerProjectileGreen = playerProjectiles[0];
        attack.playerProjectileYellow = playerProjectiles[1];
        attack.playerProjectilePurple = playerProjectiles[2];
        player.AddComponent<PlayerPickupManager>();

        GameObject score = new GameObject("Score");
        score.AddComponent<Text>();
        score.AddComponent<ScoreUI>();
        GameObject hearts = new GameObject("Hearts");
        hearts.AddComponent<Text>();
        hearts.AddComponent<HealthUI>().player = player;
        // The field is set after AddComponent, so TilemapScrolling's Awake runs before it has its
        // map pieces.
        SetField(new GameObject("Map").AddComponent<TilemapScrolling>(), "tilemapCollection", tilemapCollection);
    }

    static GameObject Prefab(string name, float radius) {
        GameObject prefab = GameObject.CreatePrefab(name);
        prefab.AddComponent<SphereCollider>().radius = radius;
        return prefab;
    }

    static GameObject Hull(EnemyMain.eEnemyType type, float speed, int health, float radius, GameObject attack, GameObject pickup) {
        // The prefab is named after the enum value, such as gunboat, and speed and health go
        // straight onto its EnemyMain.
        GameObject prefab = Prefab(type.ToString(), radius);
        prefab.tag = "Enemy";
        EnemyMain enemy = prefab.AddComponent<EnemyMain>();
        enemy.enemyType = type;
        enemy.speed = speed;
        enemy.health = health;
        enemy.enemyAttacksPrefab = attack;
        enemy.pickupPrefab = pickup;
        return prefab;
    }

    // Sets a private [SerializeField] field, as Unity's loader does.
    static void SetField(object target, string field, object value) {
        // These flags find only instance fields that are not public and are declared on the
        // target's own runtime type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
