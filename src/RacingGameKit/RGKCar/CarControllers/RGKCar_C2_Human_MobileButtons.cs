/*
 * Turns on-screen buttons, a steering wheel control or device tilt into steering, throttle and
 * brake flags for a player car on each physics step, then calls Update.
 * Preferences.Instance.PlayerControl chooses the control scheme, while the button handlers only
 * record pressed state for FixedUpdate to read. Start collects the race waypoints, which
 * RecoverCar later uses to put the car back on the track line when the reset input is pressed.
 * After a recovery, the car's child objects move to the "IGNORE" layer, and a countdown in
 * CheckIsCarStuck restores their cached layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RacingGameKit.RGKCar.Engines;
namespace RacingGameKit.RGKCar.CarControllers
{
    /// <summary>
    /// RGKCar Human controller.
    /// </summary>
    [RequireComponent(typeof(RGKCar_Engine))]
    [AddComponentMenu("Racing Game Kit/Vehicle Controllers/RGKCar C2 - Human Controller")]
    public class RGKCar_C2_Human_MobileButtons : RGKCar_C2_ControllerControllerBase
    {
        #region Input Settings
        public TouchDriveManager touchDriveManager;
        /// <summary>
        /// Controls the throttle binding.
        /// </summary>
        public string ControlsThrottleBinding = "Throttle";
        /// <summary>
        /// The controls brake binding.
        /// </summary>
        public string ControlsBrakeBinding = "Brake";
        /// <summary>
        /// The controls steering binding.
        /// </summary>
        public string ControlsSteeringBinding = "Horizontal";
		/// <summary>
		/// The controls handbrake binding.
		/// </summary>
		public string ControlsHandbrakeBinding = "Handbrake";
        /// <summary>
        /// The controls shift up binding.
        /// </summary>
        public string ControlsShiftUpBinding = "ShiftUp";
        /// <summary>
        /// The controls shift down binding.
        /// </summary>
        public string ControlsShiftDownBinding = "ShiftDown";
        /// <summary>
        /// The controls headlights binding.
        /// </summary>
        public string ControlsHeadlightsBinding = "Lights";
        /// <summary>
        /// The controls reset binding.
        /// </summary>
        public string ControlsResetBinding = "ResetVehicle";
        #endregion

        /// <summary>
        /// Parent of the waypoint transforms, taken from the race manager in Start; waypoints holds
        /// its descendants in hierarchy order, without the parent itself.
        /// </summary>
        private GameObject waypointContainer;
        private List<Transform> waypoints;

        protected Race_Manager RaceManager;
        protected Racer_Register RaceRegister;
        private bool IsFirstGearShifted;

        /// <summary>
        /// The Down/Up handlers write these and FixedUpdate reads them; each one stays set across
        /// physics steps until its matching Up handler clears it.
        /// </summary>
        private bool throtleBtnState;
        private bool brakeBtnState;
        private bool reverseBtnState;
        /// <summary>
        /// Holds -1 for left, 1 for right and 0 when released; releasing either side clears it,
        /// even while the other side is still held.
        /// </summary>
        private float turnBtnState;

        private SteeringWheel steeringWheel;
        /// <summary>
        /// Tilt calibration: zeroAc is the acceleration captured by ResetAxes, curAc is the
        /// smoothed offset from it, and sensH scales that offset into the -1 to 1 steering range.
        /// </summary>
        Vector3 zeroAc;
        Vector3 curAc;
        float GetAxisX;
        float sensH = 0.01f;
        float smooth = 0.5f;

        /// <summary>
        /// Sets a static GameManager flag while a collider tagged "AI" overlaps this trigger; the
        /// first exit clears it, even if another AI collider still overlaps.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "AI")
            {
                GameManager.collidedWithTheif = true;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.tag == "AI")
            {
                GameManager.collidedWithTheif = false;
            }
        }

        /// <summary>
        /// Needs scene objects named "_RaceManager" and "GameManager"; if either is missing, Find
        /// returns null and Start throws before base.Start runs.
        /// </summary>
        void Start()
        {
			RaceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
			RaceRegister = transform.GetComponent<Racer_Register>();
            waypointContainer = RaceManager.Waypoints;
            GetWaypoints();
            steeringWheel = GameObject.Find("GameManager").GetComponent<PlayerControlManager>().steeringWheelControls.GetComponent<SteeringWheel>();
            base.Start();
        }

        /// <summary>
        /// Takes the current tilt as neutral, so tilt steering is measured relative to how the
        /// device was held when this ran.
        /// </summary>
        void ResetAxes()
        {
            zeroAc = Input.acceleration;
            curAc = Vector3.zero;
        }

        void ThrottleDown()
        {
            throtleBtnState = true;
        }

        void ThrottleUp()
        {
            throtleBtnState = false;
        }

        void BrakeDown()
        {
            brakeBtnState = true;
        }

        void BrakeUp()
        {
            brakeBtnState = false;
        }

        void LeftDown()
        {
            turnBtnState = -1f;
        }

        void LeftUp()
        {
            turnBtnState = 0f;
        }

        void RightDown()
        {
            turnBtnState = 1f;
        }

        void RightUp()
        {
            turnBtnState = 0f;
        }

        void ReverseDown()
        {
            reverseBtnState = true;
        }

        void ReverseUp()
        {
            reverseBtnState = false;
        }

        void FixedUpdate()
        {
            // Only steering is reset each step; ThrottlePressed and BrakePressed keep their last
            // values unless a branch below sets them.
            steerInput = 0f;

            // Get the device input..
            switch (Preferences.Instance.PlayerControl)
            {
                // Any PlayerControl value other than 1, 2 or 3 leaves steering at 0.
                case 1:
                    steerInput = turnBtnState;
                    break;
                case 2:
                    steerInput = steeringWheel.GetClampedValue();
                    break;
                case 3:
                    // Moves curAc a fraction deltaTime/smooth of the way toward the new tilt
                    // offset; with a 0.02 s step and smooth 0.5, it closes 4% of the gap each
                    // step.
                    curAc = Vector3.Lerp(curAc, Input.acceleration - zeroAc, Time.deltaTime / smooth);
                    // With sensH 0.01, a smoothed x offset of 50 gives steering 0.5, and anything
                    // beyond 100 is clamped to 1.
                    GetAxisX = Mathf.Clamp(curAc.x * sensH, -1f, 1f);
                    steerInput = GetAxisX;
                    break;
              
            }

            // When several buttons are held, throttle wins over brake, and brake wins over
            // reverse.
            if (throtleBtnState)
            {
                if (CarSetup.EngineData.Automatic)
                {
                    // In automatic mode, throttle is sent as brake while CurrentGear is 0 and as
                    // throttle in any other gear.
                    if (CarEngine.CurrentGear == 0)
                    {
                        ThrottlePressed = false;
                        BrakePressed = true;
                    }
                    else
                    {
                        BrakePressed = false;
                        ThrottlePressed = true;
                    }
                }
                else
                {
                    BrakePressed = false;
                    ThrottlePressed = true;
                }
            }
            else if (brakeBtnState)
            {
                ThrottlePressed = false;
                BrakePressed = true;
            }
            else if (reverseBtnState)
            {
                // In automatic mode, reverse mirrors that mapping; with a manual gearbox it sets
                // neither flag, so the previous step's flags stay.
                if (CarSetup.EngineData.Automatic)
                {
                    if (CarEngine.CurrentGear == 0)
                    {
                        ThrottlePressed = true;
                        BrakePressed = false;
                    }
                    else
                    {
                        ThrottlePressed = false;
                        BrakePressed = true;
                    }
                }
            }
            else
            {
                ThrottlePressed = false;
                BrakePressed = false;
            }

            // Runs after the flags are set, so it works with this step's input.
            Update();

            CheckIsCarStuck();
        }
        /// <summary>
        /// Gets the waypoints.
        /// </summary>
        private void GetWaypoints()
        {
            // GetComponentsInChildren includes the container's own transform and all nested
            // descendants in hierarchy order, so the container is filtered out below.
            Transform[] containerTransforms = waypointContainer.GetComponentsInChildren<Transform>();
            waypoints = new List<Transform>();
            foreach (Transform t in containerTransforms)
            {
                if (t != waypointContainer.transform)
                {
                    waypoints.Add(t);
                }
            }
        }

        [HideInInspector]
        public float StuckResetTimer = 0;
        protected void CheckIsCarStuck()
        {

            // The reset input counts only after the racer has started and while it is neither
            // finished nor destroyed.
            if (RaceRegister.IsRacerStarted)
            {
                if ((!RaceRegister.IsRacerFinished && !RaceRegister.IsRacerDestroyed) && (Input.GetButtonDown(ControlsResetBinding)))
                {
                    RecoverCar();
                    Debug.Log("Resetting Player Car");
                }
            }



            if (layerChangeStarted)
            {
                layerChangeForIgnoreProcessor();
            }
        }

        private void RecoverCar()
        {
            // Picks the waypoint nearest the car, then a neighbour: the previous one if the
            // nearest lies ahead of the car (positive local z), otherwise the next one.
            Transform[] waypointArray = waypoints.ToArray();
            Transform ClosestWP = GetClosestWP(waypointArray, transform.position);
            Vector3 closestLocal = transform.InverseTransformPoint(ClosestWP.transform.position);
            int num = 0;
            if (closestLocal.z > 0)
            {
                // The index is found by name, so waypoints that share a name resolve to the first
                // match.
                num = Array.FindIndex<Transform>(waypointArray, tr => tr.name == ClosestWP.name) - 1;
            }
            else
            {
                num = Array.FindIndex<Transform>(waypointArray, tr => tr.name == ClosestWP.name) + 1;
            }

            Vector3 npA;
            // A neighbour index out of range falls back to the first waypoint; for example, if the
            // nearest is index 0 and lies ahead, num is -1 and the car goes to waypoint 0.
            if (num >= 0 && num < waypointArray.Length)
            {
                // Projects the car onto the unbounded line through the two waypoints, so the
                // result can lie beyond either of them.
                npA = NearestPoint(ClosestWP.position, waypointArray[num].position, transform.position);
            }
            else
            {
                npA = waypointArray[0].position;
            }
            Debug.DrawLine(transform.position, npA);

            // Faces the car along the nearest waypoint's forward axis, not along the line between
            // the waypoints.
            transform.rotation = Quaternion.LookRotation(ClosestWP.forward);
            transform.position = npA;

            // Lifts and shifts the car 0.1 units in world space, and zeroes both velocities so no
            // momentum carries over from before the reset.
            transform.position += (Vector3.up * 0.1f);
            transform.position += (Vector3.right * 0.1f);
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            StuckResetTimer = 0;
            // Starts the 7-second countdown and caches the root's current layer, which the
            // children get back when it ends.
            layerChangeTimer = layerChangeTimerValue;
            currentLayerCache = LayerMask.LayerToName(gameObject.layer);
            ChangeLayersRecursively(gameObject.transform, "IGNORE");   // CHange the layer of the Vehcile of "Ignore Raycast"
            layerChangeStarted = true;
        }

        /// <summary>
        /// Recovers the car.
        /// </summary>
        /// <param name="TargetPosition">Target position.</param>
        public void RecoverCar(Transform TargetPosition)
        {
            // Same reset as the waypoint-based overload, but placed at the given transform's
            // position and facing.
            transform.rotation = Quaternion.LookRotation(TargetPosition.forward);
            transform.position = TargetPosition.position;

            transform.position += (Vector3.up * 0.1f);
            transform.position += (Vector3.right * 0.1f);
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            StuckResetTimer = 0;
            layerChangeTimer = layerChangeTimerValue;
            currentLayerCache = LayerMask.LayerToName(gameObject.layer);
            ChangeLayersRecursively(gameObject.transform, "IGNORE");   // CHange the layer of the Vehcile of "Ignore Raycast"
            layerChangeStarted = true;
        }

        /// <summary>
        /// State for the temporary "IGNORE" layer after a recovery: the layer name to restore, the
        /// seconds left, the reset value, and whether the countdown runs.
        /// </summary>
        private string currentLayerCache;
        private float layerChangeTimer;
        private float layerChangeTimerValue = 7;
        private bool layerChangeStarted;
        /// <summary>
        /// Layers the change for ignore processor.
        /// </summary>
        private void layerChangeForIgnoreProcessor()
        {
            // Count Down the Timer
            layerChangeTimer -= Time.deltaTime;

            // Do The Layer Switch
            if (layerChangeTimer <= 0)
            {
                // layerChangeStarted is never cleared, so after the first restore the timer keeps
                // rewinding and the cached layer is reapplied every 7 seconds.
                ChangeLayersRecursively(gameObject.transform, currentLayerCache);
                layerChangeTimer = layerChangeTimerValue;
            }
        }

        /// <summary>
        /// Changes the layers recursively.
        /// </summary>
        /// <param name="trans">Trans.</param>
        /// <param name="LayerName">Layer name.</param>
        private void ChangeLayersRecursively(Transform trans, string LayerName)
        {
            // Only descendants change, and the root keeps its layer; restoring from
            // currentLayerCache therefore puts every descendant on the root's layer, even ones
            // that started on another layer.
            for (var i = 0; i < trans.childCount; i++)
            {
                trans.GetChild(i).gameObject.layer = LayerMask.NameToLayer(LayerName);
                ChangeLayersRecursively(trans.GetChild(i), LayerName);
            }
        }

        /// <summary>
        /// Gets the closest WP.
        /// </summary>
        /// <returns>The closest WP.</returns>
        /// <param name="DPs">DP.</param>
        private Transform GetClosestWP(Transform[] DPs, Vector3 myPosition)
        {
            // Returns null for an empty array; when two distances are equal, the first waypoint in
            // array order is kept.
            Transform closest = null;
            float minDist = Mathf.Infinity;
            foreach (Transform t in DPs)
            {
                float dist = Vector3.Distance(t.position, myPosition);
                if (dist < minDist)
                {
                    closest = t;
                    minDist = dist;
                }
            }
            return closest;
        }

        /// <summary>
        /// Nearests the point.
        /// /// These two methods are used to determine the closest point on the trackline, when the car is off the trackline.  
        /// Aids with the recovery in reset required to the trackline after an off.
        /// </summary>
        /// <returns>The point.</returns>
        /// <param name="lineStart">Line start.</param>
        /// <param name="lineEnd">Line end.</param>
        /// <param name="point">Point.</param>
        public static Vector3 NearestPoint(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
        {
            // Dividing by the direction's dot with itself has no effect, since a normalized vector
            // gives 1; for example, start (0,0,0), end (10,0,0) and point (3,5,0) give (3,0,0). If
            // start equals end, Normalize returns zero and the result is lineStart.
            var lineDirection = Vector3.Normalize(lineEnd - lineStart);
            var closestPoint = Vector3.Dot((point - lineStart), lineDirection) / Vector3.Dot(lineDirection, lineDirection);
            return lineStart + (closestPoint * lineDirection);
        }

        /// <summary>
        /// Nearests the point strict.
        /// These two methods are used to determine the closest point on the trackline, when the car is off the trackline.  
        /// Aids with the recovery in reset required to the trackline after an off.
        /// </summary>
        /// <returns>The point strict.</returns>
        /// <param name="lineStart">Line start.</param>
        /// <param name="lineEnd">Line end.</param>
        /// <param name="point">Point.</param>
        public static Vector3 NearestPointStrict(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
        {
            // Same projection, clamped to the segment: with start (0,0,0) and end (10,0,0), point
            // (15,2,0) gives (10,0,0) and point (-4,1,0) gives the start.
            var fullDirection = lineEnd - lineStart;
            var lineDirection = Vector3.Normalize(fullDirection);
            var closestPoint = Vector3.Dot((point - lineStart), lineDirection) / Vector3.Dot(lineDirection, lineDirection);
            return lineStart + (Mathf.Clamp(closestPoint, 0.0f, Vector3.Magnitude(fullDirection)) * lineDirection);
        }
    }
}
