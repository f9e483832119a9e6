/*
 * Spins a mini DNA model about its forward and up axes. Start picks a whole-number speed from 5 to
 * 14, and the up axis turns 1.2 times faster, so a speed of 10 gives 10 and 12 degrees per second.
 */
using UnityEngine;

public class MiniDNARotation : MonoBehaviour
{
    [SerializeField] float rotationSpeed;
    void Start()
    {
        rotationSpeed = Random.Range(5, 15);
    }
    void Update()
    {
        RotateDNA();
    }
    private void RotateDNA()
    {
        transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
        transform.Rotate(Vector3.up, (rotationSpeed * 1.2f) * Time.deltaTime);

    }    
}
