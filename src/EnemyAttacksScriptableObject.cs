/*
 * Holds the enemy attack prefabs and returns one at random. The constructor points the static s at
 * the latest instance created.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Scriptable Objects/EnemyAttacksSO", fileName = "EnemyAttacksSO.asset")]
public class EnemyAttacksScriptableObject : ScriptableObject
{
    public static EnemyAttacksScriptableObject s;
    public GameObject[] enemyAttacksPrefabs;

    public EnemyAttacksScriptableObject() {
        s = this;
    }

    public GameObject GetAttackPrefab() {
        int randomInt = Random.Range(0, enemyAttacksPrefabs.Length);
        return enemyAttacksPrefabs[randomInt];
    }
}
