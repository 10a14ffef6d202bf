/*
 * Each frame rebuilds this object's Text with one "♥ " per entry in the player's bookList, and
 * leaves it empty once player is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUI : MonoBehaviour
{
    public Text txt;
    public GameObject player;
    private void Start() {
        txt = GetComponent<Text>();
        txt.text = string.Empty;
    }

    private void Update() {
        txt.text = string.Empty;
        if (player != null) {
            foreach (AttackType book in player.GetComponent<PlayerPickupManager>().bookList) {
                txt.text += "♥ ";
            }
        }
    }
}
