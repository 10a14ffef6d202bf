/*
 * Spawns the player's three colours of projectile and limits how often each colour can fire. Shoot
 * takes a level from 0 to 3 per colour and calls the matching Shoot method only when that colour's
 * cooldown timer is zero. Each Shoot method instantiates its prefabs, sets their
 * PlayerProjectileScript movement type, speed and damage, places them relative to the player, and
 * then reloads the timer. FixedUpdate counts the three timers down to zero and, with autoShoot on,
 * fires using the serialized levels. Every projectile is parented under the PlayerBullets object
 * that Start creates, so the Shoot methods depend on Start having run.
 */
using UnityEngine;

public class PlayerAttackScript : MonoBehaviour {
    #region Variables

    [Header("Set In Inspector")]
    public GameObject playerProjectileGreen;
    [Header("Set In Inspector")]
    public GameObject playerProjectileYellow;
    [Header("Set In Inspector")]
    public GameObject playerProjectilePurple;

    /// <summary>
    /// Cooldowns in seconds that each Shoot method loads into its timer. Higher levels scale them
    /// down, so 1 means one green volley per second at level 1.
    /// </summary>
    public float AttackSpeedGreen = 1f;
    public float AttackSpeedYellow = 1f;
    public float AttackSpeedPurple = 2f;
    /// <summary>
    /// Per-colour projectile speeds, copied into each spawned bullet's bulletSpeed.
    /// </summary>
    float GreenBulletSpeed = 12f;
    float YellowBulletSpeed = 12f;
    float PurpleBulletSpeed = 10f;

    public bool autoShoot = false;

    /// <summary>
    /// Levels used only by the autoShoot path in FixedUpdate. A level of 0 disables that colour,
    /// and 1 to 3 pick the volley pattern.
    /// </summary>
    [SerializeField, Range(0, 3)] int Green = 0;
    [SerializeField, Range(0, 3)] int Yellow = 0;
    [SerializeField, Range(0, 3)] int Purple = 0;
    /// <summary>
    /// Remaining cooldown per colour. A colour may fire only while its value is exactly zero, and
    /// FixedUpdate keeps that reachable by clamping instead of letting the value go negative.
    /// </summary>
    float LastGreen = 0f;
    float LastYellow = 0f;
    float LastPurple = 0f;
    /// <summary>
    /// Which side the next level 1 or 2 purple shot leaves from. ShootPurple flips it after each
    /// such shot, so successive shots alternate.
    /// </summary>
    bool purpleSide = true; // true = left, false = right

    /// <summary>
    /// Parent for every spawned projectile. Start replaces whatever is assigned here with a new
    /// empty object.
    /// </summary>
    public GameObject PlayerBullets;

    #endregion

    #region Unity Functions
    private void Start() {
        purpleSide = true; // true = left, false = right
        LastGreen = 0;
        LastYellow = 0;
        LastPurple = 0;  

        // The Shoot methods read this object's transform, so they rely on Start having run first.
        PlayerBullets = new GameObject();
        PlayerBullets.name = "PlayerBullets";
    }
    private void Update() {

    }
    private void FixedUpdate() {
        // Fires on every physics step; the cooldown check inside Shoot limits the actual rate.
        if (autoShoot) {
            Shoot(Green, Yellow, Purple);
        }

        // condition for how fast player can use weapon
        if (LastGreen != 0) {
            // Counts down by one physics step and snaps to exactly 0 instead of going negative,
            // because Shoot tests for equality with 0. With a 1 s cooldown and a 0.02 s step this
            // takes 50 steps.
            if (LastGreen - Time.fixedDeltaTime > 0) {
                LastGreen -= Time.fixedDeltaTime;
            } else {
                LastGreen = 0;
            }
        }
        if (LastYellow != 0) {
            
            if (LastYellow - Time.fixedDeltaTime > 0) {
                LastYellow -= Time.fixedDeltaTime;
            } else {
                LastYellow = 0;
            }

        }
        if (LastPurple != 0) {
            if (LastPurple - Time.fixedDeltaTime > 0) {
                LastPurple -= Time.fixedDeltaTime;
            } else {
                LastPurple = 0;
            }
        }
    }
    #endregion

    #region My Functions

