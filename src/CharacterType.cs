/// <summary>
/// The two characters.
/// </summary>
public enum CharacterType
{
    Blue,
    Red
}
