/*
 * Tracks radar jammers per machine and blinks an indicator for each. AddJammer and RemoveJammer
 * maintain a jammer count and power, radar events adjust the opposing radar power, and
 * UpdateBlinkTiming turns both into on and off durations. Tick advances every tracked blink
 * through IndicatorSink, and IsBlinking reports the visible phase.
 */
using System.Collections.Generic;

using UnityEngine;

using Svelto.Context;
using Svelto.Ticker;
using Svelto.IoC;

using Simulation;

sealed class RadarJammingEngine : ITickable, IWaitForFrameworkDestruction, EngineBase
{
	[Inject]
	internal ITargetLookup TargetFilter
	{
		private get { return _targetFilter; }
		set { _targetFilter = value; }
	}

	[Inject]
	internal SceneEvents SceneEvents
	{
		private get { return _sceneEvents; }
		set { _sceneEvents = value; }
	}

	[Inject]
	internal RadarJammerIndicators IndicatorSink
	{
		private get { return _indicatorSink; }
		set { _indicatorSink = value; }
	}

	[Inject]
	internal RadarEventBus EventBus
	{
		private get { return _eventBus; }
		set { _eventBus = value; }
	}

	[Inject]
	internal PlayerIdRegistry TargetMapper
	{
		private get { return _targetMapper; }
		set { _targetMapper = value; }
	}

	/// <summary>
	/// Radar events are heard only between dependency injection and framework destruction.
	/// </summary>
	void EngineBase.OnDependenciesInjected()
	{
		EventBus.AddRadarActivatedListener(OnEnemyRadarActivated);
		EventBus.AddRadarDeactivatedListener(OnEnemyRadarDeactivated);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		EventBus.RemoveRadarActivatedListener(OnEnemyRadarActivated);
		EventBus.RemoveRadarDeactivatedListener(OnEnemyRadarDeactivated);
	}

	/// <summary>
	/// Only machines already tracked record radar power; a jammer added later starts from zero
	/// radar power.
	/// </summary>
	void OnEnemyRadarActivated(int playerId, CubeEnemyRadar radar)
	{
		int machineId = TargetMapper.CalculateSoldierId(TargetType.Player, playerId);
		if (_jammers.ContainsKey(machineId))
		{
			JammerState state = _jammers[machineId];

			state.radarPower += radar.GetPower();
			UpdateBlinkTiming(state);
		}
	}

	void OnEnemyRadarDeactivated(int playerId, CubeEnemyRadar radar)
	{
		int machineId = TargetMapper.CalculateSoldierId(TargetType.Player, playerId);
		if (_jammers.ContainsKey(machineId))
		{
			JammerState state = _jammers[machineId];

			state.radarPower -= radar.GetPower();
			UpdateBlinkTiming(state);
		}
	}

	public void AddJammer(int playerId, int machineId, CubeRadarJammer jammer)
	{
		// Jammers are added for enemy players and for the local player.
		if (TargetFilter.IsAllyTarget(TargetType.Player, playerId) == false || TargetFilter.IsLocalTarget(TargetType.Player, playerId))
		{
			// A second jammer on the same machine adds to its count and power instead of creating
			// a new entry.
			if (_jammers.ContainsKey(machineId))
			{
				JammerState state = _jammers[machineId];
				state.jammerCount++;
				state.jammerPower += jammer.GetPower();

				UpdateBlinkTiming(state);
			}
			else
			{
				JammerState newState = new JammerState()
				{
					targetId = machineId,
					jammerPower = jammer.GetPower(),
					jammerCount = 1
				};
				UpdateBlinkTiming(newState);

				_jammers.Add(machineId, newState);
			}
		}
	}

	/// <summary>
	/// Jammer power is capped at 54 and radar power at 108; their difference sets the cycle length
	/// and its on share. Example: jammer 54, radar 0 gives a 20.5-second cycle fully on; equal
	/// powers give 3.5 seconds with 2.975 on; jammer 0, radar 54 gives 20.5 seconds with about 3.1
	/// on.
	/// </summary>
	void UpdateBlinkTiming(JammerState state)
	{
		float onRatio, correction, diff, timerLen;

		const float idealMaxPower = 54f;
		const float idealMaxEnemyPower = 108f;

		float playerPower = Mathf.Min(idealMaxPower, state.jammerPower);
		float enemyPower = Mathf.Min(idealMaxEnemyPower, state.radarPower);

		diff = playerPower - enemyPower;

		timerLen = (Mathf.Abs(diff) / idealMaxPower) * 17f + 3.5f;

		correction = diff * 0.15f / idealMaxPower;
		onRatio = 0.0f;
		if (correction >= 0)
		{
			onRatio = 0.85f + correction;
		}
		else
		{
			onRatio = 0.3f + correction;
		}

		state.onDuration = timerLen * onRatio;
		state.offDuration = timerLen * (1f - onRatio);
	}

	/// <summary>
	/// With checkOwner false any machine may lose a jammer, otherwise only the local player's; the
	/// last jammer removed forgets the machine and hides its indicator.
	/// </summary>
	public void RemoveJammer(int playerId, int machineId, bool checkOwner, CubeRadarJammer jammer)
	{
		if (checkOwner == false || TargetFilter.IsLocalTarget(TargetType.Player, playerId))
		{
			if (_jammers.ContainsKey(machineId))
			{
				JammerState state = _jammers[machineId];
				state.jammerCount--;
				state.jammerPower -= jammer.GetPower();

				if (state.jammerCount == 0)
				{
					_jammers.Remove(machineId);
					IndicatorSink.SetShown(machineId, false);
				}
				else
				{
					UpdateBlinkTiming(state);
				}
			}
		}
	}

	/// <summary>
	/// Uses Time.deltaTime rather than the tick's dt; each phase switch resets elapsed.
	/// </summary>
	void UpdateBlink(JammerState state)
	{
		state.elapsed += Time.deltaTime;

		if (state.isVisible && state.elapsed > state.onDuration)
		{
			state.isVisible = false;
			IndicatorSink.SetShown(state.targetId, false);
			state.elapsed = 0f;
		}
		else if (state.isVisible == false && state.elapsed > state.offDuration)
		{
			state.isVisible = true;
			IndicatorSink.SetShown(state.targetId, true);
			state.elapsed = 0f;
		}
	}

	/// <summary>
	/// Power added here takes effect only at the next UpdateBlinkTiming call.
	/// </summary>
	internal void AddJammerPower(int machineId, float power)
	{
		JammerState state;
		if (_jammers.TryGetValue(machineId, out state))
		{
			state.jammerPower += power;
		}
	}

	public void Tick(float dt)
	{
		var enumerator = _jammers.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var entry = enumerator.Current;
			UpdateBlink(entry.Value);
		}
	}

	/// <summary>
	/// True only in the visible phase; a newly tracked machine starts hidden.
	/// </summary>
	public bool IsBlinking(int machineId)
	{
		if (_jammers.ContainsKey(machineId))
		{
			return _jammers[machineId].isVisible;
		}
		return false;
	}

	Dictionary<int, JammerState> _jammers = new Dictionary<int, JammerState>();

	ITargetLookup _targetFilter;
	SceneEvents _sceneEvents;
	RadarJammerIndicators _indicatorSink;
	RadarEventBus _eventBus;
	PlayerIdRegistry _targetMapper;

	/// <summary>
	/// A class, so changes made through dictionary lookups update the stored entry.
	/// </summary>
	sealed class JammerState
	{
		public int targetId;
		public int jammerCount;
		public float onDuration;
		public float offDuration;
		public bool isVisible;
		public float elapsed;
		public float jammerPower;
		public float radarPower;
	}
}