    /// <summary>
    /// Each colour is gated on its own: it needs a level above 0 and a zero timer, so one colour on
    /// cooldown does not block the others. Levels above 3 pass this test but match no branch in the
    /// Shoot methods, so nothing spawns and the timer is not reloaded.
    /// </summary>
    public void Shoot(int greenLevel, int yellowLevel, int purpleLevel) {
        if (greenLevel > 0 && LastGreen == 0) {
            ShootGreen(greenLevel);
        }

        if (yellowLevel > 0 && LastYellow == 0) {
            ShootYellow(yellowLevel);

        }
        if (purpleLevel > 0 && LastPurple == 0) {
            ShootPurple(purpleLevel);
        }


    }
    /// <summary>
    /// Level 1 fires one centre bullet with damage 1, and level 2 fires two side bullets with
    /// damage 1. Level 3 fires all three, with the centre bullet at damage 2. Each block sets the
    /// cooldown in turn and the last one wins: level 1 gets AttackSpeedGreen, level 2 gets 0.9
    /// times it, and level 3 gets 0.8 times it (0.8 s with the default of 1).
    /// </summary>
    public void ShootGreen(int greenLevel) {

        if (greenLevel == 1 || greenLevel == 3) {
            LastGreen = AttackSpeedGreen;
            // for mid projectile
            GameObject projectile = Instantiate(playerProjectileGreen);
            projectile.transform.parent = PlayerBullets.transform;
            projectile.name = "GreenProjectileMid";
            projectile.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.Forward;
            projectile.GetComponent<PlayerProjectileScript>().bulletSpeed = GreenBulletSpeed;
            // Spawned 1.5 units above the player at z 0, ahead of the side bullets at 1.0.
            projectile.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1.5f, 0);
            if (greenLevel == 1) {
                projectile.GetComponent<PlayerProjectileScript>().damage = 1;
            } else {
                projectile.GetComponent<PlayerProjectileScript>().damage = 2;
            }
        }
        if (greenLevel == 2 || greenLevel == 3) {
            LastGreen = AttackSpeedGreen*0.9f;
            //for left projectile
            GameObject projectileLeft = Instantiate(playerProjectileGreen);
            projectileLeft.transform.parent = PlayerBullets.transform;
            projectileLeft.name = "GreenProjectileLeft";
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.Forward;
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletSpeed = GreenBulletSpeed;
            projectileLeft.transform.position = new Vector3(gameObject.transform.position.x - 1, gameObject.transform.position.y + 1.0f, 0);
            projectileLeft.GetComponent<PlayerProjectileScript>().damage = 1;

            //for right projectile
            GameObject projectileRight = Instantiate(playerProjectileGreen);
            projectileRight.transform.parent = PlayerBullets.transform;
            projectileRight.name = "GreenProjectileRight";
            projectileRight.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.Forward;
            projectileRight.GetComponent<PlayerProjectileScript>().bulletSpeed = GreenBulletSpeed;
            projectileRight.transform.position = new Vector3(gameObject.transform.position.x + 1, gameObject.transform.position.y + 1.0f, 0);
            projectileRight.GetComponent<PlayerProjectileScript>().damage = 1;
        }
        if (greenLevel == 3) {
            LastGreen = AttackSpeedGreen * 0.8f;
        }
    }
    /// <summary>
    /// Levels 1 to 3 fire an outer pair 1.3 units to each side that moves diagonally outward.
    /// Levels 2 and 3 add an inner pair 0.5 units to each side and higher up, giving four bullets.
    /// Only level 3 shortens the cooldown, to 0.7 times AttackSpeedYellow.
    /// </summary>
    public void ShootYellow (int YellowLevel) {
        if (YellowLevel == 1 || YellowLevel == 2 || YellowLevel == 3) {

            LastYellow = AttackSpeedYellow;
            GameObject projectileLeft = Instantiate(playerProjectileYellow);
            projectileLeft.transform.parent = PlayerBullets.transform;
            projectileLeft.name = "YellowProjectileLeft";
            // The left and right types make PlayerProjectileScript move the bullet up and sideways
            // at equal rates.
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.left;
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletSpeed = YellowBulletSpeed;
            projectileLeft.transform.position = new Vector3(gameObject.transform.position.x - 1.3f, gameObject.transform.position.y + 0.8f, 0);
            projectileLeft.GetComponent<PlayerProjectileScript>().damage = 1;

            //for right projectile
            GameObject projectileRight = Instantiate(playerProjectileYellow);
            projectileRight.transform.parent = PlayerBullets.transform;
            projectileRight.name = "YellowProjectileRight";
            projectileRight.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.right;
            projectileRight.GetComponent<PlayerProjectileScript>().bulletSpeed = YellowBulletSpeed;
            projectileRight.transform.position = new Vector3(gameObject.transform.position.x + 1.3f, gameObject.transform.position.y + 0.8f, 0);
            projectileRight.GetComponent<PlayerProjectileScript>().damage = 1;
        }

        if (YellowLevel == 2 || YellowLevel == 3) {
            LastYellow = AttackSpeedYellow;
            //for left projectile
            GameObject projectileLeft = Instantiate(playerProjectileYellow);
            projectileLeft.transform.parent = PlayerBullets.transform;
            projectileLeft.name = "YellowProjectileLeft";
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.left;
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletSpeed = YellowBulletSpeed;
            projectileLeft.transform.position = new Vector3(gameObject.transform.position.x - 0.5f, gameObject.transform.position.y + 1.5f, 0);
            projectileLeft.GetComponent<PlayerProjectileScript>().damage = 1;

            //for right projectile
            GameObject projectileRight = Instantiate(playerProjectileYellow);
            projectileRight.transform.parent = PlayerBullets.transform;
            projectileRight.name = "YellowProjectileRight";
            projectileRight.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.right;
            projectileRight.GetComponent<PlayerProjectileScript>().bulletSpeed = YellowBulletSpeed;
            projectileRight.transform.position = new Vector3(gameObject.transform.position.x + 0.5f, gameObject.transform.position.y + 1.5f, 0);
            projectileRight.GetComponent<PlayerProjectileScript>().damage = 1;
        }
        if (YellowLevel == 3) {
            LastYellow = AttackSpeedYellow * 0.7f;
        }
    }
    /// <summary>
    /// Levels 1 and 2 fire a single bullet from the side held in purpleSide and then flip it, so
    /// successive shots alternate left and right. Level 2 raises that bullet's damage to 2 and
    /// shortens the cooldown to 0.7 times AttackSpeedPurple. Level 3 skips the alternating shot and
    /// fires both sides at once with damage 2, also at 0.7 times the cooldown (1.4 s with the
    /// default of 2).
    /// </summary>
    public void ShootPurple(int PurpleLevel) {
        if (PurpleLevel == 1 || PurpleLevel == 2) {
            LastPurple = AttackSpeedPurple;
            if (purpleSide) {
                GameObject projectile = Instantiate(playerProjectilePurple);
                projectile.transform.parent = PlayerBullets.transform;
                projectile.name = "PurpleProjectileLeft";
                // heatLeft and heatRight bullets drift sideways at first and later steer toward
                // enemies in PlayerProjectileScript.
                projectile.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.heatLeft;
                projectile.GetComponent<PlayerProjectileScript>().bulletSpeed = PurpleBulletSpeed;
                projectile.transform.position = new Vector3(gameObject.transform.position.x - 1.5f, gameObject.transform.position.y + 0.5f, 0);
                if (PurpleLevel == 1) {
                    projectile.GetComponent<PlayerProjectileScript>().damage = 1;
                } else {
                    projectile.GetComponent<PlayerProjectileScript>().damage = 2;
                }
                purpleSide = false;
            } else {
                GameObject projectile = Instantiate(playerProjectilePurple);
                projectile.transform.parent = PlayerBullets.transform;
                projectile.name = "PurpleProjectileRight";
                projectile.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.heatRight;
                projectile.GetComponent<PlayerProjectileScript>().bulletSpeed = PurpleBulletSpeed;
                projectile.transform.position = new Vector3(gameObject.transform.position.x + 1.5f, gameObject.transform.position.y + 0.5f, 0);
                if (PurpleLevel == 1) {
                    projectile.GetComponent<PlayerProjectileScript>().damage = 1;
                } else {
                    projectile.GetComponent<PlayerProjectileScript>().damage = 2;
                }
                purpleSide = true;
            }
        }

        if (PurpleLevel == 2 || PurpleLevel == 3) {
            // Runs after the level 1/2 block, so for level 2 it overrides the full cooldown set
            // there.
            LastPurple = AttackSpeedPurple*0.7f;
        }

        if (PurpleLevel == 3) {
            // Unlike levels 1 and 2, this branch neither reads nor changes purpleSide.
            GameObject projectileLeft = Instantiate(playerProjectilePurple);
            projectileLeft.transform.parent = PlayerBullets.transform;
            projectileLeft.name = "PurpleProjectileLeft";
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.heatLeft;
            projectileLeft.GetComponent<PlayerProjectileScript>().bulletSpeed = PurpleBulletSpeed;
            projectileLeft.transform.position = new Vector3(gameObject.transform.position.x - 1.5f, gameObject.transform.position.y + 0.5f, 0);
            projectileLeft.GetComponent<PlayerProjectileScript>().damage = 2;

            //for right projectile
            GameObject projectileRight = Instantiate(playerProjectilePurple);
            projectileRight.transform.parent = PlayerBullets.transform;
            projectileRight.name = "PurpleProjectileRight";
            projectileRight.GetComponent<PlayerProjectileScript>().bulletType = PlayerProjectileScript.BulletType.heatRight;
            projectileRight.GetComponent<PlayerProjectileScript>().bulletSpeed = PurpleBulletSpeed;
            projectileRight.transform.position = new Vector3(gameObject.transform.position.x + 1.5f, gameObject.transform.position.y + 0.5f, 0);
            projectileRight.GetComponent<PlayerProjectileScript>().damage = 2;
        }



    }

    #endregion
}
