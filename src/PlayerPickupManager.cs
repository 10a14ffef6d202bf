/*
 * Keeps the player's collected books in a first-in, first-out queue of at most three and turns
 * that queue into an attack. While Space is held, each frame counts the books per colour and
 * passes the counts as levels to PlayerAttackScript.Shoot on the same object, whose cooldowns
 * limit the fire rate. P toggles a cheat that forces every level to 3. Losing the last book ends
 * the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public enum AttackType {
    Yellow,
    Green,
    Purple
    
}


public class PlayerPickupManager : MonoBehaviour {
    #region Variables
    [SerializeField] public Queue<AttackType> bookList;
    public bool isTesting;
    public bool cheat;
    #endregion Variables

    #region Unity Functions
    void Awake() {
        // Starts with one green book, so the queue is not empty at the start.
        bookList = new Queue<AttackType>();
        bookList.Enqueue(AttackType.Green);
    }
    private void Update() {
        if (Input.GetKey(KeyCode.Space)) {
            CalculateAttack(cheat);

        }
        if (Input.GetKeyDown(KeyCode.P)) {
            if (cheat) {
                cheat = false;

            } else {
                cheat = true;

            }
        }

    }
    #endregion
    #region My Functions
    public void AddBook(AttackType type) {
        Debug.Log("Adding Book: " + type);
        bookList.Enqueue(type);
        // A fourth book pushes out the oldest one, so no colour count can exceed 3.
        if (bookList.Count > 3) {
            RemoveBook();
        }
    }
    public void RemoveBook() {
        // This default is only used for the log message when the queue is already empty.
        AttackType type = AttackType.Yellow;
        if (bookList.Count > 0) {
            type = bookList.Dequeue();
        }
        // Once the queue is empty, the game is over unless isTesting is set; the player object is
        // destroyed either way.
        if (bookList.Count < 1) {
            if (!isTesting) {
                GameManagerScript.GameOver();
            }
                Destroy(gameObject);
        }
        Debug.Log("Removing Book: " + type);

    }
    void CalculateAttack(bool cheat) {
        int green = 0;
        int purple = 0; 
        int yellow = 0;
        foreach (AttackType type in bookList) {
            if (type == AttackType.Green) {
                green++;
            }
            if (type == AttackType.Purple) {
                purple++;
            }
            if (type == AttackType.Yellow) {
                yellow++;
            }
        }



        if (cheat) {
            green = 3;
            purple = 3;
            yellow = 3;
        }

        GetComponent<PlayerAttackScript>().Shoot(green, yellow, purple);
    }
    #endregion
}
