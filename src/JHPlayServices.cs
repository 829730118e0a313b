/*
 * Connects the game to Google Play Games: on start it activates the platform and tries to sign in,
 * then reports achievements and leaderboard scores for the rest of the game. Score uploads are
 * gated by two flags that the points manager raises when a new record is set and that the report
 * callbacks clear, so UpdateNormalScore and UpdateHCScore send nothing unless a record was flagged
 * since the last report. Height achievements are walked in array order with a counter that only
 * moves forward. The component registers itself on the shared Singleton in Awake so other
 * components can reach it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class JHPlayServices : MonoBehaviour
{

    #region Play Services

    /// <summary>
    /// Ordered list checked by CheckHeightAchievement; order matters, since checking stops at the
    /// first entry whose condition is not met.
    /// </summary>
    [SerializeField]
    private JHAchievementAsset[] achievements_array;

    /// <summary>
    /// Index of the next height achievement to check; it only increments and is never reset here,
    /// so entries before it are not checked again.
    /// </summary>
    private int current_height_achievement_counter;
    /// <summary>
    /// These two flags are raised by the points manager on a new normal or hard-mode record, and
    /// each is cleared by its own report callback.
    /// </summary>
    private bool has_to_upload_new_score_to_leaderboard;
    private bool has_to_upload_new_HC_score_to_leaderboard;

    public bool HasToUploadNewScoreToLeaderboard
    {
        get { return has_to_upload_new_score_to_leaderboard; }
        set { has_to_upload_new_score_to_leaderboard = value; }
    }

    public bool HasToUploadNewHCScoreToLeaderboard
    {
        get { return has_to_upload_new_HC_score_to_leaderboard; }
        set { has_to_upload_new_HC_score_to_leaderboard = value; }
    }

    /// <summary>
    /// Registering in Awake puts the instance on the Singleton before any Start or Update looks it
    /// up.
    /// </summary>
    private void Awake()
    {
        Singleton.Instance.PlayServices = this;
    }

    private void Start()
    {
        // The platform must be initialized with this configuration and activated before SignIn
        // queries the local user.
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.Activate();

        SignIn();
    }

    private void SignIn()
    {
        // Only asks to authenticate when the user is not signed in already; the result arrives
        // later in SignInCallback.
        if(!PlayGamesPlatform.Instance.localUser.authenticated)
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
    }

    public void SignInCallback(bool success)
    {
        if (success)
        {
            Debug.Log(Social.localUser.userName + " Signed in!");
        }
        else
        {
            Debug.Log("Sign-in failed...");
        }
    }

    public void CheckHeightAchievement()
    {
        // Stops once every entry has been passed, and at once for an empty array, so the index
        // never reads past the end.
        if (achievements_array.Length <= current_height_achievement_counter) return;

        // Advances one step per entry already achieved or met now and recurses, so a single big jump
        // can pass several thresholds in one call; it stops at the first unmet entry.
        if (achievements_array[current_height_achievement_counter].IsAchieved || achievements_array[current_height_achievement_counter].CheckCondition())
        {
            current_height_achievement_counter++;
            CheckHeightAchievement();
        }
    }

    // Call this function to unlock specific achievements
    public void UnlockAchievement(string _string, float _percentage)
    {
        // An unknown name maps to an empty string, which is still passed on to ReportProgress.
        string achievement_id = GetAchievementID(_string);

        Debug.Log("Invoke " + _string + " Achievement");

        // The report is asynchronous; the callback only logs the outcome and nothing is retried.
        Social.ReportProgress(achievement_id, _percentage, (success) =>
        {
            if (success)
            {
                Debug.Log("Invoke " + _string + " Achievement Success");
            }
            else
            {
                Debug.Log("Invoke " + _string + " Achievement Failed");
            }
        }
        );
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public void ShowLeaderBoard()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            /* Call below line to show Leaderboards UI in Unity */
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    public void UpdateNormalScore(long _n)
    {
        // Skips the upload unless a new record was flagged; when the user is not signed in the
        // flag stays raised, so a later call can still send it.
        if (!has_to_upload_new_score_to_leaderboard) return;

        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(_n, "LEADERBOARD_MAX_HEIGHT_ID",
                (bool success) =>
                {
                    // Cleared whatever the outcome, so a failed report is not sent again until
                    // another record is set.
                    has_to_upload_new_score_to_leaderboard = false;
                    Debug.Log("Leaderboard update success: " + success);
                });
        }
    }

    public void UpdateHCScore(long _n)
    {
        if (!has_to_upload_new_HC_score_to_leaderboard) return;

        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(_n, "LEADERBOARD_MAX_HEIGHT_HARD_ID",
                (bool success) =>
                {
                    has_to_upload_new_HC_score_to_leaderboard = false;
                    Debug.Log("Leaderboard HC update success: " + success);
                });
        }
    }

    /// <summary>
    /// Maps an achievement name to its id string by exact, case-sensitive match; any other name,
    /// null included, falls through to the empty string.
    /// </summary>
    private string GetAchievementID(string _achievement_name)
    {
        switch (_achievement_name)
        {
            case "first_of_many":
                return "ACHIEVEMENT_FIRST_OF_MANY_ID";
            case "50 points":
                return "ACHIEVEMENT_50_POINTS_ID";
            case "100 points":
                return "ACHIEVEMENT_100_POINTS_ID";
            case "150 points":
                return "ACHIEVEMENT_150_POINTS_ID";
            case "200 points":
                return "ACHIEVEMENT_200_POINTS_ID";
            case "250 points":
                return "ACHIEVEMENT_250_POINTS_ID";
            case "300 points":
                return "ACHIEVEMENT_300_POINTS_ID";
            case "350 points":
                return "ACHIEVEMENT_350_POINTS_ID";
            case "400 points":
                return "ACHIEVEMENT_400_POINTS_ID";
            case "450 points":
                return "ACHIEVEMENT_450_POINTS_ID";
            case "500 points":
                return "ACHIEVEMENT_500_POINTS_ID";
            case "550 points":
                return "ACHIEVEMENT_550_POINTS_ID";
            case "600 points":
                return "ACHIEVEMENT_600_POINTS_ID";
            case "650 points":
                return "ACHIEVEMENT_650_POINTS_ID";
            case "700 points":
                return "ACHIEVEMENT_700_POINTS_ID";
            case "750 points":
                return "ACHIEVEMENT_750_POINTS_ID";
            case "800 points":
                return "ACHIEVEMENT_800_POINTS_ID";
            case "850 points":
                return "ACHIEVEMENT_850_POINTS_ID";
        }

        return "";
    }

    #endregion
}
