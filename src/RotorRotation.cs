/*
 * Spins two rotor objects every frame about their own axes: the tail rotor about local X and the
 * top rotor about local Y, at rotationSpeed degrees per second.
 */
using UnityEngine;

public class RotorRotation : MonoBehaviour
{
    public GameObject TailRotor;
    public GameObject TopRotor;
    public float rotationSpeed;

    Vector3 rotationX = Vector3.right;
    Vector3 rotationY = Vector3.up;

    void Update()
    {
        RotateRotor();
        
    }

    private void RotateRotor()
    {
        // Вращаем винты вокруг своих осей
        TailRotor.transform.Rotate(rotationX, rotationSpeed * Time.deltaTime, Space.Self);
        TopRotor.transform.Rotate(rotationY, rotationSpeed * Time.deltaTime, Space.Self);
    }
}
