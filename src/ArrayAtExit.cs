/*
 * Plays the "ArrayAnim" state on the assigned animator three times, at 0.5, 30.5 and 60.5 seconds
 * after Start, when the inspector flag is set.
 */
using System;
using System.Threading.Tasks;

using UnityEngine;
using UnityEngine.SceneManagement;

public class ArrayAtExit : MonoBehaviour
{
	[SerializeField] private Animator _anim;

	[SerializeField] private bool _needAnim;

	private void Start()
	{
		if (_needAnim)
			PlayAnim();
	}

	private async void PlayAnim()
	{
		await Task.Delay(500);

		if (_anim)
			_anim.Play("ArrayAnim");

		await Task.Delay(30000);
		if (_anim)
			_anim.Play("ArrayAnim");

		await Task.Delay(30000);
		if (_anim)
			_anim.Play("ArrayAnim");
	}
}
