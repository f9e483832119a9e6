/*
 * Turns this object about Y at rotationSpeed degrees per second while A or D is held; holding both
 * keys cancels out.
 */
using UnityEngine;

public class RotateVFX : MonoBehaviour
{
    public float rotationSpeed = 90f;

    void Update()
    {

        if (Input.GetKey(KeyCode.A))
        {
            transform.Rotate(0, -rotationSpeed * Time.deltaTime, 0); 
        }

        if (Input.GetKey(KeyCode.D))
        {
            transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
        }
    }
}
