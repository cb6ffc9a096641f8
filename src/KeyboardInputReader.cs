/*
 * Polls the current keyboard each frame for W, A, S and D, and raises KeyPressed for at most one
 * key per frame, in that order of priority. Each press also turns the matching blue and red key
 * images violet for half a second before restoring their own materials.
 */
using System;
using System.Threading.Tasks;

using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public sealed class KeyboardInputReader : MonoBehaviour, IInputReader
{
	[SerializeField] private Image[] _blueKeys;
	[SerializeField] private Image[] _redKeys;

	[SerializeField] private Material _blueMaterial;
	[SerializeField] private Material _redMaterial;
	[SerializeField] private Material _violetMaterial;

	public event Action<ControlKey> KeyPressed;

	private void Update()
	{
		Keyboard keyboard = Keyboard.current;

		if (keyboard == null)
			return;

		if (keyboard.wKey.wasPressedThisFrame)
		{
			// Indices 0 to 3 follow W, A, S, D, so both image arrays need at least four entries in
			// that order.
			FlashImages(0);
			KeyPressed?.Invoke(ControlKey.W);
			return;
		}

		if (keyboard.aKey.wasPressedThisFrame)
		{
			FlashImages(1);
			KeyPressed?.Invoke(ControlKey.A);
			return;
		}

		if (keyboard.sKey.wasPressedThisFrame)
		{
			FlashImages(2);
			KeyPressed?.Invoke(ControlKey.S);
			return;
		}

		if (keyboard.dKey.wasPressedThisFrame)
		{
			FlashImages(3);
			KeyPressed?.Invoke(ControlKey.D);
			return;
		}
	}

	private async void FlashImages(int key)
	{
		_blueKeys[key].material = _violetMaterial;
		_redKeys[key].material = _violetMaterial;

		await Task.Delay(500);

		// The reader and its images may have been destroyed meanwhile, as when the scene reloads.
		if (this == null)
			return;

		_blueKeys[key].material = _blueMaterial;
		_redKeys[key].material = _redMaterial;
	}
}
