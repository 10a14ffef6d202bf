/*
 * Runs one enemy from spawn to death. Awake places it above the screen according to enemyType.
 * FixedUpdate advances attackTimer, checks Death and then calls Movement, which moves the enemy
 * and calls SpawnEnemyAttacks whenever attackTimer passes that type's interval. Death adds score,
 * may drop a pickup through SpawnPickupDrops, and destroys the object. Both spawn methods parent
 * new objects under scene objects found by name, so objects named EnemyAttacks and Pickups must
 * exist.
 */
using UnityEngine;

public class EnemyMain : MonoBehaviour
{
    /// <summary>
    /// Bit values match EnemyAttacks.eAttackType, but SpawnEnemyAttacks maps between the two enums
    /// case by case rather than by value.
    /// </summary>
    public enum eEnemyType
    {
        none,
        gunboat = 1 << 0,
        jet = 1 << 1,
        flyingFortress = 1 << 2,
        machineGunVehicle = 1 << 3,
    }

    [Header("Set In Inspector")]
    public GameObject enemyAttacksPrefab;
    [Header("Set In Inspector")]
    public GameObject pickupPrefab;
    [Header("Set Enemy Type")] [SerializeField]
    public eEnemyType enemyType;
    [Header("Set Enemy Speed")] [SerializeField] [Range(1, 500)] public float speed        = 1;
    [Header("Set Enemy Health")] [SerializeField] [Range(1, 10)] public int   health       = 1;
    private float   attackTimer = 0;
    /// <summary>
    /// Next tilt index handed to a machine-gun projectile; it cycles from 0 to 6.
    /// </summary>
    private int spawnRotationIndex;
    /// <summary>
    /// Jet direction: 0 moves right, 1 moves left.
    /// </summary>
    private int chooseDirectionInt;

    /// <summary>
    /// enemyType here is the prefab's serialized value, because Awake runs inside Instantiate
    /// before the caller can change anything. Random.Range with ints excludes its upper bound, so a
    /// gunboat's x is a whole number from -12 to 11.
    /// </summary>
    private void Awake() {
        switch (enemyType) {
            case eEnemyType.gunboat:
                transform.position = new Vector3(Random.Range(-12, 12), 19, 0);
                break;
            case eEnemyType.jet:
                // Returns 0 or 1, and the jet starts at the edge it will move away from.
                switch (Random.Range(0, 2)) {
                    case 0:
                        chooseDirectionInt = 0;
                        transform.position = new (-21, 19, 0);
                        break;
                    case 1:
                        chooseDirectionInt = 1;
                        transform.position = new (21, 19, 0);
                        break;
                }
                break;
            case eEnemyType.flyingFortress:
                transform.position = new Vector3(Random.Range(-10, 10), 21, 0);
                break;
            case eEnemyType.machineGunVehicle:
                transform.position = new Vector3(Random.Range(-12, 12), 19, 0);
                break;
            default:
                break;
        }
    }

    private void FixedUpdate() {
        // Destroy GameObject if it goes past screen
        if ( transform.position.y < -8.5 ) {
            Destroy( gameObject );
        }

        // Death runs before Movement, and Destroy only takes effect at the end of the frame, so a
        // dying enemy can still fire in the same step.
        attackTimer += Time.fixedDeltaTime;

        Death();
        Movement();
    }

    public void Movement() {
        // Gunboat = 1, Jet = 2, FlyingFortress = 4, MachineGunVehicle = 8
        switch (enemyType) {
            case eEnemyType.gunboat:
                transform.Translate( new (0, -0.02f * speed * Time.fixedDeltaTime, 0) );
                if (attackTimer > 3) {
                    SpawnEnemyAttacks();
                    attackTimer = 0;
                }
                break;
            case eEnemyType.jet:
                switch (chooseDirectionInt) {
                    case 0:
                        // The edge is checked before moving, so x can pass 21 by one step before
                        // the jet turns back. With speed 100 and a 0.02 s step, it moves 0.1 units
                        // sideways and 0.02 units down per step.
                        if (transform.position.x > 21) {
                            chooseDirectionInt = 1;
                        }
                        transform.Translate( new ( 0.1f * (speed * Time.fixedDeltaTime/2), -0.01f * speed * Time.fixedDeltaTime, 0) );
                        break;
                    case 1:
                        if (transform.position.x < -21) {
                            chooseDirectionInt = 0;
                        }
                        transform.Translate( new (-0.1f * (speed * Time.fixedDeltaTime/2), -0.01f * speed * Time.fixedDeltaTime, 0) );
                        break;
                    default:
                        break;
                }
                if (attackTimer > 1) {
                    SpawnEnemyAttacks();
                    attackTimer = 0;
                }
                break;
            case eEnemyType.flyingFortress:
                transform.Translate( new (0, -0.005f * speed * Time.fixedDeltaTime, 0) );
                if (attackTimer > 3) {
                    SpawnEnemyAttacks();
                    attackTimer = 0;
                }
                break;
            case eEnemyType.machineGunVehicle:
                transform.Translate( new (0, -0.02f * speed * Time.fixedDeltaTime, 0) );
                if (attackTimer > 0.4) {
                    // Wrapping before the spawn hands out indexes 0 to 6 in turn, so consecutive
                    // projectiles sweep a fan from -45 to 45 degrees in 15-degree steps and then
                    // restart.
                    if (spawnRotationIndex > 6) {
                        spawnRotationIndex = 0;
                    }
                    SpawnEnemyAttacks();
                    attackTimer = 0;
                }
                break;
            default:
                break;
        }
    }

