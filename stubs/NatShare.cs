// Stand-in for the NatShare plugin: sharing prints the text and calls back at once.
using UnityEngine;

namespace NatShareU
{
    public delegate void ShareCallback();

    public static class NatShare
    {
        public static void Share(string text, ShareCallback callback = null)
        {
            Debug.Log("Shared: " + text);
            if (callback != null) callback();
        }
    }
}
