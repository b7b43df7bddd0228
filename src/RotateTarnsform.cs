/*
 * Spins the object around its local Z axis at rotateSpeed per second and bobs it along local Z on
 * a sine wave.
 */
using UnityEngine;

public class RotateTarnsform : MonoBehaviour
{
    public float rotateSpeed = 100;
    public float upAndDownSpeed = 1;
    public float upAndDownAmplitude = 0.1f;
    void Update()
    {
        transform.Rotate(0,0,Time.deltaTime*rotateSpeed);
        // Local X and Y are forced to zero, so the object stays on its parent's Z axis.
        transform.localPosition = new Vector3(0, 0, Mathf.Sin(Time.time * upAndDownSpeed) * upAndDownAmplitude);
    }
}
