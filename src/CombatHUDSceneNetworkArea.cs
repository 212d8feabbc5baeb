/*
 * Shows a network signal indicator on the combat HUD. Start registers a callback with
 * NetworkStateReceiver and applies the current strength at once. Each callback picks the cellular
 * or wifi display for the current network type and passes it the strength as a fraction. Unknown
 * types use the cellular display; any other non-wifi type shows the disconnect object and skips
 * the update.
 */
using UnityEngine;
using Assets.Script.Engine;
using Assets.Script.Service.NetworkState;

public class CombatHUDSceneNetworkArea : MonoBehaviour
{
    [SerializeField]
    private NetworkStateShowComponent m_cellularStateShowComponent = null;

    [SerializeField]
    private NetworkStateShowComponent m_wifiStateShowComponent = null;

    [SerializeField]
    private GameObject m_disconnectShow = null;

    void Start()
    {
        NetworkStateReceiver.Instance.ActivateReceiver(this.OnNetworkStateReceiveCallBack);
        this.OnNetworkStateReceiveCallBack(NetworkStateInfo.GetNetworkStrength());
    }

    private void OnNetworkStateReceiveCallBack(int nStrangth)
    {
        NetworkStateShowComponent networkAntena = null;

        if (ActiveNetworkAntena(NetworkStateInfo.GetCurrentNetworkType(), out networkAntena) == false) 
            return;

        // Divides by 100, so a strength of 75 becomes 0.75.
        float percentage = nStrangth / 100.0f;
        networkAntena.SetData(percentage);
    }

    /// <summary>
    /// Leaves exactly one of the cellular, wifi and disconnect objects active. Returns false, with
    /// antena null, only in the disconnect case.
    /// </summary>
    private bool ActiveNetworkAntena(NetworkStateInfo.NetworkType type, out NetworkStateShowComponent antena)
    {
        if (type == NetworkStateInfo.NetworkType.Cellular || type == NetworkStateInfo.NetworkType.Unknown)
        {
            antena = m_cellularStateShowComponent;
            m_wifiStateShowComponent.gameObject.SetActive(false);
            m_cellularStateShowComponent.gameObject.SetActive(true);
            m_disconnectShow.SetActive(false);

            return true;
        }
        if (type == NetworkStateInfo.NetworkType.Wifi)
        {
            antena = m_wifiStateShowComponent;
            m_wifiStateShowComponent.gameObject.SetActive(true);
            m_cellularStateShowComponent.gameObject.SetActive(false);
            m_disconnectShow.SetActive(false);

            return true;
        }

        antena = null;
        m_disconnectShow.SetActive(true);
        m_wifiStateShowComponent.gameObject.SetActive(false);
        m_cellularStateShowComponent.gameObject.SetActive(false);
        return false;
    }
}
