/*
 * A one-use pickup. The first collider carrying a GridCharacterMover to enter its trigger consumes
 * it: an optional clip plays, the control scheme shifts its keys and the object is destroyed.
 */
using UnityEngine;

using Zenject;

public sealed class ControlShiftPotion : MonoBehaviour
{
	[Header("Audio")]
	[SerializeField] private AudioClip _consumeClip;

	private RandomControlScheme _controlScheme;
	private IAudioService _audioService;
	private bool _consumed;

	[Inject]
	private void Construct(RandomControlScheme controlScheme, IAudioService audioService)
	{
		_controlScheme = controlScheme;
		_audioService = audioService;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (_consumed)
			return;

		GridCharacterMover character = other.GetComponent<GridCharacterMover>();

		if (character == null)
			return;

		Consume();
	}

	public void Consume()
	{
		if (_consumed)
			return;

		// Set before the side effects, so a second trigger or Consume call before Destroy
		// completes at frame end does nothing.
		_consumed = true;

		if (_consumeClip != null)
			_audioService.PlaySfx(_consumeClip);

		_controlScheme.ShiftKeys();

		Destroy(gameObject);
	}
}
