/*
 * Flashes two child lights in turn, switching every 0.2 seconds: one is at intensity 8 while the
 * other is off.
 */
using UnityEngine;
using RacingGameKit.RGKCar.Engines;

public class SirenEffect : MonoBehaviour
{

    #region Transform
    private Transform redLight;
    private Transform blueLight;
    #endregion
    
    private bool flagIsRed = true;
    private float newIntensity = 1.0f;

    // Use this for initialization
    void Start()
    {
        redLight = transform.FindChild("_redLight");
        blueLight = transform.FindChild("_blueLight");

        // The first call runs at once, so red shows from the start; if the "_redLight" or
        // "_blueLight" child is missing, every call throws.
        InvokeRepeating("RedLightRepeat", 0.0f, 0.2f);
    }

    void FixedUpdate()
    {
 
    }

    void RedLightRepeat()
    {
        if (flagIsRed)
        {
            redLight.GetComponent<Light>().intensity = 8;
            blueLight.GetComponent<Light>().intensity = 0;

            flagIsRed = false;
        }
        else
        {
            blueLight.GetComponent<Light>().intensity = 8;
            redLight.GetComponent<Light>().intensity = 0;

            flagIsRed = true;
        }
    }
}
