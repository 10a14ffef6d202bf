/*
 * Moves a player projectile each physics step according to its BulletType, destroys it once it
 * leaves the play area, and applies its damage to any Enemy-tagged object it collides with.
 * Forward, left and right bullets travel in fixed directions. The heat types drift diagonally
 * until AliveTime reaches 1.7, then steer toward the nearest enemy within TrackRadius found by
 * NearEnemy, or fly straight up when none is in range. PlayerAttackScript sets the type, speed and
 * damage right after spawning.
 */
using UnityEngine;

public class PlayerProjectileScript : MonoBehaviour {

    #region variables
    public enum BulletType {
        Forward,
        left,
        right,
        heatLeft,
        heatRight
            }

    public BulletType bulletType;

    //Purple only, starts homing once it reaches 1.7
    public float AliveTime;

    //Set by PlayerAttackScript.cs
    public float bulletSpeed = 1.0f;

    //Purple only
    public float TrackRadius = 5;

    string enemyTag = "Enemy";

    public float despawnX = 25;
    public float despawnY = 50;

    public int damage = 0;

    #endregion
    #region unity functions
    private void Start() {
        AliveTime = 0;
    }

    private void Update() {
    }
    private void FixedUpdate() {
        if (bulletType == BulletType.heatLeft || bulletType == BulletType.heatRight) {
            // Grows with distance travelled rather than with time. At speed 10 and a 0.02 s step
            // it rises by 0.2 per step, so the ninth step is the first to use homing.
            AliveTime = AliveTime + Time.fixedDeltaTime * bulletSpeed;
        }

        MoveProjectile(Time.fixedDeltaTime);
        // There is no lower y limit; only leaving through the sides or the top removes a bullet.
        if (gameObject.transform.position.x > despawnX || gameObject.transform.position.x < -despawnX || gameObject.transform.position.y > despawnY) {
            Destroy(gameObject);
        }
    }
    #endregion
    #region My functions
    public void MoveProjectile(float deltatime) {
        Vector3 newTransformPos = gameObject.transform.position;
        switch (bulletType) {
            case BulletType.Forward:
                newTransformPos.y += bulletSpeed * deltatime;
                gameObject.transform.position = newTransformPos;
                break;
            case BulletType.left:
                // Half the speed on each axis, so the bullet travels at 45 degrees with about 0.71
                // of bulletSpeed overall.
                newTransformPos.y += bulletSpeed * deltatime * 0.5f;
                newTransformPos.x -= bulletSpeed * deltatime * 0.5f;
                gameObject.transform.position = newTransformPos;
                break;
            case BulletType.right:
                newTransformPos.y += bulletSpeed * deltatime * 0.5f;
                newTransformPos.x += bulletSpeed * deltatime * 0.5f;
                gameObject.transform.position = newTransformPos;
                break;
            case BulletType.heatLeft:

                if (AliveTime < 1.7) {
                    // Before homing, the drift is 0.7 up and 0.3 sideways per unit of speed.
                    newTransformPos.y += bulletSpeed * deltatime * 0.7f;
                    newTransformPos.x -= bulletSpeed * deltatime * 0.3f;
                    gameObject.transform.position = newTransformPos;
                } else {
                    Vector3 Target = NearEnemy(enemyTag);
                    
                    // An x of -20 is the marker NearEnemy returns when no enemy is in range.
                    if (Target.x != -20) {
                        Vector2 Dis = Vector2.zero;
                        Dis.x = Target.x - gameObject.transform.position.x;
                        Dis.y = Target.y - gameObject.transform.position.y;
                        // Normalized so the bullet keeps bulletSpeed whatever the distance. The
                        // direction is recomputed every step, so the bullet follows a moving
                        // target.
                        Dis = Dis.normalized;

                        newTransformPos.y += bulletSpeed * deltatime * Dis.y;
                        newTransformPos.x += bulletSpeed * deltatime * Dis.x;
                        gameObject.transform.position = newTransformPos;
                    } else {
                        newTransformPos.y += bulletSpeed * deltatime;
                        gameObject.transform.position = newTransformPos;
                    }

                }


                



                break;

            case BulletType.heatRight:
                if (AliveTime < 1.7) {
                newTransformPos.y += bulletSpeed * deltatime * 0.7f;
                newTransformPos.x += bulletSpeed * deltatime * 0.3f;
                gameObject.transform.position = newTransformPos;
                }
                else {
                    newTransformPos.y += bulletSpeed * deltatime;
                    gameObject.transform.position = newTransformPos; 
                    // Once past 1.7, it moves straight up for this one step and then becomes
                    // heatLeft, which handles homing from the next step on.
                    bulletType = BulletType.heatLeft;
                }
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Scans every object with the tag and returns the position of the closest one that is both
    /// within TrackRadius and under 1000 units away. When no tagged object qualifies, it returns
    /// (-20, -20, -20).
    /// </summary>
    public Vector3 NearEnemy(string TargetTag) {

        GameObject[] targets;
        targets = GameObject.FindGameObjectsWithTag(TargetTag);

        Vector3 OutputTarget = new Vector3(-20, -20, -20);
        float shortest = 1000;

        foreach (GameObject obj in targets) {
            float dis = Vector3.Distance(gameObject.transform.position, obj.transform.position);
            if (dis < TrackRadius && dis < shortest) {
                OutputTarget = obj.transform.position;
                shortest = dis;
            }
            

        }

        return OutputTarget;
    }
    void OnCollisionEnter(Collision col) {
        if (col.gameObject.CompareTag("Enemy")) {
            // Expects the Enemy-tagged object to carry an EnemyMain component; the bullet is
            // removed after one hit.
            col.gameObject.GetComponent<EnemyMain>().health -= damage;
            Destroy(gameObject);
        }
    }



    #endregion
}
