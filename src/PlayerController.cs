/*
 * Flies the ship around and toward the station. Keys or on-screen buttons change an orbit rate and
 * an approach speed that FixedUpdate applies, and each input switches on its thruster animation.
 * When both docking sensors report contact, the angle between ship and station decides between
 * loading the success scene and exploding. It also counts the run time into the Ads object and
 * handles the death delay, pause, quit and retry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

    private Rigidbody2D rb2d;
    public float ourTorque;
    public GameObject estacionObj;
    /// <summary>
    /// A rate that persists and adds up: each frame with the key held adds 0.01, so the orbit
    /// speeds up until the opposite input slows it.
    /// </summary>
    public float rotacionSobreEstacion;
    /// <summary>
    /// Also adds up over frames. A negative value makes MoveTowards push the ship away from the
    /// station.
    /// </summary>
    public float velocidadHaciaEstacion;
    public WinIzqController winIzq;
    public WinDerController winDer;
    public float diferenciaDeRotaciones;
    public Animator FuegoDer;
    public Animator FuegoIzq;
    public Animator FuegoTrasero;
    public Animator FuegoTrasero2;
    public Animator FuegoDelantero;
    public GameObject piezas;
    /// <summary>
    /// Set here on a bad docking or by EstacionController on a collision. Once true, input stops
    /// and timeAfterDied starts counting.
    /// </summary>
    public bool died;
    public float timeAfterDied;
    public bool pauseOn;
    public AudioSource cancion;
    public Sprite playSprite;
    public Sprite pauseSprite;
    public Image pausePlayButtonImage;
    public long timeLong;
    public float timeFloat;
    public GameObject ServicesManager;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        ServicesManager = GameObject.FindGameObjectWithTag("AdsManager");
        // Reset at the start of a run so the success scene reads only this run's time.
        ServicesManager.GetComponent<Ads>().timeHighScore = 0;
    }
	
	// Update is called once per frame
	void Update () {

        // Each frame's time is turned into milliseconds and cut to a whole number, so 16.7 ms
        // counts as 16. While Time.timeScale is 0 the delta is zero, so paused time adds nothing.
        timeFloat = (Time.deltaTime * 1000);
        timeLong = timeLong + (long)timeFloat;
        ServicesManager.GetComponent<Ads>().timeHighScore = timeLong;
       

        //Transferencia de Torque
        ourTorque = rb2d.angularVelocity;
        
        if (died == false)
        {

            //Movimiento
            if (pauseOn == false)
            {
                // Turning right fires the left thruster's animation, and turning left fires the
                // right one.
                if (Input.GetKey(KeyCode.D) || CnControls.CnInputManager.GetButton("Right"))
                {
                    rotacionSobreEstacion = rotacionSobreEstacion + 0.01f;
                    FuegoIzq.SetBool("FuegoEncendido", true);
                }
                else
                {
                    FuegoIzq.SetBool("FuegoEncendido", false);
                }
                if (Input.GetKey(KeyCode.A) || CnControls.CnInputManager.GetButton("Left"))
                {
                    rotacionSobreEstacion = rotacionSobreEstacion - 0.01f;
                    FuegoDer.SetBool("FuegoEncendido", true);
                }
                else
                {
                    FuegoDer.SetBool("FuegoEncendido", false);
                }
                if (Input.GetKey(KeyCode.W) || CnControls.CnInputManager.GetButton("Up"))
                {
                    velocidadHaciaEstacion = velocidadHaciaEstacion + 0.001f;
                    FuegoTrasero.SetBool("FuegoEncendido", true);
                    FuegoTrasero2.SetBool("FuegoEncendido", true);
                }
                else
                {
                    FuegoTrasero.SetBool("FuegoEncendido", false);
                    FuegoTrasero2.SetBool("FuegoEncendido", false);
                }
                if (Input.GetKey(KeyCode.S) || CnControls.CnInputManager.GetButton("Down"))
                {
                    velocidadHaciaEstacion = velocidadHaciaEstacion - 0.001f;
                    FuegoDelantero.SetBool("FuegoEncendido", true);
                }
                else
                {
                    FuegoDelantero.SetBool("FuegoEncendido", false);
                }


                //Determinando si esta o no en rotacion correcta

                diferenciaDeRotaciones = Mathf.DeltaAngle(estacionObj.transform.rotation.eulerAngles.z, transform.rotation.eulerAngles.z);



                if (winIzq.contacto == true && winDer.contacto == true)
                {
                    // A difference of 0.2 degrees loads the success scene; 0.5 degrees explodes
                    // the ship.
                    if (Mathf.Abs(diferenciaDeRotaciones) < 0.3f)
                    {

                        Debug.Log("Exito");
                        // Both flags are cleared at once, so the check cannot run again on the
                        // next frame.
                        winIzq.contacto = winDer.contacto = false;
                        SceneManager.LoadScene("Exito");
                    }
                    else
                    {

                        Debug.Log("Fracaso");
                        winIzq.contacto = winDer.contacto = false;
                        GetComponent<Animator>().SetBool("Explosion", true);
                        died = true;
                    }


                }
            }
            }
        else
        {
            timeAfterDied = timeAfterDied + Time.deltaTime;
            FuegoDelantero.SetBool("FuegoEncendido", false);
            FuegoTrasero.SetBool("FuegoEncendido", false);
            FuegoTrasero2.SetBool("FuegoEncendido", false);
            FuegoDer.SetBool("FuegoEncendido", false);
            FuegoIzq.SetBool("FuegoEncendido", false);
        }

        // Once dead for more than two seconds, the failure scene loads.
        if (timeAfterDied > 2)
        {
            SceneManager.LoadScene("Fracaso");
        }
       

           
        //Salir al menu
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The pause sets timeScale to 0, and the value carries across scene loads, so it is
            // put back to 1 before leaving.
            Time.timeScale = 1;
            SceneManager.LoadScene("Intro");
        }
        //Reintentar
        if (Input.GetKeyDown(KeyCode.R))
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("Interstellar");
        }

        // Update still runs at timeScale 0, so this toggle keeps working while paused. pauseOn
        // makes the movement block skip its input.
        if (CnControls.CnInputManager.GetButtonDown("Pause"))
        {
            
            if (pauseOn == true)
            {
                Time.timeScale = 1;
                cancion.Play();
                pausePlayButtonImage.sprite = pauseSprite;
                pauseOn = false;
            }
            else
            {
                Time.timeScale = 0;
                cancion.Pause();
                pausePlayButtonImage.sprite = playSprite;
                pauseOn = true;
            }
        }

    }

    void FixedUpdate()
    {
        // Applies the added-up rates every physics step at half strength: degrees around the
        // station's z axis, then a move toward it that never overshoots its position.
        transform.RotateAround(estacionObj.transform.position, Vector3.forward, rotacionSobreEstacion * 0.5f);
        transform.position = Vector2.MoveTowards(transform.position, estacionObj.transform.position, velocidadHaciaEstacion * 0.5f);
    }

    public void ActivarPiezas()
    {
        piezas.SetActive(true);
    }

}
