using System;

/// <summary>
/// Reports each movement key the player presses.
/// </summary>
public interface IInputReader
{
    event Action<ControlKey> KeyPressed;
}
