/*
 * Drives the game the same way Main does, through Escenas.Linea, and checks the returned state
 * lines, script fields and console output. The constructor gives each test a fresh game and
 * redirects the console into salida, so Veces counts only what Debug.Log printed during that test.
 * State lines are returned, not printed, so they never reach salida. Lineas runs several input
 * lines in order and keeps only the last state, and Escena picks the scene name out of it.
 */
using System.Collections.Generic;
using System.IO;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// The stand-in's objects, Time and Input are shared: one test at a time, each from a fresh game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JuegoTests
{
    readonly StringWriter salida = new StringWriter();

    public JuegoTests()
    {
        System.Console.SetOut(salida);
        Escenas.Nuevo();
    }

    static string Lineas(params string[] lines)
    {
        string state = null;
        foreach (var line in lines) state = Escenas.Linea(line);
        return state;
    }

    static string Escena(string state) => state.Split(' ')[1];

    /// <summary>
    /// Counts occurrences by splitting: text that contains "Ad shown" twice splits into three
    /// pieces, giving 2.
    /// </summary>
    int Veces(string text) => salida.ToString().Split(text).Length - 1;

    [Fact]
    public void KeysAndButtonsChangeTheSpeedsMoveTheCraftAndLightTheMatchingFlame()
    {
        Lineas("SceneObject.ChangeScene Interstellar", "W x10");
        var player = Escenas.First<PlayerController>();
        Assert.True(player.FuegoTrasero.GetBool("FuegoEncendido") && player.FuegoTrasero2.GetBool("FuegoEncendido"));
        Lineas("Right x4");
        Assert.True(player.FuegoIzq.GetBool("FuegoEncendido"));
        Assert.False(player.FuegoTrasero.GetBool("FuegoEncendido"));
        Assert.True(player.transform.position.y < 4.99f && player.transform.position.x < 0);
        Lineas("S Left");
        Assert.True(player.FuegoDelantero.GetBool("FuegoEncendido") && player.FuegoDer.GetBool("FuegoEncendido"));
        Assert.Equal(0.009f, player.velocidadHaciaEstacion, 5);
        Assert.Equal(0.03f, player.rotacionSobreEstacion, 5);
    }

    [Fact]
    public void DockingAlignedLoadsExito()
    {
        Assert.Equal("Exito", Escena(Lineas("SceneObject.ChangeScene Interstellar", "D x4", "W x120")));
    }

    [Fact]
    public void DockingMisalignedExplodesTheCraftAndLoadsFracasoTwoSecondsLater()
    {
        Lineas("SceneObject.ChangeScene Interstellar", "W x120");
        var player = Escenas.First<PlayerController>();
        Assert.True(player.died && player.GetComponent<Animator>().GetBool("Explosion"));
        Assert.True(Mathf.Abs(player.diferenciaDeRotaciones) >= 0.3f);
        // A frame is 0.02 s, so the two-second delay is 100 frames. Ninety frames after the
        // approach still show Interstellar, and twenty more pass the mark.
        Assert.Equal("Interstellar", Escena(Lineas("x90")));
        Assert.Equal("Fracaso", Escena(Lineas("x20")));
    }

    [Fact]
    public void StationSpinsFromItsTorqueAndExplodesTheCraftThatTouchesIt()
    {
        // Fifty frames of 0.02 s make one second, so 1.00 degrees matches the station turning at
        // one degree per second from its torque of 1.
        Assert.Contains("Estacion (0.00, 0.00) 1.00", Lineas("SceneObject.ChangeScene Interstellar", "x50"));
        Lineas("A x20", "W x125");
        var player = Escenas.First<PlayerController>();
        Assert.True(player.died && player.GetComponent<Animator>().GetBool("Explosion"));
        Assert.Equal(0, Veces("contacto"));
    }

    [Fact]
    public void PauseStopsTimeAndMusicAndSwapsTheSpriteThenEscapeAndRLeave()
    {
        Lineas("SceneObject.ChangeScene Interstellar", "W x10");
        var player = Escenas.First<PlayerController>();
        var paused = Lineas("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(player.cancion.isPlaying);
        Assert.Same(player.playSprite, player.pausePlayButtonImage.sprite);
        // Cutting at the first space drops the frame number, which is the only field expected to
        // change while time is stopped.
        Assert.Equal(paused.Substring(paused.IndexOf(' ')), Lineas("W x10").Substring(paused.IndexOf(' ')));
        // The empty line releases Pause, so the next Pause counts as a new press. Holding it
        // across two lines would give no GetButtonDown.
        Lineas("", "Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.True(player.cancion.isPlaying);
        Assert.Same(player.pauseSprite, player.pausePlayButtonImage.sprite);
        // R reloads the scene at the end of its frame. The empty line then lets the new objects
        // start, with the craft back at its spawn point.
        Assert.Contains("Nave (0.00, 5.00)", Lineas("R", ""));
        Assert.NotSame(player, Escenas.First<PlayerController>());
        Lineas("Pause", "R");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Intro", Escena(Lineas("Pause", "Escape")));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ExitoReportsTheElapsedTimeAndTheAchievementUnderTheGamesIds()
    {
        Lineas("SceneObject.ChangeScene Interstellar", "D x4");
        var player = Escenas.First<PlayerController>();
        Lineas("W x120");
        Assert.True(player.timeLong > 0);
        Assert.Equal(player.timeLong, Social.scores[DockingResources.leaderboard_highscore]);
        Assert.Equal(100.0, Social.progress[DockingResources.achievement_a_real_human_being_and_a_real_hero]);
    }

    [Fact]
    public void EveryThirdAdRequestShowsAVideoAcrossScenes()
    {
        // The third request is made in Fracaso, so the request count must survive the scene load.
        Lineas("SceneObject.ShowAd", "SceneObject.ShowAd", "SceneObject.ChangeScene Fracaso");
        Assert.Equal(0, Veces("Ad shown"));
        Lineas("SceneObject.ShowAd");
        Assert.Equal(1, Veces("Ad shown: video"));
    }

    [Fact]
    public void ListsSayNotConnectedBeforeSignInAndShowOnceSignedIn()
    {
        Lineas("Ads.ToLeaderBoards");
        Assert.Equal(1, Veces("Not Connected"));
        Lineas("Ads.ToAchievements");
        Assert.Equal(1, Veces("Not Connected"));
        Assert.Equal(1, Veces("Achievements: "));
    }

    [Fact]
    public void MenuFadesSwitchesObjectsKeepsItsSceneOnAnUnknownNameAndQuitsOnEscape()
    {
        var fade = Escenas.First<SceneObject>().fadeInOutAnim;
        Lineas("SceneObject.PlayFadeIn");
        Assert.Equal("FadeIn", fade.state);
        Lineas("SceneObject.PlayFadeOut");
        Assert.Equal("FadeOut", fade.state);

        var hijo = new GameObject("Hijo");
        hijo.transform.SetParent(fade.transform);
        // Hijo is found by name even though its parent Fade is inactive, because Linea's
        // GameObject lookup ignores whether an object is active.
        Lineas("SceneObject.SwitchObject Fade", "SceneObject.SwitchObject Hijo");
        Assert.False(fade.gameObject.activeSelf);
        Assert.True(hijo.activeSelf);
        Lineas("SceneObject.EnableObject Fade");
        Assert.True(fade.gameObject.activeSelf);
        Lineas("SceneObject.DisableObject Fade");
        Assert.False(fade.gameObject.activeSelf);

        // Load logs the unknown name "Nada", the only printed line containing that word, and the
        // scene stays Intro.
        Assert.Equal("Intro", Escena(Lineas("SceneObject.ChangeScene Nada")));
        Assert.Equal(1, Veces("Nada"));

        // After Escape quits, Linea's loop runs no more frames, so the frame counter stays where
        // it was.
        Lineas("Escape");
        var frame = Escenas.frame;
        Lineas("x5");
        Assert.Equal(frame, Escenas.frame);
    }

    [Fact]
    public void SongPlaysAgainEveryClipLengthPlusFiveSeconds()
    {
        // The two-second Intro clip plus five seconds makes 7 s, which is 350 frames. So there is
        // no play by frame 340, one by 360, still one at 690, and a second by 710.
        Lineas("x340");
        Assert.Equal(0, Veces("Musica plays"));
        Lineas("x20");
        Assert.Equal(1, Veces("Musica plays"));
        Lineas("x330");
        Assert.Equal(1, Veces("Musica plays"));
        Lineas("x20");
        Assert.Equal(2, Veces("Musica plays"));
    }

    [Fact]
    public void TimerRaisesItsEventsLoopsAndStepsItsDataWithinItsBounds()
    {
        var fired = new List<string>();
        UnityEvent On(string name)
        {
            var e = new UnityEvent();
            e.AddListener(() => fired.Add(name));
            return e;
        }
        var timer = new MyTimer {
            autoStart = true, loopThisTimer = true, secsToWait = 1,
            myData = new MyData { dataAmountEveryCycle = 2, data = 7, dataMin = 7, dataMax = 10 },
            myEvents = new MyEvents {
                onStartTimer = On("start"), duringTimer = On("during"), onEndTimer = On("end"),
                onMaxData = On("max"), duringMaxData = On("duringMax"), onMinData = On("min"), duringMinData = On("duringMin"),
            },
        };
        // Seven half-second steps against a one-second wait. The expected 10 fits data stepping 7
        // + 2 + 2 and being held at dataMax.
        for (var i = 0; i < 7; i++) timer.UpdateTimer(0.5f);
        Assert.Equal("start during duringMin during duringMin during end start during during during max end start duringMax during duringMax",
            string.Join(" ", fired));
        Assert.Equal(10, timer.myData.data);

        fired.Clear();
        timer.PauseTimer();
        timer.UpdateTimer(0.5f);
        timer.SwitchTimer();
        timer.UpdateTimer(0.5f);
        // 0 is below dataMin, and the data is expected to end at dataMin, which is 7.
        timer.SetTimerData(0);
        Assert.Equal("duringMax during duringMax min", string.Join(" ", fired));
        Assert.Equal(7, timer.myData.data);
    }

    [Fact]
    public void CamerasZoomWithOAndIAndTheVirtualCameraFollowsTheCraftsDistance()
    {
        Assert.Contains("camera 5.50 vcam 3.75", Lineas("SceneObject.ChangeScene Interstellar", "O x10"));
        Assert.Contains("camera 5.25", Lineas("I x5"));
        Lineas("W x50");
        var nave = Escenas.First<PlayerController>().transform.position;
        Assert.True(nave.y < 4.5f);
        Assert.Equal(nave.y * 0.75f, Escenas.First<CinemachineVirtualCamera>().m_Lens.OrthographicSize, 4);
        Assert.Contains("camera 0.05", Lineas("I x120"));
    }

    [Fact]
    public void ActivatedPiecesFlyAndSpinAndTheFragmentSpins()
    {
        var state = Lineas("SceneObject.ChangeScene Interstellar", "x10");
        Assert.DoesNotContain("Pieza", state);
        // A torque of 20 degrees per second over 10 frames of 0.02 s gives 4 degrees.
        Assert.Contains("Fragmento (3.00, -3.00) 4.00", state);
        state = Lineas("PlayerController.ActivarPiezas", "x9");
        // The call frame plus nine more make 0.2 s. The expected numbers fit a velocity of (-1,
        // 0.5) starting from the craft at (0, 5), and spins of ±90 degrees per second giving 18
        // and -18, which is shown as 342.
        Assert.Contains("PiezaIzq (-0.20, 5.10) 18.00", state);
        Assert.Contains("PiezaDer (0.20, 5.10) 342.00", state);
    }
}
