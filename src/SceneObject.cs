/*
 * Helpers for menu buttons: loading scenes, playing fade animations, switching objects on and off,
 * and asking the persistent Ads object for an ad. Escape quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneObject : MonoBehaviour {

    public Animator fadeInOutAnim;

	// Use this for initialization
	void Start () {
        Cursor.visible = true;
	}
	
	// Update is called once per frame
	void Update () {
        //Salir al menu
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Has no effect when running inside the editor.
            Application.Quit();
        }
    }

    public void ChangeScene( string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void PlayFadeIn()
    {
        fadeInOutAnim.Play("FadeIn");
    }

    public void PlayFadeOut()
    {
        fadeInOutAnim.Play("FadeOut");
    }

    public void EnableObject(GameObject thisObject)
    {
        thisObject.SetActive(true);
    }

    public void DisableObject(GameObject thisObject)
    {
        thisObject.SetActive(false);
    }

    public void SwitchObject(GameObject thisObject)
    {
        // Uses activeInHierarchy, so an object under an inactive parent reads as inactive and is
        // set active again on each call.
        thisObject.SetActive(!thisObject.activeInHierarchy);
    }

    public void ShowAd()
    {
        // Looks up the tag so the call reaches the persistent instance, which plays an ad only on
        // every third call.
        GameObject.FindGameObjectWithTag("AdsManager").GetComponent<Ads>().ShowAd();
    }
}
