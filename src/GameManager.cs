/*
 * Runs one chase level. It reads saved upgrades from Preferences to tune the player's car and the
 * AI chase car. It drains fuel on a timer, and drains the health slider while the static collision
 * flag is set. It shows the game-over, win and pause dialogs by sliding them in with iTween. A win
 * advances the saved level and the city unlocks, and the dialog methods restore time scale and
 * audio before loading a scene. Start must run first, since LateStart and FixedUpdate use the
 * objects it finds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using RacingGameKit.RGKCar;
using RacingGameKit.Racers;


public class GameManager : MonoBehaviour {

    GameObject throtlebtn;
    GameObject leftbtn;
    GameObject rightbtn;
    GameObject reversebtn;
    GameObject targetPlayer;
    GameObject chaseCar;
    GameObject speed;
    Slider sliderHealth;
    Slider sliderFuel;
    public int levelsCountInCity;
    /// <summary>
    /// Never set to true in this class; Start resets it because a static value survives scene
    /// reloads.
    /// </summary>
    public static bool collidedWithTheif = false;
    /// <summary>
    /// Guards the win sequence in FixedUpdate so it runs once per scene.
    /// </summary>
    private bool fireOnce = true;
    int camIndex = -1;
    /// <summary>
    /// Level at scene start; Retry writes it back because a win increments the saved level.
    /// </summary>
    int currentLevel;
	GameObject panelCityBUnlocked;


    void Start() {
        collidedWithTheif = false;
        currentLevel = Preferences.Instance.Level;
        throtlebtn = GameObject.Find("throttle");
        leftbtn = GameObject.Find("left");
        rightbtn = GameObject.Find("right");
        reversebtn = GameObject.Find("reverse");
        speed = GameObject.Find("_speed");

        sliderHealth = GameObject.Find("sliderHealth").GetComponent<Slider>();
        sliderHealth.value = sliderHealth.maxValue;
        sliderFuel = GameObject.Find("sliderFuel").GetComponent<Slider>();
        sliderFuel.value = sliderFuel.maxValue;

        // LateStart runs 0.1 s later and looks up the spawned cars by name, so they must exist by
        // then or the setup calls hit a null object.
        Invoke("LateStart", 0.1f);

        // Fuel drops by one each second, starting after 0.5 s.
        InvokeRepeating("FuelCountDown", 0.5f, 1.0f);

		// Found before being hidden, since GameObject.Find does not return inactive objects.
		panelCityBUnlocked = GameObject.Find ("PanelCityBUnlocked");
		panelCityBUnlocked.SetActive (false);

		GSSdk.Instance.LogScreen ("Play City 0" + Preferences.Instance.City + "Level 0" + Preferences.Instance.Level);
    }

    void LateStart() {
        Debug.Log("Its Late start of gameManager");
        targetPlayer = GameObject.Find("Player(Clone)");
        chaseCar = GameObject.Find("Chase_Car_AI(Clone)");
        Debug.Log(targetPlayer);
        BrakeSetup();
        SteeringSetup(targetPlayer);
        EngineSetup(targetPlayer);
        ChaseCarSetUp();

        // Each touch button is pointed at the player car only if it was found in Start.
        if (throtlebtn)
            throtlebtn.GetComponent<tk2dButton>().targetObject = targetPlayer;
        if (leftbtn)
            leftbtn.GetComponent<tk2dButton>().targetObject = targetPlayer;
        if (rightbtn)
            rightbtn.GetComponent<tk2dButton>().targetObject = targetPlayer;
        if (reversebtn)
            reversebtn.GetComponent<tk2dButton>().targetObject = targetPlayer;
    }

    /// <summary>
    /// Rear brake is 1.5 times and handbrake 3 times the saved Brake value; wheel inertia grows
    /// with level, e.g. Level 3 gives 13 + 6 = 19.
    /// </summary>
    void BrakeSetup() {
        targetPlayer.GetComponent<RGKCar_Setup>().WheelData.FrontBrakeTorque = Preferences.Instance.Brake;
        targetPlayer.GetComponent<RGKCar_Setup>().WheelData.RearBrakeTorque = Preferences.Instance.Brake * 1.5f;
        targetPlayer.GetComponent<RGKCar_Setup>().WheelData.HandBrakeTorque = Preferences.Instance.Brake * 3.0f;
        targetPlayer.GetComponent<RGKCar_Setup>().WheelData.WheelInteria = 13 + Preferences.Instance.Level * 2;
    }

    /// <summary>
    /// The Steering value sets the max steering angle and, divided by 50, a grip bonus: Steering 30
    /// gives 0.6, so front grip 1.8, front and rear side grip 2.0, rear grip 1.3.
    /// </summary>
    void SteeringSetup(GameObject target) {
        float temp = Preferences.Instance.Steering;
        temp = temp / 50;
        target.GetComponent<RGKCar_Setup>().WheelData.FrontWheelGrip = 1.2f + temp;
        target.GetComponent<RGKCar_Setup>().WheelData.FrontWheelSideGrip = 1.2f + temp + 0.2f;
        target.GetComponent<RGKCar_Setup>().WheelData.RearWheelGrip = 0.6f + temp + 0.1f;
        target.GetComponent<RGKCar_Setup>().WheelData.RearWheelSideGrip = 1.2f + temp + 0.2f;
        target.GetComponent<RGKCar_Setup>().WheelData.MaxSteeringAngle = Preferences.Instance.Steering;
    }

    /// <summary>
    /// The math is integer before the square root: Engine 90 gives 90 * 5252 / 9 = 52520, sqrt
    /// about 229.2, so max torque is 229 at 229 * 9 = 2061 rpm; the raw Engine value becomes max
    /// power.
    /// </summary>
    void EngineSetup(GameObject target) {
        int TorqueKw = (int)Preferences.Instance.Engine;
        float TorqueNm = TorqueKw * 5252 / 9;
        TorqueNm = Mathf.Sqrt(TorqueNm);
        int engiineTorque = (int)TorqueNm;
        int rpm = (int)TorqueNm * 9;
        target.GetComponent<RGKCar_Setup>().EngineData.EngineMaxTorque = engiineTorque;
        target.GetComponent<RGKCar_Setup>().EngineData.EngineTorqueRPM = rpm;
        target.GetComponent<RGKCar_Setup>().EngineData.EngineMaxPowerKw = Preferences.Instance.Engine;
    }


    void FuelCountDown() {
        sliderFuel.value--;
        // At 2 or below the game-over dialog slides in, and its completion callback pauseComplete
        // freezes time.
        if (sliderFuel.value <= 2.0f) {
            iTween.MoveTo(GameObject.Find("_dial_gameOver"), iTween.Hash("x", 0, "easeType", "easeInOutExpo", "oncomplete",
                "pauseComplete", "oncompletetarget", gameObject));
        }
    }



    void FixedUpdate() {

        // Checked every physics step, so Pause is called on each step while the key is held.
        if (Input.GetKey(KeyCode.Escape)) {
            Pause();

        }


        if (collidedWithTheif && sliderHealth.value > 0.0f) {
            Debug.Log(" Collided with theif : " + collidedWithTheif);

            // Health drops by one per physics step while the flag stays set.
            sliderHealth.value--;
        }



        // On a win, the chase car's AI and setup are disabled, it is braked, and the camera
        // switches to follow it.
        if (sliderHealth.value <= 2.0f && fireOnce) {
            chaseCar.GetComponent<RGKCar_Setup>().enabled = false;
            chaseCar.GetComponent<RGK_Racer_Pro_AI>().enabled = false;
            chaseCar.GetComponent<RGKCar_Engine>().throttle = 0;
            chaseCar.GetComponent<RGKCar_Engine>().brake = 1;

            GameObject.Find("_camera_chase_car").GetComponent<SmoothFollow>().target = chaseCar.transform;
            GameObject.Find("_GameCamera").camera.enabled = false;
            GameObject.Find("_camera_chase_car").camera.enabled = true;

            Transform fire = chaseCar.transform.FindChild("Fire");
            foreach (Transform fi in fire) {
                Debug.Log("fire fire");
                fire.gameObject.GetComponent<ParticleSystem>().Play();
            }

            // Clearing both flags stops further health loss and keeps this block from running
            // again.
            fireOnce = false;
            collidedWithTheif = false;

            // Progress only advances while the current level is below the city's level count,
            // which LevelManager sets.
            if (Preferences.Instance.Level < levelsCountInCity) {
                if (Preferences.Instance.City == 1) {
                    // The unlock counter rises only when the player wins the highest unlocked
                    // level, and never past 8.
                    if (Preferences.Instance.UnlockCityA < 8 && Preferences.Instance.Level == Preferences.Instance.UnlockCityA)
                        Preferences.Instance.UnlockCityA++;

					// Whenever the counter equals 7 after a city 1 win, the City B panel shows and
					// CityBState is set to 1.
					if(Preferences.Instance.UnlockCityA ==7)
					{
                        Debug.Log("Congratulations City B now available");
						panelCityBUnlocked.SetActive(true);
                        Preferences.Instance.CityBState = 1;
					}
                }
                else if (Preferences.Instance.City == 2) {
                    if (Preferences.Instance.UnlockCityB < 8 && Preferences.Instance.Level == Preferences.Instance.UnlockCityB)
                        Preferences.Instance.UnlockCityB++;
                }
                Preferences.Instance.Level = Preferences.Instance.Level + 1;
            }


            // The win dialog slides in 3 seconds later, and its completion also calls
            // pauseComplete.
            StartCoroutine(WaitGameOver());


            // Adds 500 to the saved score but displays only this level's 500.
            Preferences.Instance.Score += 500;
            GameObject.Find("_score").GetComponent<tk2dTextMesh>().text = "" + 500;
        }


        if (targetPlayer)
        {
        }

    }

    IEnumerator WaitGameOver() {
        yield return new WaitForSeconds(3);
        iTween.MoveTo(GameObject.Find("_dial_win"), iTween.Hash("x", 0, "easeType", "easeInOutExpo", "oncomplete",
            "pauseComplete", "oncompletetarget", gameObject));

    }


    void ChaseCarSetUp() {
        // Chase car stats come from the UpgradesUI tables at index Level - 1, so Level must be at
        // least 1 and within the tables; the formulas match the player's, except rear wheel grip
        // starts from 1.2 rather than 0.6.
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.FrontBrakeTorque = UpgradesUI.brake[(Preferences.Instance.Level - 1)];
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.RearBrakeTorque = UpgradesUI.brake[(Preferences.Instance.Level - 1)] * 1.5f;
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.HandBrakeTorque = UpgradesUI.brake[(Preferences.Instance.Level - 1)] * 3.0f;
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.WheelInteria = 13 + Preferences.Instance.Level * 2;

        float temp = UpgradesUI.steering[(Preferences.Instance.Level - 1)];
        temp = temp / 50;

        chaseCar.GetComponent<RGKCar_Setup>().WheelData.FrontWheelGrip = 1.2f + temp;
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.FrontWheelSideGrip = 1.2f + temp + 0.2f;
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.RearWheelGrip = 1.2f + temp + 0.1f;
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.RearWheelSideGrip = 1.2f + temp + 0.2f;
        chaseCar.GetComponent<RGKCar_Setup>().WheelData.MaxSteeringAngle = UpgradesUI.steering[(Preferences.Instance.Level - 1)];

        int TorqueKw = (int)UpgradesUI.engine[(Preferences.Instance.Level - 1)];
        // temp is reused here; the product is still integer division before the square root.
        temp = TorqueKw * 5252 / 9;
        temp = Mathf.Sqrt(temp);
        int engiineTorque = (int)temp;
        int rpm = (int)temp * 9;

        chaseCar.GetComponent<RGKCar_Setup>().EngineData.EngineMaxTorque = engiineTorque;
        chaseCar.GetComponent<RGKCar_Setup>().EngineData.EngineTorqueRPM = rpm;
        chaseCar.GetComponent<RGKCar_Setup>().EngineData.EngineMaxPowerKw = UpgradesUI.engine[(Preferences.Instance.Level - 1)];
    }


    /// <summary>
    /// Slides the pause dialog to x = 0, and pauseComplete then stops time and audio.
    /// </summary>
    void Pause() {
        iTween.MoveTo(GameObject.Find("_dial_paused"), iTween.Hash("x", 0, "easeType", "easeInOutExpo", "oncomplete",
            "pauseComplete", "oncompletetarget", gameObject));
    }

    void pauseComplete() {
        Time.timeScale = 0;
        AudioListener.pause = true;
    }

    void Continue() {
        Time.timeScale = 1;
        AudioListener.pause = false;
        // Time and audio are restored before the dialog slides back out to x = -15.
        iTween.MoveTo(GameObject.Find("_dial_paused"), iTween.Hash("x", -15));
    }

    void Retry() {
        // Undoes the level increment from a win so the same level is replayed.
        Preferences.Instance.Level = currentLevel;
        Time.timeScale = 1;
        AudioListener.pause = false;
        CanvasMenu.StartDialog();
        Application.LoadLevel("GamePlay");

        
    }

    void MainMenu() {
        Time.timeScale = 1;
        AudioListener.pause = false;
        CanvasMenu.StartDialog();
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Relies on the level a win has already incremented; level 8 of city 1 rolls over to city 2,
    /// level 1, before the current scene reloads.
    /// </summary>
    void NextLevel() {
        Time.timeScale = 1;
        AudioListener.pause = false;
        CanvasMenu.StartDialog();
        //go to next city
        if( Preferences.Instance.City == 1 && Preferences.Instance.Level == 8)
        {
            Preferences.Instance.City = 2;
            Preferences.Instance.Level = 1;
        }
        Application.LoadLevel(Application.loadedLevel);
    }



    /// <summary>
    /// Leaves camIndex alone within -1 to 2 and resets it to 0 otherwise; no camera is changed
    /// here.
    /// </summary>
    void ChangeCamera() {
        if (camIndex <= 2 && camIndex >= -1) {
        }
        else {
            camIndex = 0;
        }
    }

	public void OkPanelCityBUnlocked()
	{
		// Public handler that hides the City B unlocked panel shown on a win.
		panelCityBUnlocked.SetActive (false);
	}

}
