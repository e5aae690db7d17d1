/*
 * Copies the main camera's forward each LateUpdate, after all Updates.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private void LateUpdate()
    {
        transform.forward = Camera.main.transform.forward;
    }
}
