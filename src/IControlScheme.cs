/// <summary>
/// Says which way a key moves each character.
/// </summary>
public interface IControlScheme
{
    MoveDirection GetDirection(CharacterType characterType, ControlKey key);
}
