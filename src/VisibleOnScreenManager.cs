/*
 * After the container injects dependencies into VisibleOnScreenData, it copies its settings into
 * the shared VisibleOnScreenManager, which only holds them for other code.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class VisibleOnScreenData : MonoBehaviour, EngineBase
{
	public OptimizationsOnVisibilitySettings kinematicInfo;

	[Inject]
	public VisibleOnScreenManager visiblityManager { private get; set; }

	void EngineBase.OnDependenciesInjected()
	{
		// Each injected component overwrites this, so the last one injected wins.
		visiblityManager.toggleOptimizationsSettings = kinematicInfo;
	}
}

public sealed class VisibleOnScreenManager
{
	public OptimizationsOnVisibilitySettings toggleOptimizationsSettings;
}
