using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The in-match pause menu window; it opens on the menu of the type asked for. The scene's window
/// hands itself to the pause menu's controller once it is injected, and hands it the type of each
/// button clicked in it.
/// </summary>
internal sealed class PauseMenuWidgetSimulation : MonoBehaviour, IPauseMenuWidget, EngineBase, IChainListener
{
    [Inject]
    internal PauseMenuController PauseMenuController { private get; set; }

    public enum MenuType
    {
        TestMode
    }

    /// <summary>
    /// One menu per MenuType, in its order.
    /// </summary>
    public GameObject[] menus;

    void EngineBase.OnDependenciesInjected()
    {
        PauseMenuController.SetWidget(this);
    }

    public void Show(MenuType menuType)
    {
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].SetActive(i == (int)menuType);
        }
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void Listen(object message)
    {
        PauseMenuController.Clicked((ButtonType)message);
    }
}
