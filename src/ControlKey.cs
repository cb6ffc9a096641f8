/// <summary>
/// The four movement keys.
/// </summary>
public enum ControlKey
{
    W,
    A,
    S,
    D
}
