/*
 * Scrolls two stacked pairs of foreground and background tilemaps downward and recycles them.
 * Start spawns the first collection at the origin and again 44.5 units above. Each physics step
 * moves all four pieces down by scrollSpeed * delta. When the lower background passes y -50,
 * InstantiateTileMaps destroys the lower pair, promotes the upper pair and spawns a randomly
 * chosen collection 44.5 units above it.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class TilemapScrolling : MonoBehaviour
{
    #region variables
    /// <summary>
    /// How fast the tilemap scrolls in unity units per second.
    /// </summary>
    [SerializeField, Range(1f, 20f)] public float scrollSpeed = 5f;
    /// <summary>
    /// Must hold at least one entry, since Start reads index 0.
    /// </summary>
    [SerializeField] TilemapCollection[] tilemapCollection;
    Vector3 spawnPosition = new Vector3(0, 44.5f, 10);
    /// <summary>
    /// The y at which the lower piece counts as off screen. With pieces 44.5 apart, the upper one
    /// is then near -5.5.
    /// </summary>
    float outsideCameraPosition = -50;
    GameObject primaryActiveForeground;
    GameObject primaryActiveBackground;
    GameObject secondaryActiveForeground;
    GameObject secondaryActiveBackground;

    #endregion
    #region Unity Functions
    void Start() {
        // Two calls fill both slots: the first makes the origin piece secondary, and the second
        // promotes it to primary and places the new piece above.
        InstantiateTileMaps(tilemapCollection[0].foreground, tilemapCollection[0].background, new Vector3(0, 0, 10));
        InstantiateTileMaps(tilemapCollection[0].foreground, tilemapCollection[0].background, spawnPosition);
    }

    void Update() {

    }
    private void FixedUpdate() {
        //scroll tiletmaps
        primaryActiveForeground.transform.position -= ScrollTilemap(Time.fixedDeltaTime);
        primaryActiveBackground.transform.position -= ScrollTilemap(Time.fixedDeltaTime);
        secondaryActiveForeground.transform.position -= ScrollTilemap(Time.fixedDeltaTime);
        secondaryActiveBackground.transform.position -= ScrollTilemap(Time.fixedDeltaTime);
        // Only the primary background is tested; its foreground moves by the same amount each
        // step, so the pair stays aligned.
        CheckOutsideBounds(primaryActiveBackground);
    }
    #endregion
    #region My functions
    public Vector3 ScrollTilemap(float deltaTime) {
        // Displacement for one step, which FixedUpdate subtracts. At 5 units per second and a 0.02
        // s step, this gives 0.1.
        return new Vector3(0, 1, 0) * scrollSpeed * deltaTime;
    }
    private void CheckOutsideBounds(GameObject gameObject) {
        if (gameObject.transform.position.y < outsideCameraPosition) {
            
            // The integer Range excludes its upper bound, so every valid collection index can be
            // picked.
            var index = UnityEngine.Random.Range(0, tilemapCollection.Length);
            Debug.Log(index);
            // Only spawnPosition's y is added to the upper piece, so every new piece keeps its z.
            InstantiateTileMaps(tilemapCollection[index].foreground, tilemapCollection[index].background, secondaryActiveBackground.transform.position + new Vector3(0, spawnPosition.y, 0));

        }
    }
    /// <summary>
    /// Order matters here. The old primaries are destroyed before the secondaries move into their
    /// slots, and only then are the new prefabs instantiated as secondaries and parented to this
    /// object.
    /// </summary>
    private void InstantiateTileMaps(GameObject foreground, GameObject background, Vector3 position) {
        Destroy(primaryActiveForeground);
        Destroy(primaryActiveBackground);
        primaryActiveForeground = secondaryActiveForeground;
        primaryActiveBackground = secondaryActiveBackground;
        secondaryActiveForeground = Instantiate(foreground, position, Quaternion.identity);
        secondaryActiveBackground = Instantiate(background, position, Quaternion.identity);
        secondaryActiveForeground.transform.parent = transform;
        secondaryActiveBackground.transform.parent = transform;
    }
    #endregion
}
[Serializable]
public class TilemapCollection {
    [SerializeField] public GameObject foreground;
    [SerializeField] public GameObject background;
}
