// Stand-in for the racing kit (not served by any package registry): the setup and engine data that
// the scripts write, the controller base that hands inputs to the engine, and the race manager that
// spawns the racers. No car physics or AI driving: the host's "move" command places a car.
using UnityEngine;

namespace RacingGameKit.RGKCar.Engines
{
    public struct EngineSetup
    {
        public float EngineMaxTorque, EngineTorqueRPM, EngineMaxPowerKw;
        public bool Automatic;
    }
}

namespace RacingGameKit.RGKCar
{
    using RacingGameKit.RGKCar.Engines;

    public struct WheelSetup
    {
        public float FrontBrakeTorque, RearBrakeTorque, HandBrakeTorque, WheelInteria;
        public float FrontWheelGrip, FrontWheelSideGrip, RearWheelGrip, RearWheelSideGrip, MaxSteeringAngle;
    }

    public class RGKCar_Setup : MonoBehaviour
    {
        public WheelSetup WheelData;
        public EngineSetup EngineData = new EngineSetup { Automatic = true };

        public override string ToString()
        {
            var w = WheelData;
            var e = EngineData;
            return base.ToString() + $" brakes={w.FrontBrakeTorque}/{w.RearBrakeTorque}/{w.HandBrakeTorque} inertia={w.WheelInteria}" +
                $" grip={w.FrontWheelGrip}/{w.FrontWheelSideGrip}/{w.RearWheelGrip}/{w.RearWheelSideGrip} steering={w.MaxSteeringAngle}" +
                $" torque={e.EngineMaxTorque} rpm={e.EngineTorqueRPM} kW={e.EngineMaxPowerKw}";
        }
    }

    public class RGKCar_Engine : MonoBehaviour
    {
        public float throttle, brake, steer;
        /// <summary>Gear 0 is reverse.</summary>
        public int CurrentGear = 1;
        public override string ToString() => $"RGKCar_Engine throttle={throttle} brake={brake} steer={steer} gear={CurrentGear}";
    }
}

namespace RacingGameKit.RGKCar.CarControllers
{
    public class RGKCar_C2_ControllerControllerBase : MonoBehaviour
    {
        public float steerInput;
        public bool ThrottlePressed, BrakePressed;
        public RGKCar_Setup CarSetup;
        public RGKCar_Engine CarEngine;

        protected void Start()
        {
            CarSetup = GetComponent<RGKCar_Setup>();
            CarEngine = GetComponent<RGKCar_Engine>();
        }

        protected void Update()
        {
            CarEngine.throttle = ThrottlePressed ? 1 : 0;
            CarEngine.brake = BrakePressed ? 1 : 0;
            CarEngine.steer = steerInput;
        }
    }
}

namespace RacingGameKit.Racers
{
    public class RGK_Racer_Pro_AI : MonoBehaviour { }
}

namespace RacingGameKit
{
    public class Racer_Register : MonoBehaviour
    {
        public bool IsRacerStarted, IsRacerFinished, IsRacerDestroyed;
        public override string ToString() => $"Racer_Register started={IsRacerStarted} finished={IsRacerFinished} destroyed={IsRacerDestroyed}";
    }

    public class Race_Manager : MonoBehaviour
    {
        public GameObject Waypoints;
        public GameObject AIRacerPrefab;

        /// <summary>Spawns the player's chosen car from the PlayerCarManager beside this, and the thief.</summary>
        void Start()
        {
            StartRacer(Instantiate(GetComponent<PlayerCarManager>().PlayerCars[Preferences.Instance.PlayerCar]));
            StartRacer(Instantiate(AIRacerPrefab));
        }

        static void StartRacer(GameObject racer) => racer.GetComponent<Racer_Register>().IsRacerStarted = true;
    }
}
