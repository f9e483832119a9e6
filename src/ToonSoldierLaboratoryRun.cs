/*
 * Declares a component whose Start and Update do nothing.
 */
using UnityEngine;

public class ToonSoldierLaboratoryRun : MonoBehaviour
{ 
    void Start()
    {
    }

    void Update()
    {
    }
}
