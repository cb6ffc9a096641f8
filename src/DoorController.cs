/*
 * Keeps a door's visuals and its grid blocker in step with one open flag: open shows the opened
 * visual and unblocks the cell, closed does the reverse. Start forces the closed state, and later
 * SetOpen calls act only when the state changes.
 */
using UnityEngine;

using Zenject;

public sealed class DoorController : MonoBehaviour
{
	[Header("Visuals")]
	[SerializeField] private GameObject _openedVisual;
	[SerializeField] private GameObject _closedVisual;

	[Header("Blocking")]
	[SerializeField] private GridBlocker _blocker;

	[Header("Audio")]
	[SerializeField] private AudioClip _openClip;
	[SerializeField] private AudioClip _closeClip;

	public bool IsOpen { get; private set; }

	private IAudioService _audioService;

	[Inject]
	private void Construct(IAudioService audioService)
	{
		_audioService = audioService;
	}

	private void Start()
	{
		SetOpen(false, true);
	}

	public void SetOpen(bool open)
	{
		SetOpen(open, false);
	}

	private void SetOpen(bool open, bool force)
	{
		if (!force && IsOpen == open)
			return;

		IsOpen = open;

		if (_openedVisual != null)
			_openedVisual.SetActive(open);

		if (_closedVisual != null)
			_closedVisual.SetActive(!open);

		if (_blocker != null)
			_blocker.SetBlocked(!open);

		// Forced updates, such as the initial close in Start, play no sound.
		if (force)
			return;

		AudioClip doorClip = open ? _openClip : _closeClip;

		if (doorClip != null)
			_audioService.PlaySfx(doorClip);
	}
}
