/*
 * Shows two wallet totals in labels, counting each up or down to its new value over time and
 * pulsing a transform when it changes. Wallet change events start one coroutine per currency, and
 * chain messages decide whether that coroutine first waits. The values on screen are kept in
 * _currentSC and _currentHC so each count starts from what is shown.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public sealed class WalletWidget : MonoBehaviour, IChainListener
{
	public UILabel          rpTotalLabel;
	public UILabel          gcTotalLabel;

	public Transform        scaleUpTransform;
	public float            initialWait;
	public bool             animateUp        = true;
	public float            scaleUpSizeTime  = .1f;
	public float            scaleUpAmount    = 2.0f;
	
	public float            animate10Time    = 0.5f;
	public float            animate100Time   = 1.0f;
	public float            animate1000Time  = 2.0f;

	private uint            _currentSC;
	private uint            _currentHC;
	private bool            _isAlreadyVisible = false;
	private bool            _initialValueSet  = false;
	private Sequence        _tweenSequence;

	[Inject]
	public Mothership.IWallet wallet
	{
		private get;
		set;
	}

	void Start()
	{
		wallet.AddWalletChangedListener(OnWalletChange);
		_currentSC = 0;
		_currentHC = 0;
	}

	void OnEnable()
	{
		// The wallet may not be injected yet at the first OnEnable, so Start also subscribes.
		if (wallet != null)
		{
			wallet.AddWalletChangedListener(OnWalletChange);
		}
	}

	void OnDisable()
	{
		wallet.RemoveWalletChangedListener(OnWalletChange);
		StopAllCoroutines();
	}

	/// <summary>
	/// Stops the pulse so it no longer drives the transform after this object is gone.
	/// </summary>
	void OnDestroy()
	{
		if (_tweenSequence != null)
		{
			_tweenSequence.Kill();
		}
	}

	private void OnWalletChange(uint sc, uint hc)
	{
		// Stopping running counts leaves the stored values at whatever was last shown, and the new
		// counts start from there.
		StopAllCoroutines();

		// Neither label is updated unless rpTotalLabel is assigned.
		if (rpTotalLabel != null)
		{
			if (rpTotalLabel != null)
			{
				StartCoroutine(AnimateNumber(true, sc));
			}

			if (gcTotalLabel != null)
			{
				StartCoroutine(AnimateNumber(false, hc));
			}
		}
	}

	/// <summary>
	/// "OnClick_MainMenu" marks the widget as already visible, which skips the initial wait;
	/// "OnClick_BackToLobby" brings the wait back.
	/// </summary>
	public void Listen(object data)
	{
		if (data is string)
		{
			var msg = data as string;
			if (msg == "OnClick_MainMenu")
			{
				_isAlreadyVisible = true;
			}
			else if (msg == "OnClick_BackToLobby")
			{
				_isAlreadyVisible = false;
			}
		}
	}

	IEnumerator AnimateNumber(bool isSC, uint newVal)
	{
		if (!_isAlreadyVisible)
		{
			if (initialWait > 0.0f)
			{
				yield return new WaitForSeconds(initialWait);
			}
		}

		//apply number change
		uint currentVal = 0;
		UILabel relevantTextMesh;

		if (isSC)
		{
			currentVal = _currentSC;
			relevantTextMesh = rpTotalLabel;
		}
		else
		{
			currentVal = _currentHC;
			relevantTextMesh = gcTotalLabel;
		}

		uint oldVal = currentVal;
		// A drop gives a negative diff. For example, old 50 and new 40 give -10; (uint)(-10) wraps
		// and adding it to 50 wraps back to 40 in unchecked arithmetic.
		int diff = (int)newVal - (int)oldVal;

		// The first value ever shown is set at once. A diff of 1 or less, drops included, takes
		// 0.01s; 2 to 10 take animate10Time; 11 to 100 take animate100Time; larger diffs take
		// animate1000Time.
		float time = 0.01f;
		if (!_initialValueSet)
		{
			// One flag serves both currencies, so only the first coroutine that gets here after
			// the wait sets its value at once.
			_initialValueSet = true;
			time = 0.00f;
		}
		else if (diff > 1)
		{
			if (diff <= 10)
			{
				time = animate10Time;
			}
			else if (diff <= 100)
			{
				time = animate100Time;
			}
			else
			{
				time = animate1000Time;
			}
		}


		StartSizeScaleSequence(time);


		if (time <= 0.0f)
		{
			relevantTextMesh.text = newVal.ToString();
			// Stored as the animated path does, so the next change counts from the shown value.
			if (isSC)
			{
				_currentSC = newVal;
			}
			else
			{
				_currentHC = newVal;
			}
		}
		else
		{
			var elapsed = 0.0f;
			while (elapsed < time)
			{
				elapsed += Time.deltaTime;
				var normVal = Mathf.Clamp01(elapsed / time);
				// With old 100, new 150 and time 1.0, at elapsed 0.5 this shows 125. Clamping plus
				// rounding up makes the last frame show exactly 150.
				currentVal = oldVal + (uint)Mathf.CeilToInt(normVal * diff);
				relevantTextMesh.text = currentVal.ToString();

				if (isSC)
				{
					_currentSC = currentVal;
				}
				else
				{
					_currentHC = currentVal;
				}

				yield return null;
			}
		}
	}

	/// <summary>
	/// Killing the earlier sequence stops two pulses fighting over localScale. The scale then grows
	/// to scaleUpAmount in scaleUpSizeTime and eases back to one in four times that, for example 2x
	/// over 0.1s and back over 0.4s.
	/// </summary>
	private void StartSizeScaleSequence(float time)
	{
		if (scaleUpTransform != null)
		{
			if (_tweenSequence != null)
			{
				_tweenSequence.Kill();
			}

			_tweenSequence = new Sequence(new SequenceParms());
			_tweenSequence.Append(HOTween.To(scaleUpTransform, scaleUpSizeTime, new TweenParms()
				.Prop("localScale", Vector3.one * scaleUpAmount)
				.Ease(EaseType.EaseInCubic)));

			_tweenSequence.Append(HOTween.To(scaleUpTransform, scaleUpSizeTime * 4, new TweenParms()
				.Prop("localScale", Vector3.one)
				.Ease(EaseType.EaseOutSine)));

			_tweenSequence.Play();
		}
	}
}