    // Removes a book from the player if the player touches GameObject
    private void OnCollisionEnter(Collision col) {
        if (col.gameObject.CompareTag("Player")) {
            col.gameObject.GetComponent<PlayerPickupManager>().RemoveBook();
        }
    }

    public void Death() {
        if ( health <= 0 ) {
            // Integer range 0 to 100 inclusive, which is 101 values. A gunboat drops on 0 to 10,
            // so 11 out of 101, about 10.9 percent.
            int dropChance = Random.Range(0, 101);
            switch (enemyType) {
                case eEnemyType.gunboat:
                    GameManagerScript.AddScore(1);
                    if (dropChance <= 10) {
                        SpawnPickupDrops();
                    }
                    break;
                case eEnemyType.jet:
                    GameManagerScript.AddScore(3);
                    if (dropChance <= 25) {
                        SpawnPickupDrops();
                    }
                    break;
                case eEnemyType.flyingFortress:
                    GameManagerScript.AddScore(10);
                    if (dropChance <= 60) {
                        SpawnPickupDrops();
                    }
                    break;
                case eEnemyType.machineGunVehicle:
                    GameManagerScript.AddScore(5);
                    if (dropChance <= 40) {
                        SpawnPickupDrops();
                    }
                    break;
                default:
                    break;
            }
            Destroy( gameObject );
        }
    }

    public GameObject SpawnEnemyAttacks() {
        GameObject go = Instantiate(enemyAttacksPrefab);
        // GameObject.Find returns null if no active object has this name, and reading .transform
        // then throws.
        go.transform.parent = GameObject.Find("EnemyAttacks").transform;
        go.transform.position = new Vector3(transform.position.x, transform.position.y - 1, 0);
        go.name = this.name + "_Attack";
        // The projectile takes the enemy's speed, which EnemyAttacks multiplies into its own step
        // size.
        go.GetComponent<EnemyAttacks>().attackSpeed = this.speed;

        switch (enemyType) {
            case eEnemyType.gunboat:
                go.GetComponent<EnemyAttacks>().attackType = EnemyAttacks.eAttackType.gunboat;
                break;
            case eEnemyType.jet:
                go.GetComponent<EnemyAttacks>().attackType = EnemyAttacks.eAttackType.jet;
                break;
            case eEnemyType.flyingFortress:
                go.GetComponent<EnemyAttacks>().attackType = EnemyAttacks.eAttackType.flyingFortress;
                break;
            case eEnemyType.machineGunVehicle:
                go.GetComponent<EnemyAttacks>().attackType = EnemyAttacks.eAttackType.machineGunVehicle;
                // Hand over the current index, then advance it; Movement wraps it back once it
                // passes 6.
                go.GetComponent<EnemyAttacks>().rotationIndex = spawnRotationIndex;
                spawnRotationIndex++;
                break;
            default:
                break;
        }
        
        return go;
    }

    public GameObject SpawnPickupDrops() {
        GameObject go = Instantiate(pickupPrefab);
        go.transform.parent = GameObject.Find("Pickups").transform;
        go.transform.position = this.transform.position;
        // type is read before the pickup's Start has run, so the name comes from the prefab's
        // serialized type, not the colour PickupScript later picks at random.
        go.name = go.GetComponent<PickupScript>().type.ToString() + "_Pickup";

        return go;
    }
}
