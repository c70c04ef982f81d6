/*
 * On entering the success scene, reads the last run time from the AdsManager object, posts it to
 * the high-score leaderboard and reports the achievement at full progress.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Exito : MonoBehaviour {

    public GameObject servicesManager;
    public long highscore;

    // Use this for initialization
    void Start  () {
        servicesManager = GameObject.FindGameObjectWithTag("AdsManager");
        // Milliseconds that PlayerController added up during the run just finished.
        highscore = servicesManager.GetComponent<Ads>().timeHighScore;
        PonerHighScore(highscore);
        Social.ReportProgress(DockingResources.achievement_a_real_human_being_and_a_real_hero, 100.0, success => { });
    }

    public void PonerHighScore(long ms)
    {
        Social.ReportScore(ms, DockingResources.leaderboard_highscore, success => {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }

}
