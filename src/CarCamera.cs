/*
 * Keeps the camera at a fixed height and a fixed z offset from the car, always at x 0; LateUpdate
 * runs after the car has moved that frame.
 */
using UnityEngine;

public class CarCamera : MonoBehaviour {
    public float followY;
    public float followZ;
    public Transform theCar;

    void LateUpdate()
    {
        transform.position = new Vector3(0f, followY, theCar.position.z + followZ);
    }
}
