/*
 * Inspector data for one level, giving for each red direction the direction the blue character
 * takes. GetPairs builds a new four-entry array on each call, ordered up, right, down, left.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class LevelControlMapping : MonoBehaviour
{
	[Header("Как движется синий при движении красного")]
	[SerializeField] private MoveDirection _blueWhenRedUp;
	[SerializeField] private MoveDirection _blueWhenRedRight;
	[SerializeField] private MoveDirection _blueWhenRedDown;
	[SerializeField] private MoveDirection _blueWhenRedLeft;

	public IReadOnlyList<DirectionPair> GetPairs()
	{
		return new DirectionPair[]
		{
			new DirectionPair(MoveDirection.Up, _blueWhenRedUp),
			new DirectionPair(MoveDirection.Right, _blueWhenRedRight),
			new DirectionPair(MoveDirection.Down, _blueWhenRedDown),
			new DirectionPair(MoveDirection.Left, _blueWhenRedLeft)
		};
	}
}
