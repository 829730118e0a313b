// Stand-in for UnityEngine.Social and the SocialPlatforms interfaces the Play Games stand-in implements.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Null until set in this stub, unlike Unity, which supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string id, double progress, Action<bool> callback);
    }
}
