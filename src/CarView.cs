/*
 * Turns the object about the world vertical axis from horizontal input while keeping a fixed
 * 10-degree pitch.
 */
using UnityEngine;

public class CarView : MonoBehaviour
{
    public float smooth = 2F;
    public float tiltAngle = 30F;

    void Update1()
    {
        float tiltAroundZ = Input.GetAxis("Horizontal") * tiltAngle;
        float tiltAroundX = Input.GetAxis("Vertical") * tiltAngle;
      
        Quaternion target = Quaternion.Euler(tiltAroundX, 0, tiltAroundZ);
        transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * smooth);
    }

    public float yRotation = 5f;
    void Update()
    {
        // The axis value is added once per frame, so holding full right input adds one degree
        // every frame.
        yRotation += Input.GetAxis("Horizontal");       

        transform.eulerAngles = new Vector3(10f, yRotation, 0);
    }
}
