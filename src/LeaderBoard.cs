/*
 * Persistent singleton wrapping Google Play Games leaderboards through Unity's Social API. Start
 * activates Play Games as the active Social platform, so logging in, showing the board and
 * reporting scores all go through it. Scores are sent only while the local user is authenticated,
 * and failures are only logged.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderBoard : MonoBehaviour
{
    public static LeaderBoard Ins;

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            
            DontDestroyOnLoad(this);

        }
        else if (Ins != this)
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        // Must run before the Social calls below so they reach Play Games.
        PlayGamesPlatform.Activate();

    }

    public void LogIn()
    {
        Social.localUser.Authenticate((bool success) => 
        {
            if(success)
            {
                Debug.Log("Login Success");
            }
            else
            {
                Debug.Log("Login failed");
            }
        });
    }

    public void OnShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    public void OnAddScoreToLeaderBoard(string leaderboardId, long score)
    {
        // When not authenticated the score is dropped without a message.
        if(Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboardId, (bool success) =>
            {
                if (!success)
                {
                    Debug.Log("Add Score Fail");
                }
            });
        }
    }

    /// <summary>
    /// The cast relies on Play Games being the active platform, as set in Start.
    /// </summary>
    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
}
