/*
 * Keeps a cube gun view's remaining-cube number in step with the cube service. Several sources
 * trigger a refresh: the service finishing loading, selection changes on the cube holder, count
 * changes for the selected type, the state notifier activating, and the view being set. Every
 * refresh goes through UpdateCubesLeft, which reads the count for the given cube type from the
 * service.
 */
using Mothership;
using Svelto.Context;
using Svelto.IoC;

internal sealed class CubeGunPresenter : EngineBase, IWaitForFrameworkDestruction
{
    public CubeGunView GunView;
    private bool viewSet;
    private bool cubesLoaded;
    private ICubeService cubeService;
    private ICubeHolder cubeHolder;
    private IStateNotifier stateNotifier;

    void EngineBase.OnDependenciesInjected()
    {
        CubeService.AddLoadedListener(() =>
        {
            // The loaded flag is never reset, so after the first load every later update reaches
            // the view.
            cubesLoaded = true;
        });
        CubeHolder.OnCubeSelectedChanged += OnSelectedCubeChanged;
        CubeService.AddCountChangedListener(OnCubeCountChanged);
        StateNotifier.AddListener(OnStateChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        CubeHolder.OnCubeSelectedChanged -= OnSelectedCubeChanged;
        CubeService.RemoveCountChangedListener(OnCubeCountChanged);
    }

    [Inject]
    internal ICubeService CubeService
    {
        private get { return cubeService; }
        set { cubeService = value; }
    }

    [Inject]
    internal ICubeHolder CubeHolder
    {
        private get { return cubeHolder; }
        set { cubeHolder = value; }
    }

    [Inject]
    internal IStateNotifier StateNotifier
    {
        get { return stateNotifier; }
        private set { stateNotifier = value; }
    }

    private void OnStateChanged(IStateNotifier.StateNotifierEvent stateEvent)
    {
        if (stateEvent == IStateNotifier.StateNotifierEvent.Activated)
        {
            UpdateCubesLeft(CubeHolder.selectedCubeID);
        }
    }

    public void SetGunView(CubeGunView view)
    {
        GunView = view;
        viewSet = true;
        UpdateCubesLeft(CubeHolder.selectedCubeID);
    }

    private void OnCubeCountChanged(CubeTypeID cubeId, uint count)
    {
        // Count changes for cube types other than the selected one are ignored.
        if (cubeId == CubeHolder.selectedCubeID)
        {
            UpdateCubesLeft(cubeId);
        }
    }

    private void OnSelectedCubeChanged(CubeTypeID cubeId)
    {
        UpdateCubesLeft(cubeId);
    }

    private void UpdateCubesLeft(CubeTypeID cubeId)
    {
        // Calls made before the cubes load or before a view is set are dropped, not queued.
        // SetGunView and the Activated state event each push the count again.
        if (cubesLoaded && viewSet)
        {
            uint cubesLeft = CubeService.GetCount(cubeId);
            GunView.SetNumCubesLeft(cubesLeft);
        }
    }
}
