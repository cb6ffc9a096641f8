/*
 * Moves one character cell by cell on a GridBoard. A move first turns the model, then checks the
 * board, pushes any box in the target cell and checks blockers; a refusal plays a short bump
 * instead. An accepted move snaps or slides over _moveDuration, then runs the old cell's exit
 * effects and the new cell's enter effects, and freezes the character on a goal. IsMoving stays
 * true through slides and bumps, so TryMove and TryTeleport refuse during them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zenject;

public sealed class GridCharacterMover : MonoBehaviour, IGridCharacterState, IGridCellActivator, IGridTeleportable
{
	[Header("Audio")]
	[SerializeField] private List<AudioClip> _footstepClips = new List<AudioClip>();
	[SerializeField] private float _moveDuration = 0.15f;
	[SerializeField, Range(0f, 0.5f)] private float _blockedMoveDistance = 0.1f;
	[SerializeField, Min(0.01f)] private float _blockedMoveDuration = 0.12f;
	private const float FootstepVolume = 0.75f; //Громкость ходьбы

	[SerializeField] private GridBoard _board;
	[SerializeField] private GridObjectRegistry _objects;
	[SerializeField] private MapColoredFlash _reachGoalDarken;
	[SerializeField] private Vector2Int _startCell;
	[SerializeField] private string _type;
	[SerializeField] private Transform _visualRoot;
	[SerializeField] private float _rotationOffsetY;

	/// <summary>
	/// Shared by all movers, so when both characters step in the same frame only one footstep
	/// plays.
	/// </summary>
	private static int _lastFootstepFrame = -1;

	public static Action<MapColoredFlash> OnReachedGoal;

	private IGridCharacterRegistry _characterRegistry;
	private IAudioService _audioService;
	private Coroutine _blockedMoveRoutine;

	public Vector2Int CurrentCell { get; private set; }

	public bool IsMoving { get; private set; }
	public bool IsFrozen { get; private set; }

	public GridBoard Board => _board;
	public bool IsFinished => IsFrozen;

	public event Action<GridCharacterMover> ReachedGoal;

	[Inject]
	private void Construct(IGridCharacterRegistry characterRegistry, IAudioService audioService)
	{
		_characterRegistry = characterRegistry;
		_audioService = audioService;
	}

	private void Awake()
	{
		// Any character death freezes every subscribed mover, so no further moves are accepted
		// after a death.
		CharacterDeathVisual.OnCharacterDeath += Freeze;
	}

	private void Start()
	{
		CurrentCell = _startCell;
		transform.position = _board.GetWorldPosition(CurrentCell);
		_characterRegistry.Register(this);

		// A character placed on a goal runs enter effects and freezes at once, as if it had
		// stepped there.
		if (_board.IsGoal(CurrentCell))
			HandleCellEntered();
	}

	private void OnDestroy()
	{
		CharacterDeathVisual.OnCharacterDeath -= Freeze;
		_characterRegistry?.Unregister(this);
	}

	private bool TryPrepareMove(Vector2Int direction, out Vector2Int targetCell)
	{
		targetCell = CurrentCell + direction;

		// Board bounds are checked first. A box in the target cell then decides the outcome alone,
		// and TryPush checks the cell beyond it.
		if (!_board.CanEnter(targetCell))
		{
			PlayBlockedMove(direction);
			return false;
		}

		if (_objects.TryGetPushable(targetCell, out IGridPushable pushable))
		{
			// The box moves during this check, so it has already left the cell before this
			// character starts its own slide.
			bool pushSuccess = pushable.TryPush(direction);

			if (!pushSuccess)
				PlayBlockedMove(direction);

			return pushSuccess;
		}

		if (_objects.IsBlocked(targetCell))
		{
			PlayBlockedMove(direction);
			return false;
		}

		return true;
	}

	public bool TryMove(MoveDirection direction)
	{
		if (IsFrozen || IsMoving)
			return false;

		Vector2Int moveDirection = GetOffset(direction);
		FaceDirection(moveDirection);
		if (!TryPrepareMove(moveDirection, out Vector2Int targetCell))
			return false;

		PlayRandomFootstep();

		Vector2Int previousCell = CurrentCell;
		Vector3 targetPosition = _board.GetWorldPosition(targetCell);

		// With a zero or negative duration the cell change, position and enter effects all happen
		// within this call.
		if (_moveDuration <= 0f)
		{
			ChangeCell(previousCell, targetCell);

			transform.position = targetPosition;
			HandleCellEntered();
			return true;
		}

		// CurrentCell keeps the old cell during the slide, so exit and enter effects run only on
		// arrival.
		IsMoving = true;
		StartCoroutine(MoveRoutine(previousCell, targetCell, targetPosition));
		return true;
	}

	private void FaceDirection(Vector2Int direction)
	{
		Vector3 currentPosition = _board.GetWorldPosition(CurrentCell);
		Vector3 targetPosition = _board.GetWorldPosition(CurrentCell + direction);
		Vector3 lookDirection = targetPosition - currentPosition;
		lookDirection.y = 0f;

		if (lookDirection.sqrMagnitude <= 0.001f)
			return;

		Quaternion faceRotation = Quaternion.LookRotation(lookDirection.normalized, Vector3.up);
		_visualRoot.rotation = faceRotation * Quaternion.Euler(0f, _rotationOffsetY, 0f);
	}

	/// <summary>
	/// Unlike TryMove, a teleport doesn't push, turn, bump or play a footstep; it snaps into place
	/// and runs exit then enter effects at once.
	/// </summary>
	public bool TryTeleport(Vector2Int targetCell)
	{
		if (IsFrozen || IsMoving)
			return false;

		if (targetCell == CurrentCell)
			return false;

		if (!_board.CanEnter(targetCell))
			return false;

		if (_objects.IsBlocked(targetCell))
			return false;

		Vector2Int previousCell = CurrentCell;

		_objects.ApplyExitEffects(previousCell, this);
		CurrentCell = targetCell;

		transform.position = _board.GetWorldPosition(targetCell);

		HandleCellEntered();
		return true;
	}

	private IEnumerator MoveRoutine(Vector2Int previousCell, Vector2Int targetCell, Vector3 targetPosition)
	{
		Vector3 startPosition = transform.position;
		float elapsedTime = 0f;

		// Clamp01 stops the last frame from overshooting: with 0.15 s and 0.1 s frames, progress
		// goes 0.67, then 1.
		while (elapsedTime < _moveDuration)
		{
			elapsedTime += Time.deltaTime;
			float progress = Mathf.Clamp01(elapsedTime / _moveDuration);

			transform.position = Vector3.Lerp(
				startPosition,
				targetPosition,
				progress);

			yield return null;
		}

		transform.position = targetPosition;
		ChangeCell(previousCell, targetCell);
		IsMoving = false;

		HandleCellEntered();
	}

	private void PlayBlockedMove(Vector2Int direction)
	{
		if (_blockedMoveRoutine != null)
			return;

		_blockedMoveRoutine = StartCoroutine(BlockedMoveRoutine(direction));
	}

	private IEnumerator BlockedMoveRoutine(Vector2Int direction)
	{
		IsMoving = true;

		Vector3 startPosition = _board.GetWorldPosition(CurrentCell);
		Vector3 targetPosition = _board.GetWorldPosition(CurrentCell + direction);

		Vector3 directionVector = targetPosition - startPosition;

		// With the defaults, the character nudges a tenth of the way towards the blocked cell and
		// back, each half taking 0.06 s.
		Vector3 bumpPosition = startPosition + directionVector * _blockedMoveDistance;

		float halfDuration = _blockedMoveDuration / 2f;
		float time = 0f;

		// Туда
		while (time < halfDuration)
		{
			time += Time.deltaTime;

			float progress = Mathf.Clamp01(time / halfDuration);

			transform.position = Vector3.Lerp(
				startPosition,
				bumpPosition,
				progress);

			yield return null;
		}

		time = 0f;

		// Обратно
		while (time < halfDuration)
		{
			time += Time.deltaTime;

			float progress = Mathf.Clamp01(time / halfDuration);

			transform.position = Vector3.Lerp(
				bumpPosition,
				startPosition,
				progress);

			yield return null;
		}

		transform.position = startPosition;

		IsMoving = false;
		_blockedMoveRoutine = null;
	}

	private void ChangeCell(Vector2Int previousCell, Vector2Int newCell)
	{
		_objects.ApplyExitEffects(previousCell, this);
		CurrentCell = newCell;
	}

	private void PlayRandomFootstep()
	{
		// Страховка: если случайно вызвали два раза за кадр.
		if (_lastFootstepFrame == Time.frameCount)
			return;

		if (_footstepClips == null || _footstepClips.Count == 0)
			return;

		// Int Random.Range excludes the upper bound, so every index is valid.
		AudioClip footstepClip = _footstepClips[UnityEngine.Random.Range(0, _footstepClips.Count)];

		if (footstepClip == null)
			return;

		// Recorded only when a clip actually plays, so a null entry doesn't silence the other
		// character's step.
		_lastFootstepFrame = Time.frameCount;

		_audioService.PlaySfx(
			footstepClip,
			FootstepVolume);
	}

	private void HandleCellEntered()
	{
		_objects.ApplyEnterEffects(CurrentCell, this);

		if (!_board.IsGoal(CurrentCell))
			return;

		// Frozen before the events fire, so handlers already see IsFinished as true.
		IsFrozen = true;
		ReachedGoal?.Invoke(this);
		OnReachedGoal?.Invoke(_reachGoalDarken);
	}

	private void Freeze() => IsFrozen = true;

	private static Vector2Int GetOffset(MoveDirection direction)
	{
		return direction switch
		{
			MoveDirection.Up => Vector2Int.up,
			MoveDirection.Right => Vector2Int.right,
			MoveDirection.Down => Vector2Int.down,
			MoveDirection.Left => Vector2Int.left,
			_ => Vector2Int.zero
		};
	}
}
