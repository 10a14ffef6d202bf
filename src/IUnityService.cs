/// <summary>
/// Wraps the static Input and Time calls behind an interface so callers can be given another
/// implementation.
/// </summary>
public interface IUnityService
{
    public float GetAxisRaw(string axisName);
    public float GetDeltaTime();
}
