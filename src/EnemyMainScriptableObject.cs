/*
 * Picks which enemy prefab to spawn next from GameManagerScript.Score, adding more types as the
 * score rises. The constructor points the static s at the latest instance created. lastNdx and
 * enemiesSinceLastFortress carry state from one call of GetEnemyPrefab to the next.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Scriptable Objects/EnemyMainSO", fileName = "EnemyMainSO.asset")]
public class EnemyMainScriptableObject : ScriptableObject
{
    public static EnemyMainScriptableObject s;
    public int lastNdx;
    public int enemiesSinceLastFortress = 0;
    public GameObject[] enemyMainPrefabs;

    public EnemyMainScriptableObject() {
        s = this;
    }

    public GameObject GetEnemyPrefab() {
        int prefabNdx = 0;
        // Range is 0 to 100 inclusive. The checks below run in order, and the last one that
        // matches sets prefabNdx.
        int randInt = Random.Range(0, 101);

        if (GameManagerScript.Score < 10) {
            // Choose from only the gunboat
            prefabNdx = 0;
            enemiesSinceLastFortress = 0;
        }
        else if (GameManagerScript.Score >= 10 && GameManagerScript.Score < 25) {
            // Choose randomly between gunboat and jet
            if (randInt > 50) {
                // Net result: 0 to 49 keeps the default 0, 50 to 89 gives 1, and 90 to 100 picks 0
                // or 1 at random.
                prefabNdx = 0;
            }
            if (50 <= randInt && randInt < 90) {
                prefabNdx = 1;
            }
            if (randInt >= 90) {
                // The upper bound is exclusive, so the result is 0 or 1.
                prefabNdx = Random.Range(0, 2);
            }
        }
        else if (GameManagerScript.Score >= 25 && GameManagerScript.Score < 50) {
            // Choose randomly between gunboat, jet and flyingFortress
            if (randInt > 40) {
                // Net result: 0 to 39 keeps 0, 40 to 79 gives 1, and 80 to 100 gives 2.
                prefabNdx = 0;
            }
            if (40 <= randInt && randInt < 80) {
                prefabNdx = 1;
            }
            if (randInt >= 80) {
                prefabNdx = 2;
            }
        }
        else if (GameManagerScript.Score >= 50) {
            // Choose randomly between gunboat, jet, flyingFortress and machineGunVehicle
            if (randInt < 35) {
                prefabNdx = 0;
                enemiesSinceLastFortress++;
            }
            if (35 <= randInt && randInt < 75) {
                prefabNdx = 1;
                enemiesSinceLastFortress++;
            }
            // The band for index 3 starts at 95 minus the counter, so it widens as the counter
            // grows. With a counter of 5, values 90 to 100 reach it.
            if (75 <= randInt && randInt < 95 - enemiesSinceLastFortress) {
                prefabNdx = 2;
                enemiesSinceLastFortress++;
            }
            if (randInt >= 95 - enemiesSinceLastFortress) {
                // Index 3 is never chosen twice in a row; a repeat becomes a random 0 to 2.
                if (lastNdx != 3) {
                    prefabNdx = 3;
                    enemiesSinceLastFortress = 0;
                }
                else {
                    prefabNdx = Random.Range(0, 3);
                    enemiesSinceLastFortress++;
                }
            }
        }
        
        lastNdx = prefabNdx;
        return enemyMainPrefabs[prefabNdx];
    }
}
