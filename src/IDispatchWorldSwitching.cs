using System.Collections;

internal interface IDispatchWorldSwitching
{
    IEnumerator SwitchWorld(bool isNetworkGame, bool isStatic);
}
