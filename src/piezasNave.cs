/*
 * Starts each piece's rigidbody with one push of spin torque and a set velocity, so it moves and
 * turns from its first frame.
 */
using UnityEngine;

public class piezasNave : MonoBehaviour {

    private Rigidbody2D rb2d;
    public float torqueInicial;
    public Vector2 velocidadInicial;

    // Use this for initialization
    void Start() {
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.AddTorque(torqueInicial);
        rb2d.velocity = velocidadInicial;
    }
}
