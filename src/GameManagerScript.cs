/*
 * Runs the game loop. It keeps the static Score, spawns enemies from enemyMainSO on a delay that
 * shrinks as Score grows, and quits on Escape. On game over it shows gmPanel and reloads
 * MasterScene four seconds later. Static GameOver and AddScore let other scripts end the game or
 * add points without holding a reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerScript : MonoBehaviour
{
    static GameManagerScript gameManagerInstance;
    
    [Header("Player's Current Score")]
    [SerializeField]
    protected int score;

    [Header("Set In Inspector")]
    [SerializeField]
    public EnemyMainScriptableObject enemyMainSO;

    [Header("Enemies Spawned So Far")]
    [SerializeField]
    protected int enemiesSpawned;
    [Header("Set In Inspector")]
    [SerializeField]
    public GameObject gmPanel;
    public static int Score { get; private set; }

    private float spawnTimer;

    private void Awake() {
        // Score is static and survives scene reloads, so Awake resets it whenever a newly loaded
        // scene creates a manager.
        gameManagerInstance = this;
        Score = 0;
    }

    private void Start() {
        SpawnEnemyMain();
        
    }

    private void Update() {
        if ( Input.GetKeyDown(KeyCode.Escape) ) {
            Application.Quit();
        }
    }

    private void FixedUpdate() {
        score = Score; // Visible score in inspector

        // Enemy
        spawnTimer += Time.fixedDeltaTime;
        // Delay is 4 − Score/25 seconds: score 0 gives 4 s, 25 gives 3 s, 50 gives 2 s. From score
        // 63 upward the reduction stops at 2.5, so the delay stays at 1.5 s.
        float minusSpawnTime = Score / 25f;
        if (minusSpawnTime < 2.5f) {
            if (spawnTimer > (4f - minusSpawnTime)) {
                SpawnEnemyMain();
                spawnTimer = 0;
            }
        }
        else {
            if (spawnTimer > (4f - 2.5f)) {
                SpawnEnemyMain();
                spawnTimer = 0;
            }
        }
    }

    public void EndGame(){
        gmPanel.gameObject.SetActive(true);
        // Invoke finds ReloadScene by its name, so renaming that method stops the reload.
        Invoke("ReloadScene", 4f); 
    }

    private void ReloadScene(){
        SceneManager.LoadScene("MasterScene");
    }

    public static void GameOver() {
        // Needs Awake to have run; before that gameManagerInstance is null.
        gameManagerInstance.EndGame();
    }

    public EnemyMain SpawnEnemyMain() {
        // The enemy's position comes from its own Awake, which runs inside Instantiate. An object
        // named Enemies must exist in the scene.
        GameObject go = Instantiate(enemyMainSO.GetEnemyPrefab());
        EnemyMain enemy = go.GetComponent<EnemyMain>();
        go.transform.parent = GameObject.Find("Enemies").transform;
        // The counter is padded to two digits: 7 gives gunboat_07, and 123 stays 123.
        go.name = go.GetComponent<EnemyMain>().enemyType.ToString() + "_" + enemiesSpawned.ToString("00");
        enemiesSpawned++;
        return enemy;
    }

    /// <summary>
    /// The getter logs an error and returns null while unset. The setter logs when replacing an
    /// existing instance but still assigns.
    /// </summary>
    private static GameManagerScript GameManagerInstance {
        get {
            if (gameManagerInstance == null) {
                Debug.LogError( "GameManagerInstance getter - GameManagerInstance has not been set." );
                return null;
            }
            return gameManagerInstance;
        }
        set {
            if (gameManagerInstance != null) {
                Debug.LogError( "GameManagerInstance setter - attempted to set GameManagerInstance, when it has already been set." );
            }
            gameManagerInstance = value;
        }
    }

    public static void AddScore(int num) {
        Score += num;
    }
}
