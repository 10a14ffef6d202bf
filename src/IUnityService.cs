/// <summary>
/// Wraps the static Input and Time calls behind an interface so callers, and code that depends on
/// them, can be given another implementation with other values.
/// </summary>
public interface IUnityService
{
    public float GetAxisRaw(string axisName);
    public float GetDeltaTime();
}
