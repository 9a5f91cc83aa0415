/*
 * Keeps a single persistent manager that opens the Google Play Games leaderboard. It authenticates
 * on the first request and reports the last completed level before each showing. Until
 * authentication succeeds, showLeaderBoard initializes Play Games and starts Authenticate. On
 * success the callback sets the flag and calls showLeaderBoard again, which now reports the score
 * and opens the UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

// singleton class
public class LeaderBoardManager : MonoBehaviour
{
    public static LeaderBoardManager Instance;

    private bool initializationSuccessFull = false;
    private static System.Action<bool> asp;
    string iOSLeaderBoardId = "YOUR_IOS_LEADERBOARD_ID";
    string AndroidLeaderboard = "YOUR_ANDROID_LEADERBOARD_ID";
    private void Awake()
    {
        // The first instance is kept across scene loads, and any later duplicate destroys its own
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            this.initializationSuccessFull = true;
            this.showLeaderBoard();
        }
    }
    public void ReportScore(long score)
    {
        // Scores go out only after authentication, always to the Android id, and the success
        // result is ignored.
        if (this.initializationSuccessFull)
        {
            string id = AndroidLeaderboard;
            Debug.Log("Reporting score " + score + " on leaderboard " + id);
            Social.ReportScore(score, id, (bool success) => { });
        }
    }

    public void showLeaderBoard()
    {
        if (this.initializationSuccessFull)
        {
            // A CurrentLevel of 5 reports 4. A value of 1, or an unset key, gives 0 or -1 and
            // reports nothing.
            long currentLevel = PlayerPrefs.GetInt("CurrentLevel") - 1; // because the level is aldready increased by 1 at the end of a level
            if (currentLevel > 0)
            {
                ReportScore(currentLevel);
            }
            Social.ShowLeaderboardUI();
        }
        else
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.
                        Builder().Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            // Authenticate using the Social API
            Social.localUser.Authenticate(ProcessAuthentication);
        }

    }
}
