/*
 * On click, dispatches LoginSignals.LoginButtonClicked through a BubbleSignal targeted at Login,
 * whose Listen starts a login attempt.
 */
using UnityEngine;
using Svelto.SignalChain;

namespace Login
{
	public class LoginButton : MonoBehaviour
	{
		private BubbleSignal<Login> _signal;

		private void Start()
		{
			_signal = new BubbleSignal<Login>(transform);
		}

		private void OnClick()
		{
			_signal.TargetedDispatch<string>(LoginSignals.LoginButtonClicked);
		}
	}
}
