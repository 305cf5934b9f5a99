/*
 * Uses Google Play Games as the backend for Unity's Social API. On Start it initializes the
 * platform with a default configuration, signs the local user in and, on success, reports
 * UserPrefs.CurrentLevelXP to a leaderboard. ShowLeaderBoard reports the score again before
 * opening the leaderboard screen.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class Config : MonoBehaviour {

    public int Score = 0;

    void Start()
    {
        init();
    }

    public void init()
    {
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder()
            .Build();
        // InitializeInstance has to run before Activate, which makes PlayGamesPlatform the
        // platform behind the Social calls below.
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.Activate();

        signin();
    }

    public void signin()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                UpdateScore();
            }
            else
            {
                Debug.Log("Error Sign-in to LeaderBoard");
            }
        });
    }

    public void UpdateScore()
    {
        // A score is reported only while UserPrefs.FirstTimeGameRun is true, so the call from
        // ShowLeaderBoard can also do nothing.
        if (UserPrefs.FirstTimeGameRun == false)
            return;

        Social.ReportScore((int)UserPrefs.CurrentLevelXP, "YOUR_LEADERBOARD_ID", (bool success) =>
        {
        });
    }

    public void ShowLeaderBoard()
    {
        UpdateScore();
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }
}
