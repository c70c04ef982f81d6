/*
 * Spins the station once with an initial torque and mirrors its angular velocity into a public
 * field each frame. Any "Player"-tagged collider entering its trigger is set to explode and marked
 * dead.
 */
using UnityEngine;

public class EstacionController : MonoBehaviour {

    private Rigidbody2D rb2d;
    public float torqueInicial;
    public float estacionTorque;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.AddTorque(torqueInicial);
    }
	
	// Update is called once per frame
	void Update () {
        estacionTorque = rb2d.angularVelocity;
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Animator>().SetBool("Explosion", true);
            // Setting died stops the player's input and starts its two-second countdown to the
            // failure scene.
            other.GetComponent<PlayerController>().died = true;
        }
    }

}
