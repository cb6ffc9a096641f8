/*
 * Keeps registered characters in a set, so registering twice stores one entry. HasCharacterAt
 * ignores finished characters and those on other boards.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class GridCharacterRegistry : IGridCharacterRegistry
{
	private readonly HashSet<IGridCharacterState> _characters = new HashSet<IGridCharacterState>();

	public void Register(IGridCharacterState character) => _characters.Add(character);

	public void Unregister(IGridCharacterState character) => _characters.Remove(character);

	public bool HasCharacterAt(GridBoard board, Vector2Int cell)
	{
		foreach (IGridCharacterState character in _characters)
		{
			if (character.IsFinished)
				continue;

			if (character.Board != board)
				continue;

			if (character.CurrentCell == cell)
				return true;
		}

		return false;
	}
}
