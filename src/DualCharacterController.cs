/*
 * Turns each key press from the injected reader into a move attempt for both characters, with the
 * control scheme choosing a separate direction for each. Presses are ignored while either
 * character is moving or bumping, or when both are frozen. If only one is frozen, its own TryMove
 * refuses and the other still moves.
 */
using UnityEngine;

using Zenject;

public sealed class DualCharacterController : MonoBehaviour
{
	[SerializeField] private GridCharacterMover _blueCharacter;
	[SerializeField] private GridCharacterMover _redCharacter;

	private IInputReader _inputReader;
	private IControlScheme _controlScheme;

	[Inject] // ВНЕДРЕНИЕ: Сюда классы подставляются автоматически
	private void Construct(IInputReader inputReader, IControlScheme controlScheme)
	{
		_inputReader = inputReader;
		_controlScheme = controlScheme;

		_inputReader.KeyPressed += HandleKeyPressed;
	}

	private void OnDestroy()
	{
		if (_inputReader != null)
			_inputReader.KeyPressed -= HandleKeyPressed;
	}

	private void HandleKeyPressed(ControlKey key)
	{
		if (_blueCharacter.IsMoving || _redCharacter.IsMoving)
			return;

		if (_blueCharacter.IsFrozen && _redCharacter.IsFrozen)
			return;

		MoveDirection blueDirection = _controlScheme.GetDirection(CharacterType.Blue, key);
		MoveDirection redDirection = _controlScheme.GetDirection(CharacterType.Red, key);

		_blueCharacter.TryMove(blueDirection);
		_redCharacter.TryMove(redDirection);
	}
}
