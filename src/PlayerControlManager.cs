/*
 * In Awake, shows the touch buttons when the saved control setting is 1 and the steering wheel
 * when it is 2; any other value leaves both objects as they are.
 */
using UnityEngine;

public class PlayerControlManager : MonoBehaviour {

    public GameObject touchButtonControls;
    public GameObject steeringWheelControls;

	// Use this for initialization
	void Awake () {
        if (Preferences.Instance.PlayerControl == 1)
        {
            touchButtonControls.SetActive(true);
            steeringWheelControls.SetActive(false);
        }
        else if (Preferences.Instance.PlayerControl == 2)
        {
            touchButtonControls.SetActive(false);
            steeringWheelControls.SetActive(true);
        }
       
	}
	
}
