using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Sends the game's design events to GameAnalytics.
/// </summary>
public class JHGameAnalyticsEvents : MonoBehaviour
{
    private void Awake()
    {
        Singleton.Instance.GameAnalyticsEventsJH = this;
    }

    private void Start()
    {
        GameAnalytics.Initialize();
    }

    public void SendPlayerClickCheckpointEvent()
    {
        GameAnalytics.NewDesignEvent("checkpoint:placed");
    }

    public void SendPlayerClickCheckpointButCantPlaceEvent()
    {
        GameAnalytics.NewDesignEvent("checkpoint:cant_place");
    }
}
