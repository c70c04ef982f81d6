/*
 * Marks contact when the right docking sensor's trigger meets a "WinDer" collider.
 * PlayerController reads the flag and clears it.
 */
using UnityEngine;

public class WinDerController : MonoBehaviour {

    public bool contacto;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "WinDer")
        {
            Debug.Log("El derecho hizo contacto");
            contacto = true;
        }
    }
}
