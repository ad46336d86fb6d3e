// Stand-in for the Unity engine's Social API (the phone's sign-in and leaderboard service, UnityEngine.SocialPlatforms): plain, it prints what the service receives.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        class LocalUser : ILocalUser
        {
            bool signedIn;

            public bool authenticated { get { return signedIn; } }
            public string userName { get { return signedIn ? "Player" : string.Empty; } }

            /// <summary>
            /// Sign-in always succeeds and calls back during the same call, whereas the real
            /// service answers later and can fail.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                StandIn.Report.Service("leaderboard", "sign in");
                signedIn = true;
                if (callback != null) callback(true);
            }
        }

        static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            StandIn.Report.Service("leaderboard", "report " + score + " to " + board);
            if (callback != null) callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            StandIn.Report.Service("leaderboard", "show");
        }
    }
}
