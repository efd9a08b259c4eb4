/*
 * Subscribes DataManager's game start handler to NetworkManager's gameStartDataReceived event when
 * this component is enabled. It removes the handler again on disable, but only if it was added.
 */
using UnityEngine;
using com.ixnenor.mazemilitia;
using Ixnenor.MazeMilitia.Gameplaycode;

public class NetworkManagerEventRegister : MonoBehaviour 
{
    /// <summary>
    /// Set once the handler has been added; UnRegisterMethods removes it only when this is true.
    /// </summary>
    bool _registered;

    void RegisterMethods()
    {
        NetworkManager.Instance.gameStartDataReceived += DataManager.Instance.OnGameStartDataReceived;
        _registered = true;
    }

    void UnRegisterMethods()
    {
        if(_registered)
        {
            NetworkManager.Instance.gameStartDataReceived -= DataManager.Instance.OnGameStartDataReceived;
        }
    }

    void OnEnable()
    {
        RegisterMethods();
    }

    void OnDisable()
    {
        UnRegisterMethods();
    }
}
