using UnityEngine;

/// <summary>
/// Sign-in and the best-distance leaderboard through the engine's Social API.
/// </summary>
public static class GameServiceManager
{
    public const string LEADERBOARD_BEST_DISTANCE = "leaderboard_best_distance";

    public static bool IsSignedIn
    {
        get { return Social.localUser != null && Social.localUser.authenticated; }
    }

    /// <summary>
    /// Signs in at launch; the first report follows the first round.
    /// </summary>
    public static void Init()
    {
        if (IsSignedIn)
        {
            return;
        }

        Social.localUser.Authenticate(success =>
        {
            Debug.Log("GameServiceManager sign in / " + success);
        });
    }

    /// <summary>
    /// The best distance in feet, as the flags show it.
    /// </summary>
    public static long GetBestScore()
    {
        return (long)(GameDataManager.highDistance * DataManager.Instance.DBDatas.header.ConstantFeetPerUnity);
    }

    /// <summary>
    /// Reports the best distance when signed in; does nothing otherwise.
    /// </summary>
    public static void ReportScoreOnly()
    {
        if (IsSignedIn == false)
        {
            return;
        }

        Social.ReportScore(GetBestScore(), LEADERBOARD_BEST_DISTANCE, success =>
        {
            Debug.Log("GameServiceManager report / " + success);
        });
    }

    /// <summary>
    /// Signs in if needed, reports the best distance, then shows the board.
    /// </summary>
    public static void Login_Report_Show(LEADERBOARD_SHOW_TYPE showType)
    {
        Debug.Log("GameServiceManager show / " + showType);

        if (IsSignedIn)
        {
            ReportAndShow();
            return;
        }

        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                ReportAndShow();
            }
        });
    }

    private static void ReportAndShow()
    {
        Social.ReportScore(GetBestScore(), LEADERBOARD_BEST_DISTANCE, success =>
        {
            Social.ShowLeaderboardUI();
        });
    }
}
