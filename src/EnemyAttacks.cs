/*
 * Moves one enemy projectile. EnemyMain.SpawnEnemyAttacks sets attackType, attackSpeed and
 * rotationIndex right after Instantiate, and Start, which runs later, tilts the projectile from
 * those values. FixedUpdate then moves it along its own down axis until it leaves the play area.
 * Touching the Player destroys it and calls RemoveBook on that player.
 */
using UnityEngine;

public class EnemyAttacks : MonoBehaviour
{
    /// <summary>
    /// Values are single bits matching EnemyMain.eEnemyType. none is 0, so an unset field gives no
    /// tilt and no movement.
    /// </summary>
    public enum eAttackType
    {
        none,
        gunboat = 1 << 0,
        jet = 1 << 1,
        flyingFortress = 1 << 2,
        machineGunVehicle = 1 << 3,
    }

    [SerializeField]
    public eAttackType attackType;
    [SerializeField] public float attackSpeed = 1;
    public int rotationIndex;

    private void Start() {
        switch (attackType) {
            // Random.Range with ints excludes the upper bound, so the z tilt is a whole number
            // from -45 to 44 degrees.
            case eAttackType.flyingFortress:
                transform.Rotate( new (0, 0, Random.Range(-45, 45)) );
                break;
            case eAttackType.machineGunVehicle:
                // Index n gives a tilt of -45 + 15n degrees, so 2 gives -15. Indexes outside 0 to
                // 6 leave the projectile untilted.
                switch (rotationIndex) {
                    case 0:
                        transform.Rotate( new (0, 0, -45) );
                        break;
                    case 1:
                        transform.Rotate( new (0, 0, -30) );
                        break;
                    case 2:
                        transform.Rotate( new (0, 0, -15) );
                        break;
                    case 3:
                        transform.Rotate( new (0, 0, 0) );
                        break;
                    case 4:
                        transform.Rotate( new (0, 0, 15) );
                        break;
                    case 5:
                        transform.Rotate( new (0, 0, 30) );
                        break;
                    case 6:
                        transform.Rotate( new (0, 0, 45) );
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    private void FixedUpdate() {
        // Destroy GameObject if it leaves screen
        if ( transform.position.y < -8.5 || transform.position.y > 16.5 ||
             transform.position.x > 22 || transform.position.x < -22 ) {

            Destroy( gameObject );
        }

        // Movement
        switch (attackType) {
            case eAttackType.gunboat:
                // Translate works in local space by default, so the tilt from Start angles the
                // path. With attackSpeed 100 and a 0.02 s step, this moves 0.3 units per step.
                transform.Translate( new (0, -0.15f * attackSpeed * Time.fixedDeltaTime, 0) );
                break;
            case eAttackType.jet:
                transform.Translate( new (0, -0.1f * attackSpeed * Time.fixedDeltaTime, 0) );
                break;
            case eAttackType.flyingFortress:
                transform.Translate( new (0, -0.1f * attackSpeed * Time.fixedDeltaTime, 0) );
                transform.Rotate( new (0, Random.Range(-45, 45), 0) );
                break;
            case eAttackType.machineGunVehicle:
                transform.Translate( new (0, -0.15f * attackSpeed * Time.fixedDeltaTime, 0) );
                break;
            default:
                break;
        }
    }

    // Enemy Bullet Destruction by Collision
    private void OnCollisionEnter(Collision col) {
        if (col.gameObject.CompareTag("Player")) {
            Destroy( gameObject );
            col.gameObject.GetComponent<PlayerPickupManager>().RemoveBook();
        }
    }
}
