// Stand-ins for the plug-ins the scripts use, which are not here: the ads service
// (UnityEngine.Advertisements), the sign-in service (GooglePlayGames), the camera package
// (Cinemachine) and the on-screen buttons (CnControls). Only the members that src/ calls.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId) { }

        /// <summary>Prints the placement shown and answers that the ad was watched to the end.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        internal static bool activated;

        /// <summary>Makes this the platform that Social signs in through.</summary>
        public static void Activate() => activated = true;
    }
}

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
    }
}

namespace CnControls
{
    /// <summary>The on-screen buttons held this frame and the last.</summary>
    public static class CnInputManager
    {
        internal static Held<string> buttons = new Held<string>();
        public static bool GetButton(string name) => buttons.Get(name);
        public static bool GetButtonDown(string name) => buttons.Down(name);
    }
}
