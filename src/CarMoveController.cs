/*
 * Moves the car along one of several paths built from Bezier points and spins its wheels to match
 * its speed. activePath picks the path. Awake builds one CarPath per point array. Each frame,
 * Update asks the active path for the waypoint at speed times frame time, then moves and turns the
 * car there and applies zone and tap acceleration. When the path returns no waypoint, Update
 * places or rotates the car, sets GameController's state for the next step and clears activePath
 * to None. Acceleration zones the car enters set the state and multiplier that
 * GetCurrentAcceleration reads each frame.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using System.Collections;
using System.Linq;
using UnityEngine;

public class CarMoveController : MonoBehaviour
{
    /// <summary>
    /// Found by a scene search on first use of Instance, then cached.
    /// </summary>
    private static CarMoveController _instance;

    public BezierPoint[] racePoints;
    private CarPath _racePath;

    public BezierPoint[] driveToRacetrackPoints;
    private CarPath _driveToRacetrackPath;

    public BezierPoint[] driveFromRacetrackPoints;
    private CarPath _driveFromRacetrackPath;

    public BezierPoint[] driveToPaintPoints;
    private CarPath _driveToPaintPath;

    public BezierPoint[] driveFromPaintPoints;
    private CarPath _driveFromPaintPath;

    public BezierPoint[] driveToDynoPoints;
    private CarPath _driveToDynoPath;

    public BezierPoint[] driveFromDynoPoints;
    private CarPath _driveFromDynoPath;

    /// <summary>
    /// Selects the path Update advances. None stops both movement and wheel spin.
    /// </summary>
    private ActivePath _activePath;
    public float garageRotation = 180;
    public int curvePointCount;
    public int resolution;
    public float speed;
    public float maxSpeed;
    public float maxAcceleration, maxDeceleration;
    public bool canDrive = true;

    public GameObject FRWheel, FLWheel, RRWheel, RLWheel;
    public GameObject platform;
    public float rotationSpeed;
    /// <summary>
    /// Wheel radius in world units. Awake turns it into wheelCircumference for SpinWheels.
    /// </summary>
    float wheelRadius = 5.0f;
    public int lapsToMake;
    int _lap;
    public bool gettingBack;
    /// <summary>
    /// Set when the car enters an AccelerationZone and kept until it enters the next one. It
    /// decides whether speed rises, falls or stays the same.
    /// </summary>
    public AccelerationState currentAccelerationState;
    float currentAccelerationMultiplier;
    /// <summary>
    /// Set to 3 by a race tap. It is added once to speed on the next moving frame, then cleared.
    /// </summary>
    float tapAcceleration;
    public ActivePath activePath
    {
        get
        {
            return _activePath;
        }
        // Any value other than None plays acceleration particles. Only the paint and dyno paths
        // are rewound here, so each trip along them starts from the beginning. The race and
        // racetrack paths keep their current distance.
        set
        {
            if (value != ActivePath.None)
            {
                ParticlesController.Instance.PlayCarAccelerationParticles();
            }
            if (value == ActivePath.DriveToPaintPath)
            {
                _driveToPaintPath.ResetDistance();
            }
            else if (value == ActivePath.DriveFromPaintPath)
            {
                _driveFromPaintPath.ResetDistance();
            }
            else if (value == ActivePath.DriveToDynoPath)
            {
                _driveToDynoPath.ResetDistance();
            }
            else if (value == ActivePath.DriveFromDynoPath)
            {
                _driveFromDynoPath.ResetDistance();
            }
            _activePath = value;
        }
    }

    public int Lap
    {
        get
        {
            return _lap;
        }
        // Reaching lapsToMake ends the race: the timer stops, the state moves to DriveFromRace and
        // the lap count returns to 0. So Lap never holds lapsToMake.
        set
        {
            if (value == lapsToMake)
            {
                GameController.Instance.StopTimer();
                GameController.Instance.gameState = GameState.DriveFromRace;
                _lap = 0;
            }
            else
            {
                _lap = value;
            }
        }
    }
    /// <summary>
    /// One lap's length (the last waypoint's cumulative distance) times the number of laps.
    /// Example: a lap of 1000 with 3 laps gives 3000.
    /// </summary>
    public float TotalRaceDistance
    {
        get
        {
            return lapsToMake * _racePath.waypoints.Last().distance;
        }
    }
    /// <summary>
    /// Completed laps plus the distance into the current lap. With a lap of 1000, Lap 1 and 250
    /// into the lap, it gives 1250.
    /// </summary>
    public float CurrentDistance
    {
        get
        {
            return Lap * _racePath.waypoints.Last().distance + _racePath.currentDistance;
        }
    }

    public static CarMoveController Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(CarMoveController)) as CarMoveController;
            }

            return _instance;
        }
    }

    void Awake()
    {
        // Must be set before any SpinWheels call, because SpinWheels divides by it.
        wheelCircumference = 2 * Mathf.PI * wheelRadius;
        TouchControl.Instance.OnTouch += OnTouch;
        _racePath = new CarPath(curvePointCount, resolution, racePoints);
        _driveToRacetrackPath = new CarPath(curvePointCount, resolution, driveToRacetrackPoints);
        _driveFromRacetrackPath = new CarPath(curvePointCount, resolution, driveFromRacetrackPoints);
        _driveToPaintPath = new CarPath(curvePointCount, resolution, driveToPaintPoints);
        // The from-paint and from-dyno arrays pass through CustReverse before the path is built,
        // unlike the other arrays.
        _driveFromPaintPath = new CarPath(curvePointCount, resolution, driveFromPaintPoints.CustReverse());
        _driveToDynoPath = new CarPath(curvePointCount, resolution, driveToDynoPoints);
        _driveFromDynoPath = new CarPath(curvePointCount, resolution, driveFromDynoPoints.CustReverse());
        // Goes through the setter; because the value is None, no particles play at start.
        activePath = ActivePath.None;
    }

    /// <summary>
    /// Taps only matter on the race path; they are ignored on every other path.
    /// </summary>
    void OnTouch(GameObject g, Vector2 coordinates)
    {
        if (activePath == ActivePath.RacePath)
        {
            tapAcceleration = 3f;
            ParticlesController.Instance.PlayExhaustAccelerationParticles();
        }
    }

    /// <summary>
    /// Copies the entered zone's state and multiplier. Both stay in force until the car enters
    /// another zone.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        AccelerationZone az = other.GetComponent<AccelerationZone>();
        currentAccelerationState = az.accelerationState;
        currentAccelerationMultiplier = az.accelerationMultiplier;
    }

    /// <summary>
    /// Stops whichever Rotate coroutine was started last, including the endless spin at the paint
    /// point.
    /// </summary>
    public void StopRotating()
    {
        if (lastRoutine != null)
        {
            StopCoroutine(lastRoutine);
        }
    }

    Coroutine lastRoutine;
    /// <summary>
    /// gettingBack stays true until a from-paint or from-dyno drive finishes. PrepareToRace in
    /// GameController waits on it.
    /// </summary>
    public void RotateBack(float duration)
    {
        gettingBack = true;
        lastRoutine = StartCoroutine(Rotate(garageRotation, duration, true));
    }

    float wheelCircumference;

    /// <summary>
    /// A negative s means use the current speed. Rotation in degrees is distance over circumference
    /// times 360. For example, speed 100, dt 0.02 and circumference about 31.4 give about 22.9
    /// degrees.
    /// </summary>
    public void SpinWheels(float s = -1)
    {
        Vector3 rot = new Vector3(((s < 0) ? speed : s) * Time.deltaTime / wheelCircumference * 360, 0.0f, 0.0f);
        FRWheel.transform.Rotate(rot);
        RLWheel.transform.Rotate(rot);
        RRWheel.transform.Rotate(rot);
        FLWheel.transform.Rotate(rot);
    }
    void Update()
    {
        if (activePath != ActivePath.None )
        {
            SpinWheels();

            // Stays a fresh Waypoint only if activePath matches none of the branches below.
            Waypoint wp = new Waypoint();
            if (activePath == ActivePath.DriveToRacetrackPath)
            {
                wp = _driveToRacetrackPath.GetNextPointAtDistance(speed * Time.deltaTime );
            }
            else if (activePath == ActivePath.RacePath)
            {
                // The race path is the only one asked with the second argument set to true.
                wp = _racePath.GetNextPointAtDistance(speed * Time.deltaTime , true);
            }
            else if (activePath == ActivePath.DriveFromRacePath)
            {
                wp = _driveFromRacetrackPath.GetNextPointAtDistance(speed * Time.deltaTime );
            }
            else if (activePath == ActivePath.DriveToPaintPath)
            {
                wp = _driveToPaintPath.GetNextPointAtDistance(speed * Time.deltaTime );
            }
            else if (activePath == ActivePath.DriveFromPaintPath)
            {
                wp = _driveFromPaintPath.GetNextPointAtDistance(speed * Time.deltaTime );
            }
            else if (activePath == ActivePath.DriveToDynoPath)
            {
                wp = _driveToDynoPath.GetNextPointAtDistance(speed * Time.deltaTime );
            }
            else if (activePath == ActivePath.DriveFromDynoPath)
            {
                wp = _driveFromDynoPath.GetNextPointAtDistance(speed * Time.deltaTime );
            }

            // A null waypoint marks the end of the active path: speed drops to 0 and the end
            // branch for that path runs.
            if (wp == null)
            {
                speed = 0;
                #region - End Stuff -

                if (activePath == ActivePath.DriveToRacetrackPath)
                {
                    GameController.Instance.gameState = GameState.CountdownToRace;
                }
                else if (activePath == ActivePath.DriveToPaintPath)
                {
                    // Snaps the car to the last to-paint point, then spins car and platform
                    // endlessly until StopRotating is called.
                    transform.position = driveToPaintPoints[driveToPaintPoints.Length - 1].transform.position;
                    GameController.Instance.gameState = GameState.None;

                    StopRotating();
                    lastRoutine = StartCoroutine(Rotate(-1));
                }
                else if (activePath == ActivePath.DriveFromPaintPath)
                {
                    // Places the car at the first to-paint point and turns it to garageRotation.
                    transform.position = driveToPaintPoints[0].transform.position;
                    GameController.Instance.gameState = GameState.None;
                    StopRotating();
                    lastRoutine = StartCoroutine(Rotate(garageRotation));
                    gettingBack = false;
                }
                else if (activePath == ActivePath.DriveToDynoPath)
                {
                    transform.position = driveToDynoPoints[driveToDynoPoints.Length - 1].transform.position;
                    // The car ends the dyno trip facing rotation zero.
                    transform.rotation = Quaternion.Euler(Vector3.zero);
                    GameController.Instance.gameState = GameState.None;
                }
                else if (activePath == ActivePath.DriveFromDynoPath)
                {
                    transform.position = driveToDynoPoints[0].transform.position;
                    GameController.Instance.gameState = GameState.None;
                    StopRotating();
                    lastRoutine = StartCoroutine(Rotate(garageRotation));
                    gettingBack = false;
                }
                else if (activePath == ActivePath.DriveFromRacePath)
                {
                    GameController.Instance.gameState = GameState.None;

                    StopRotating();
                    lastRoutine = StartCoroutine(Rotate(garageRotation));
                }
                #endregion
                // Clearing activePath stops Update from moving the car until a state change
                // assigns a new path.
                activePath = ActivePath.None;
            }
            else
            {
                // Near the dyno end the car holds rotation zero instead of looking at the target.
                // This applies once at most a tenth of the waypoints lie at or beyond the current
                // one, for example 5 of 50.
                if(activePath == ActivePath.DriveToDynoPath && (_driveToDynoPath.waypoints.Where( w => w.distance >= wp.distance ).Count() <= (_driveToDynoPath.waypoints.Count * 0.1)))
                {
                    transform.rotation = Quaternion.Euler(Vector3.zero);
                }else if(Vector3.Distance(wp.position, transform.position) > 1.5f)
                {
                    Vector3 dir = transform.forward;
                    transform.LookAt(wp.position);
                    Vector3 dir2 = transform.forward;
                    float angle = Vector3.Angle(dir, dir2);
                    // Cornering particles need a turn of more than 3 degrees at a speed above 400.
                    // The sign of the cross product's y gives the turn side, and a positive angle
                    // is passed as true.
                    if (angle > 3.0f && speed > 400)
                    {
                        Vector3 cross = Vector3.Cross(dir, dir2);
                        if (cross.y < 0)
                        {
                            angle = -angle;
                        }
                        ParticlesController.Instance.PlayCarCorneringParticles(angle > 0);
                    }
                }
                transform.position = wp.position;
                // Speed changes after the move, so this frame's acceleration only affects the next
                // step length.
                speed += GetCurrentAcceleration() + tapAcceleration;
                tapAcceleration = 0;
            }
        }
    }

    /// <summary>
    /// A target of -1 spins car and platform at rotationSpeed every frame until stopped. Any other
    /// target starts a DOTween rotation to that yaw over duration, and the coroutine then ends.
    /// </summary>
    IEnumerator Rotate(float target, float duration = 0.3f, bool withPlatform = false)
    {
        if (target != -1)
        {
            transform.DORotate(new Vector3(0, target, 0), duration);
            if (withPlatform)
            {
                platform.transform.DORotate(new Vector3(0, target, 0), duration);
            }
        }
        else
        {
            while (true)
            {
                platform.transform.Rotate(new Vector3(0, rotationSpeed, 0) * Time.deltaTime);
                transform.Rotate(new Vector3(0, rotationSpeed, 0) * Time.deltaTime);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Accelerate scales with the remaining headroom: maxAcceleration 10, speed 200, maxSpeed 800
    /// and a bonus of 1 give 10*0.75 = 7.5. Decelerate grows with speed: maxDeceleration 10 at
    /// speed 400 gives -(10*0.6) = -6, capped at -10 from speed 720 up. The result is multiplied by
    /// the zone multiplier and by 60*dt, so at 60 fps it applies unchanged per frame. Any other
    /// state gives 0.
    /// </summary>
    float GetCurrentAcceleration()
    {
        float acceleration = 0;
        float timeMultiplier = 60 * Time.deltaTime;
        if (currentAccelerationState == AccelerationState.Accelerate)
        {
            acceleration = maxAcceleration * (1 - speed / maxSpeed) * Part.totalSpeedBonus;
        }
        else if (currentAccelerationState == AccelerationState.Decelerate)
        {
            acceleration = -Mathf.Clamp(maxDeceleration * (0.1f + speed / maxSpeed), 0.0f, maxDeceleration);
        }

        return acceleration * currentAccelerationMultiplier * timeMultiplier;
    }
}
