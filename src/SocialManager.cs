/*
 * Shares a message with the record points and a store link through NatShare, and registers itself
 * in the singleton on Awake.
 */
using UnityEngine;
using NatShareU;

public class SocialManager : MonoBehaviour
{
    string google_play_store_link = "https://play.google.com/store/apps/details?id=com.example.eggjump";

    public void Awake()
    {
        Singleton.Instance.SocialManager = this;
    }

    public void ShareScore()
    {
        ShareString(null);
    }

    /// <summary>
    /// The skin button passes SharingFinished here to unlock a share skin.
    /// </summary>
    public void ShareScore(ShareCallback _c)
    {
        ShareString(_c);
    }

    private void ShareString(ShareCallback _c = null)
    {
        NatShare.Share("My High Score: " + Singleton.Instance.PointsManager.RecordPoints + ". " +
                       "Download Pixel Egg Jump and try to go higher! " +
                       "Download: " + google_play_store_link, _c);
    }
}
