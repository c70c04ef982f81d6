/*
 * Gives the fragment's rigidbody one push of spin at start, using the torque set in the Inspector.
 */
using UnityEngine;

public class fragmentoScript : MonoBehaviour {

    private Rigidbody2D rb2d;
    public float torqueInicial;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.AddTorque(torqueInicial);
    }
}
