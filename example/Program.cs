// Does the Unity player's part: loads MasterScene on the stand-in engine and plays it with the keys typed
// to it. Each line of standard input is "KEYS FRAMES": KEYS is - for none, or key names joined by +,
// held for FRAMES frames of 0.02 s; after each line the scene is printed. The optional first argument
// is the random seed.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
if (args.Length > 0) {
    UnityEngine.Random.InitState(int.Parse(args[0]));
}
MasterScene.Register();
SceneManager.LoadScene("MasterScene");
string line;
while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
    string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length != 2 || !int.TryParse(parts[1], out int frames) || frames < 0) {
        Console.WriteLine($"skipped \"{line}\": a line is KEYS FRAMES, FRAMES a whole number from 0 up");
        continue;
    }
    string[] names = parts[0] == "-" ? new string[0] : parts[0].Split('+');
    string unknown = names.FirstOrDefault(name => !Enum.TryParse(name, out KeyCode key) || !Enum.IsDefined(key));
    if (unknown != null) {
        Console.WriteLine($"skipped \"{line}\": no key {unknown}; the keys are {string.Join(", ", Enum.GetNames<KeyCode>())}");
        continue;
    }
    Input.SetKeys(names.Select(Enum.Parse<KeyCode>));
    for (int i = 0; i < frames && !Application.quitCalled; i++) {
        Application.PlayFrame();
    }
    Console.WriteLine($"frame {Time.frameCount}");
    foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) {
        Print(root.transform, "");
    }
}

static void Print(Transform transform, string indent) {
    if (!transform.gameObject.activeSelf) {
        return;
    }
    Text text = transform.GetComponent<Text>();
    Console.WriteLine($"{indent}{transform.name} ({transform.position.x:F2}, {transform.position.y:F2}){(text != null ? " " + text.text : "")}");
    for (int i = 0; i < transform.childCount; i++) {
        Print(transform.GetChild(i), indent + "  ");
    }
}
