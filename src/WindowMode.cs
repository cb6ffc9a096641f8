/// <summary>
/// Window modes in the order of the settings dropdown's options.
/// </summary>
public enum WindowMode
{
    Windowed,
    Fullscreen
}
