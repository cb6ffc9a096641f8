/// <summary>
/// Immutable pairing of a red character's direction with the blue character's matching direction.
/// </summary>
public struct DirectionPair
{
	public MoveDirection RedDirection { get; }
	public MoveDirection BlueDirection { get; }

	public DirectionPair(MoveDirection redDirection, MoveDirection blueDirection)
	{
		RedDirection = redDirection;
		BlueDirection = blueDirection;
	}
}
