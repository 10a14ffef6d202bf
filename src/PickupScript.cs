/*
 * Runs one falling pickup. Awake picks a fall speed, and Start adds a random spin and one of three
 * colours, setting the matching sprite, shadow sprite and particle colour. FixedUpdate moves it
 * down and destroys it below y -10. Touching the Player passes type to AddBook and destroys the
 * pickup.
 */
using UnityEngine;

public class PickupScript : MonoBehaviour
{
    public AttackType type;
    [SerializeField] private Sprite greenSprite;
    [SerializeField] private Sprite yellowSprite;
    [SerializeField] private Sprite purpleSprite;
    [SerializeField] private GameObject shadow;
    [SerializeField] private Color greenColor;
    [SerializeField] private Color yellowColor;
    [SerializeField] private Color purpleColor;
    /// <summary>
    /// When this is true, Start does nothing, so no ParticleSystem, Rigidbody or SpriteRenderer is
    /// needed and type keeps its assigned value.
    /// </summary>
    public bool   testing = false;
    [SerializeField] [Range(1, 3)] private float minFallSpeed = 3;
    [SerializeField] [Range(3, 8)] private float maxFallSpeed = 6f;
    public float fallSpeed = 3;
    private Vector3 torque = Vector3.zero;

    private void Awake() {
        // Float Random.Range includes both ends, so the speed lies between minFallSpeed and
        // maxFallSpeed.
        fallSpeed = Random.Range(minFallSpeed, maxFallSpeed);
    }

    private void Start() {
        if (!testing) {
            // MainModule is a struct, but its setters write through to the particle system, so
            // setting startColor on this copy still takes effect.
            var parSysMain = GetComponent<ParticleSystem>().main;
            torque.x = Random.Range(-200, 200);
            torque.y = Random.Range(-200, 200);
            torque.z = Random.Range(-200, 200);
            GetComponent<Rigidbody>().AddTorque(torque);
            // 0 gives Green, 1 gives Purple, 2 gives Yellow; exactly one branch runs.
            int r = Random.Range(0, 3);
            if ( r==0 ) {
                type = AttackType.Green;
                GetComponent<SpriteRenderer>().sprite = greenSprite;
                if (shadow != null)
                    shadow.GetComponent<SpriteRenderer>().sprite = greenSprite;
                parSysMain.startColor = greenColor;
            }
            if ( r==1 ) {
                type = AttackType.Purple;
                GetComponent<SpriteRenderer>().sprite = purpleSprite;
                if (shadow != null)
                    shadow.GetComponent<SpriteRenderer>().sprite = purpleSprite;
                parSysMain.startColor = purpleColor;
            }
            if ( r==2 ) {
                type = AttackType.Yellow;
                GetComponent<SpriteRenderer>().sprite = yellowSprite;
                if (shadow != null)
                    shadow.GetComponent<SpriteRenderer>().sprite = yellowSprite;
                parSysMain.startColor = yellowColor;
            }
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.transform.CompareTag("Player")) {
            collision.gameObject.GetComponent<PlayerPickupManager>().AddBook(type);
            Destroy(gameObject);
        }
    }

    private void FixedUpdate() {
        // Pickups are statically moving down
        transform.position -= MoveDownwards( Time.fixedDeltaTime );

        if ( transform.position.y < -10 ) {
            Destroy( gameObject );
        }
    }

    public Vector3 MoveDownwards(float deltaTime) {
        // Returns the step instead of applying it, and the caller subtracts it. A fallSpeed of 4
        // with a 0.02 s step gives 0.08 units.
        return new Vector3(0, 1, 0) * fallSpeed * deltaTime;
    }
}
