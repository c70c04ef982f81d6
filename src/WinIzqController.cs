/*
 * Marks contact when the left docking sensor's trigger meets a "WinIzq" collider. The flag stays
 * true until PlayerController clears it after both sides touch.
 */
using UnityEngine;

public class WinIzqController : MonoBehaviour {

    public bool contacto;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "WinIzq")
        {
            Debug.Log("El izquierdo hizo contacto");
            contacto = true;
        }
    }
        
    

}
