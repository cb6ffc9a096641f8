using System.Collections;

using UnityEngine;

using Zenject;

public sealed class TimedSpikeTrap : MonoBehaviour, IGridCellEnterEffect
{
	[SerializeField] private GridObjectRegistry _registry;
	[SerializeField] private Vector2Int _cell;

	[Header("Timing")]
	[SerializeField, Min(0f)] private float _safeDuration = 2f;
	[SerializeField, Min(0f)] private float _dangerDuration = 0.5f;

	[Header("Visual")]
	[SerializeField] private GameObject _spikesVisual;

	private ILevelFailService _failService;
	private IGridCharacterRegistry _characterRegistry;

	private bool _isDangerous;
	private Coroutine _cycleRoutine;
	private CharacterDeathVisual _comingCharacter;

	[Inject]
	private void Construct(
		ILevelFailService failService,
		IGridCharacterRegistry characterRegistry)
	{
		_failService = failService;
		_characterRegistry = characterRegistry;
	}

	private void Awake()
	{
		GridBoard board = _registry.GetComponent<GridBoard>();
		_cell = board.GetCellFromWorldPosition(transform.position);
	}

	private void OnEnable()
	{
		_registry.RegisterEffect(_cell, this);

		// Restarts the cycle that OnDisable stopped; Start begins the first one.
		if (_cycleRoutine != null)
			_cycleRoutine = StartCoroutine(Cycle());
	}

	private void Start()
	{
		// The cycle starts safe: 2 s safe then 0.5 s dangerous gives a 2.5 s period with the
		// default values.
		_cycleRoutine = StartCoroutine(Cycle());
	}

	private void OnDisable()
	{
		_registry.UnregisterEffect(_cell, this);

		if (_cycleRoutine != null)
			StopCoroutine(_cycleRoutine);
	}

	private IEnumerator Cycle()
	{
		while (true)
		{
			SetDangerous(false);
			yield return new WaitForSeconds(_safeDuration);

			SetDangerous(true);
			yield return new WaitForSeconds(_dangerDuration);
		}
	}

	private void SetDangerous(bool dangerous)
	{
		_isDangerous = dangerous;

		if (_spikesVisual != null)
			_spikesVisual.SetActive(dangerous);

		// Если игрок уже стоял на клетке во время появления шипов,
		// срабатывание не требует отдельного шага — можно убить его сразу,
		// либо проверять текущую клетку через registry.
		if (dangerous && _characterRegistry.HasCharacterAt(_registry.Board, _cell))
		{
			_failService.FailLevel();

			// A character that started on the cell has not entered it, so there is no death to play.
			if (_comingCharacter != null)
				_comingCharacter.PlayDeath();
		}
	}

	public void OnEntered(IGridCellActivator activator)
	{
		if (activator is not GridCharacterMover character)
			return;

		// The last character to enter is kept so the rising spikes can play its death.
		_comingCharacter = character.GetComponent<CharacterDeathVisual>();

		// Entering while the spikes are down is harmless; the check runs again each time the
		// spikes rise.
		if (!_isDangerous)
			return;

		_comingCharacter.PlayDeath();
		_failService.FailLevel();
	}
}
