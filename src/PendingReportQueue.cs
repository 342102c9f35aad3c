using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Loads anti-cheat detection messages, then shows them one at a time as error dialogs when asked.
/// </summary>
sealed class PendingReportQueue : EngineBase
{
    #region Svelto.IoC (Injection)
    IServiceRequestFactory _serviceRequestFactory;

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get { return _serviceRequestFactory; }
        set
        {
            _serviceRequestFactory = value;
        }
    }

    ErrorDialogScreen _errorDialogs;
    [Inject]
    public ErrorDialogScreen ErrorDialogs
    {
        set { _errorDialogs = value; }
        private get { return _errorDialogs; }
    }
    #endregion

    void EngineBase.OnDependenciesInjected()
    {
        _vecDetectMsg = null;
        _isLoadingDetectionConfig = true;

        EasyAntiCheatConfigDataRequest request = RequestFactory.Create<EasyAntiCheatConfigDataRequest>();
        request.SetAnswer(new ServiceAnswer<ItemContainer>(
            (data) =>
            {
                _isLoadingDetectionConfig = false;
                _vecDetectMsg = new List<ItemDefinition>();
                // The list is copied in reverse so that popping from the end yields messages in
                // their original order.
                for (int i = data.items.Count - 1; i >= 0; --i)
                {
                    _vecDetectMsg.Add(data.items[i]);
                }
            },
            HandleConfigRequestFailed
        ));
        request.Execute();
    }

    /// <summary>
    /// Returns true while the queue is busy (still loading or a dialog is open) or a dialog has
    /// just been shown; false means nothing is left to show.
    /// </summary>
    public bool TryProcessNext()
    {
        if (_bIsShowClientCheatAutoBanMsg == true || _isLoadingDetectionConfig == true)
        {
            return true;
        }
        else if (_vecDetectMsg == null || _vecDetectMsg.Count == 0)
        {
            return false;
        }

        ShowCheatAutoBanMsg();
        return true;
    }

    private void HandleConfigRequestFailed(ServiceBehaviour behaviour)
    {
        // On failure the list stays null, so TryProcessNext then returns false.
        _isLoadingDetectionConfig = false;
    }

    private void ShowCheatAutoBanMsg()
    {
        // Set before the dialog opens and cleared only by the dialog callback, so at most one
        // message shows at a time.
        _bIsShowClientCheatAutoBanMsg = true;
        int idx = _vecDetectMsg.Count - 1;
        ItemDefinition info = _vecDetectMsg[idx];
        _vecDetectMsg.RemoveAt(idx);

        GenericErrorData genericError = new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("STR_EASYANTICHEAT_TIP"),
                                                              info.commMsg,
                                                              StringTableBase<StringTable>.Instance.GetString("STR_MENU_EXIT"),
                                                              HandlePopupTimeout);
        ErrorDialogs.ShowError(genericError);
    }

    private void HandlePopupTimeout()
    {
        _bIsShowClientCheatAutoBanMsg = false;
    }

    private bool _bIsShowClientCheatAutoBanMsg;

    bool _isLoadingDetectionConfig;
    List<ItemDefinition> _vecDetectMsg;
}
