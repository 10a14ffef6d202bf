/*
 * Implements IUnityService by passing calls straight to Unity's Input and Time.
 */
using UnityEngine;

public class UnityService : IUnityService
{
    public float GetAxisRaw(string axisName) {
        return Input.GetAxisRaw(axisName);
    }

    public float GetDeltaTime() {
        return Time.deltaTime;
    }
}
