using UnityEngine;

/// <summary>
/// Wraps time and input queries behind an interface, so code that depends on them can be given
/// other values.
/// </summary>
public interface IUnityService {
    float GetDeltaTime();

    float GetAxisRaw(string axisName);
}
