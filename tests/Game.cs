using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine holds one scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays MasterScene as the example builds it, on the stand-in engine.
/// </summary>
static class Game
{
    /// <summary>Loads a fresh MasterScene, plays its first frame with no key held, and returns the ship.</summary>
    public static GameObject Start(int seed = 1) {
        UnityEngine.Random.InitState(seed);
        MasterScene.Register();
        SceneManager.LoadScene("MasterScene");
        Play(1);
        return GameObject.Find("Player");
    }

    public static void Play(int frames, params KeyCode[] keys) {
        Input.SetKeys(keys);
        for (int i = 0; i < frames; i++) {
            Application.PlayFrame();
        }
    }

    public static Transform[] Under(string name) {
        Transform parent = GameObject.Find(name).transform;
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static EnemyMain FirstEnemy() => Under("Enemies")[0].GetComponent<EnemyMain>();

    public static object Field(object target, string name, object value = null) {
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        if (value != null) {
            field.SetValue(target, value);
        }
        return field.GetValue(target);
    }
}
