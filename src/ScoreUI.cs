/*
 * Every frame writes the static GameManagerScript.Score into the Text component on the same
 * object, which Start looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour
{
    #region variables
    public Text txt;
    #endregion variables

    #region unity functions
    void Start() {
        txt = GetComponent<Text>();
    }

    void Update() {
        txt.text = GameManagerScript.Score.ToString();
    }
    #endregion
}
