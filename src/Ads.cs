/*
 * Keeps one persistent services object that starts Unity Ads and signs the local user into Google
 * Play Games. It plays a video ad on every third ShowAd call and opens the achievement and
 * leaderboard screens only for a signed-in user. Other scripts reach it through the "AdsManager"
 * tag: PlayerController writes the run time into timeHighScore, and Exito reads it back to post a
 * score.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class Ads : MonoBehaviour {
    /// <summary>
    /// Counts ShowAd calls and starts at 1 in Awake. With values 1 and 2 no ad plays; 3 plays one,
    /// so the third, sixth, ninth and later calls show ads.
    /// </summary>
    public int clickAdsFilter;
    /// <summary>
    /// Run time in milliseconds. PlayerController resets it at the start of a run and overwrites it
    /// every frame.
    /// </summary>
    public long timeHighScore;

    // Use this for initialization
    void Awake() {
        // Initialize Ads
        DontDestroyOnLoad(gameObject);
        Advertisement.Initialize("YOUR_GAME_ID");
        clickAdsFilter = 1;
        //Initialize Achievements
        PlayGamesPlatform.Activate();
        // Sign-in finishes later through the callback, which only logs. ToAchievements and
        // ToLeaderBoards check the signed-in state again each time they are called.
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
            }
            else
            {
                Debug.Log("Authentication failed");
            }
        });
    }


    public void ShowAd()
    {
        if (clickAdsFilter % 3 == 0)
        {
            var options = new ShowOptions { resultCallback = ResultCB };
            Advertisement.Show("video", options);
        }
        // The count rises on every call, shown or not, so the gap stays fixed at three calls.
        clickAdsFilter++;
    }

    void ResultCB(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
        }
    }

    public void ToAchievements()
    {
        // Without a signed-in user no screen opens and only a log line is written.
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("Not Connected");
        }
    }

    public void ToLeaderBoards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("Not Connected");
        }
    }
}
