using UnityEngine;

public class Song : MonoBehaviour {

    private AudioSource song;

    public MyTimer songTimer;

	// Use this for initialization
	void Start () {
        song = GetComponent<AudioSource>();
        // Waits clip length plus 5 seconds, leaving a five-second gap before each replay.
        songTimer.secsToWait = song.clip.length + 5;
	}
	
	// Update is called once per frame
	void Update () {
        songTimer.UpdateTimer(Time.deltaTime);
        if (songTimer.timerHasEnded)
        {
            song.Play();
            // Clearing timerHasEnded makes Play run once per cycle.
            songTimer.StopTimer();
            songTimer.StartTimer();
        }
	}
}
