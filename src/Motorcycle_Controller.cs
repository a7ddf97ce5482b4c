/*
 * Drives a physics motorcycle with a ragdoll rider. Update turns arrow keys, the public do/stop
 * methods or the accelerometer into flag fields, and FixedUpdate turns those flags into wheel
 * torque, body torque and forces. Update also moves the main camera in 2D mode and sets the engine
 * pitch. Once the static crash flag is set, it breaks the rider's joints and schedules the
 * game-over popup. FixedUpdate raycasts under both wheels to derive a ground angle and an
 * onGround/inAir state, and these choose which torques apply. The race timer and popups go through
 * SceneConrtollerNew, and GameController gates the camera follow; both are looked up in Start
 * unless isMenu is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Motorcycle_Controller : MonoBehaviour
{

    public bool forMobile;
    public bool is2D;
    public bool usingAccelerometer;
    public bool isMenu;
    /// <summary>
    /// Static flags persist across scene loads, so Start resets them. Update reacts to crash only
    /// while crashed is false, then sets crashed, so the break-up runs once.
    /// </summary>
    public static bool isControllable = true;
    public static bool crash;
    public static bool crashed;

    /// <summary>
    /// Delays in seconds for Invoke. The first is used by successStage before callGameOver, the
    /// second by the crash path before callGameOver2.
    /// </summary>
    public static float callGameOverPopupTime1 = 0.1F;
    public static float callGameOverPopupTime2 = 0.5F;
    public static int score;

    /// <summary>
    /// Serves as the per-step rear wheel torque, as the angular velocity cap of both wheels, and as
    /// the divisor for engine pitch.
    /// </summary>
    public float speed = 60;
    public Rigidbody body;
    public Rigidbody frontFork;
    public Rigidbody rearFork;
    public Rigidbody frontWheel;
    public Rigidbody rearWheel;
    public HingeJoint leftHand;
    public HingeJoint rightHand;
    public HingeJoint leftFoot;
    public HingeJoint rightFoot;
    public ConfigurableJoint hips;
    /// <summary>
    /// Targets for the hips joint. While leftORright is true, Update lerps toward the backward
    /// target when left is set and toward the forward target when right is set.
    /// </summary>
    public Vector3 leanBackwardTargetPosition;
    public Vector3 leanForwardTargetPosition;
    public float groundedWeightFactor = 20f;
    public float inAirRotationSpeed = 10f;
    public float wheelieStrength = 15f;
    public float leanSpeed = 2f;
    public ParticleSystem dirt;

    /// <summary>
    /// Shared by every raycast in FixedUpdate; each call overwrites it.
    /// </summary>
    RaycastHit hit;
    bool onGround;
    bool inAir;
    AudioSource audioSource;
    float pitch;
    bool flip;
    bool accelerate;
    bool brake;
    bool left;
    bool right;
    /// <summary>
    /// The lean methods only set this to true. Only the accelerometer branch of Update clears it.
    /// </summary>
    bool leftORright;
    Transform cameraTarget;
    float followSpeed = 100f;
    GameController controller;
    SceneConrtollerNew sceneController;
    bool playerStarted;






    /// <summary>
    /// Accelerometer smoothing state. myXaceel is the lerped tilt and accelerationX is its value
    /// this step. accelerationPrevX is the previous step's value, and accelerationGap is the change
    /// between the two.
    /// </summary>
    float accelerationX;
    float accelerationPrevX;
    float accelerationGap;
    float myXaceel;
    /// <summary>
    /// angle is the body's z rotation plus 1, wrapped into [0,360). angleSquare scales several of
    /// the corrective torques.
    /// </summary>
    float angle;
    float angleSquare;
    float currentSpeed;
    /// <summary>
    /// These hold the ground hit point and ray distance under each wheel. A distance of -1 together
    /// with Vector3.zero marks "no ground found".
    /// </summary>
    Vector3 frontWheelPosition;
    Vector3 backWheelPosition;
    float distanceFrontWheel;
    float distanceBackWheel;
    Vector3 frontWheelPosition2;
    Vector3 backWheelPosition2;
    float distanceFrontWheel2;
    float distanceBackWheel2;
    //튜토리얼 화살표
    GameObject sphere1;
    GameObject sphere2;

    /// <summary>
    /// Holds the angle in whole degrees, 0 to 359, of the line from the rear wheel's ground point
    /// to the front one. It is -1 when either wheel has no ground below it.
    /// </summary>
    float groundAngle;  ////////////// 지면과 오토바이가 얼마나 벌어져 있는 지 판단하는 각도  

    /// <summary>
    /// velocity carries SmoothDamp's per-axis speed from frame to frame. smothrate is the smoothing
    /// time in seconds.
    /// </summary>
    Vector2 velocity = new Vector2(0.5f, 0.5f);
    float smothrate = 0.1f;

    /// <summary>
    /// Public static, so it can be set from outside. Update subtracts it from the camera's current
    /// x before damping.
    /// </summary>
    public static float cameraPositionGapX;

    GameObject human;
    /// <summary>
    /// The camera-to-body offset, captured in Start in 2D mode and kept constant while following.
    /// </summary>
    float cameraGapX;
    float cameraGapY;

    // Start is called before the first frame update
    void Start()
    {
        Input.multiTouchEnabled = true;
        crash = false;
        crashed = false;

        isControllable = true;

        //camera setting
        if (is2D)
        {
            // cameraTarget is assigned only here, so Update's own camera follow runs only in 2D
            // mode. In 3D, a SmoothFollow component on the main camera follows the body instead.
            cameraTarget = body.transform;
            cameraGapX = Camera.main.transform.position.x - cameraTarget.position.x;
            cameraGapY = Camera.main.transform.position.y - cameraTarget.position.y;
        }
        else
        {
            Camera.main.GetComponent<SmoothFollow>().target = body.transform;

        }

        //camera setting End!!!

        human = GameObject.Find("Vincent Ragdoll");
        // Wheels ignore the body collider, and the Motorcycle layer ignores both Ragdoll and
        // itself, so bike parts and rider do not push each other apart. The crash path turns
        // Motorcycle/Ragdoll collisions back on.
        Physics.IgnoreCollision(frontWheel.GetComponent<Collider>(), body.GetComponent<Collider>());
        Physics.IgnoreCollision(rearWheel.GetComponent<Collider>(), body.GetComponent<Collider>());
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Ragdoll"), true);
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Motorcycle"), true);
        audioSource = body.GetComponent<AudioSource>();
        // Caps each wheel's spin at speed rad/s, and that cap is also what bounds the engine pitch
        // input.
        rearWheel.GetComponent<Rigidbody>().maxAngularVelocity = speed;
        frontWheel.GetComponent<Rigidbody>().maxAngularVelocity = speed;

        // In menu mode controller and sceneController stay null. Update and FixedUpdate return at
        // once in that mode.
        if (!isMenu)
        {
            controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
            sceneController = GameObject.FindWithTag("gamemnu").GetComponent<SceneConrtollerNew>();
        }
        sphere1 = GameObject.Find("Sphere1");
        sphere2 = GameObject.Find("Sphere2");
    }

    // Update is called once per frame
    void Update()
    {

        if (isMenu)
        {
            return;
        }

        // Follows only while the round runs. SmoothDamp moves x and y toward the body position
        // plus the stored gap. Vector3.Slerp clamps t to [0,1], so once Time.time passes one
        // second the camera is placed exactly at vc3Temp.
        if ((cameraTarget != null) && controller.isStart && !controller.isGameOver)
        {
            Vector2 camVelocity = Vector2.zero;
            camVelocity.x = Mathf.SmoothDamp(Camera.main.transform.position.x - cameraPositionGapX, cameraTarget.position.x + cameraGapX, ref velocity.x, smothrate);
            camVelocity.y = Mathf.SmoothDamp(Camera.main.transform.position.y, cameraTarget.position.y + cameraGapY, ref velocity.y, smothrate);
            Vector3 vc3Temp = new Vector3(camVelocity.x, camVelocity.y, Camera.main.transform.position.z);
            Camera.main.transform.position = Vector3.Slerp(Camera.main.transform.position, vc3Temp, Time.time);



        }

        if (isControllable)
        {

            // Accelerometer Control //////////
            if (forMobile)
            {

                if (usingAccelerometer)
                {
                    // Tilt is read only in landscape orientation. There is a dead zone of ±0.005:
                    // x = 0.01 sets right, -0.003 sets neither.
                    if (Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.LandscapeLeft)
                    {
                        if (Input.acceleration.x > 0.005f)
                        {
                            right = true;
                            left = false;
                        }
                        else if (Input.acceleration.x < -0.005f)
                        {
                            left = true;
                            right = false;
                        }
                        else
                        {
                            left = false;
                            right = false;
                        }

                        if (left || right)
                        {
                            leftORright = true;
                        }
                        else
                        {
                            leftORright = false;
                        }
                    }
                }
            }
            else
            {
                // Key down sets a flag and key up clears it. Left arrow brakes, right arrow
                // accelerates, up arrow sets right (lean forward) and down arrow sets left (lean
                // back).
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    doBrake();
                }
                if (Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    stopBrake();
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    doAccelerate();
                }
                if (Input.GetKeyUp(KeyCode.RightArrow))
                {
                    stopAccelerate();
                }
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    doLeanForward();
                }
                if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    stopLeanForward();
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    doLeanBack();
                }
                if (Input.GetKeyUp(KeyCode.DownArrow))
                {
                    stopLeanBack();
                }
            }

            if (leftORright)
            {
                if (left)
                {
                    hips.targetPosition = Vector3.Lerp(hips.targetPosition, leanBackwardTargetPosition, leanSpeed * Time.deltaTime);

                }
                if (right)
                {
                    hips.targetPosition = Vector3.Lerp(hips.targetPosition, leanForwardTargetPosition, leanSpeed * Time.deltaTime);
                }
            }


            if (accelerate)
            {
                // Pitch rises with rear wheel spin. For example, at 30 rad/s sqrMagnitude is 900;
                // divided by speed 60 that is 15, times 0.04 at a 0.02 s frame gives 0.6, and
                // adding 1 gives 1.6 after the clamp. The line after this block lowers pitch again
                // each frame.
                pitch = rearWheel.angularVelocity.sqrMagnitude / speed;
                pitch *= Time.deltaTime * 2;
                pitch = Mathf.Clamp(pitch + 1, 0.5f, 1.8f);
            }
            else
            {
                pitch = Mathf.Clamp(pitch - Time.deltaTime * 2, 0.5f, 1.8f);
            }
        }

        // Runs once per crash. The 3D camera switches to the left hand object so it tracks the
        // falling rider.
        if (crash && !crashed)
        {
            if (!is2D)
            {
                Camera.main.GetComponent<SmoothFollow>().target = leftHand.transform;
            }

            // Destroying the joint components frees the hands, feet and hips from the bike.
            // Turning Motorcycle/Ragdoll collisions back on lets the loose rider hit the bike.
            Destroy(leftHand);
            Destroy(rightHand);
            Destroy(leftFoot);
            Destroy(rightFoot);
            Destroy(hips);
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Ragdoll"), false);

            if (!is2D)
            {
                // Only in 3D are all constraints removed so the bike can tumble freely; a 2D bike
                // keeps its constraints.
                body.constraints = RigidbodyConstraints.None;
                frontFork.constraints = RigidbodyConstraints.None;
                frontWheel.constraints = RigidbodyConstraints.None;
                rearFork.constraints = RigidbodyConstraints.None;
                rearWheel.constraints = RigidbodyConstraints.None;
            }


            isControllable = false;
            crashed = true;

            // The timer stops immediately, and the popup comes after callGameOverPopupTime2
            // through callGameOver2.
            sceneController.stopTimer();
            Invoke("callGameOver2", callGameOverPopupTime2);
        }

        // This runs every frame, even while accelerating, so the engine pitch decays by 2 per
        // second toward the 0.5 floor unless the acceleration block raises it.
        pitch = Mathf.Clamp(pitch - Time.deltaTime * 2, 0.5f, 1.8f);
        audioSource.pitch = pitch;
    }

    void FixedUpdate()
    {
        if (isMenu)
        {
            return;
        }

        if (isControllable)
        {
            if (accelerate)
            {
                // The first accelerating step starts the timer. Until then, the playerStarted
                // check below skips braking, lean torque and ground checks.
                callStartTimer();

                rearWheel.freezeRotation = false;
                // Impulse torque about -z each physics step, for example -1.2 at speed 60 and a
                // 0.02 s fixed step. Inside FixedUpdate, Time.deltaTime returns the fixed step.
                rearWheel.AddTorque(new Vector3(0, 0, -speed * Time.deltaTime), ForceMode.Impulse);
                // onGround comes from the previous step's checks. The dirt particles follow the
                // rear wheel only while on ground.
                if (onGround)
                {
                    if (!dirt.isPlaying)
                    {
                        dirt.Play();
                    }
                    dirt.transform.position = rearWheel.position;
                }
                else
                {
                    dirt.Stop();
                }
            }


            else
            {
                dirt.Stop();
            }

            if (!playerStarted)
            {
                return;
            }

            if (brake)
            {
                // Braking locks the rear wheel's rotation completely rather than applying an
                // opposing torque.
                rearWheel.freezeRotation = true;
            }

            else
            {
                rearWheel.freezeRotation = false;
            }
            // The wrap keeps angle in [0,360): z = 359.5 becomes 360.5 and then 0.5.
            angle = body.rotation.eulerAngles.z + 1;
            angle = angle % 360;
            angleSquare = angle * angle;

            //groundAngle  체크
            LayerMask layerMask = 1 << 8 | 1 << 9;
            // Inverting the mask makes both wheel rays hit every layer except bits 8 and 9.
            layerMask = ~layerMask;

            //지면에 닿고 있는 구의 지면과 충돌 검사
            if (Physics.Raycast(rearWheel.transform.position, Vector3.down, out hit, 0.4f, layerMask))
            {
                // The rear ray reaches 0.4 and the front ray 1.8. A hit counts only if it is
                // tagged ground; otherwise the wheel gets the -1 marker.
                if (hit.transform.tag == "ground")
                {
                    distanceBackWheel = hit.distance;
                    backWheelPosition = hit.point;
                }
                else
                {
                    distanceBackWheel = -1;
                    backWheelPosition = Vector3.zero;
                }
            }
            else
            {
                distanceBackWheel = -1;
                backWheelPosition = Vector3.zero;
            }

            if (Physics.Raycast(frontWheel.transform.position, Vector3.down, out hit, 1.8f, layerMask))
            {
                if (hit.transform.tag == "ground")
                {
                    distanceFrontWheel = hit.distance;
                    frontWheelPosition = hit.point;
                }

                else
                {
                    distanceFrontWheel = -1;
                    frontWheelPosition = Vector3.zero;
                }

            }
            else
            {
                distanceFrontWheel = -1;
                frontWheelPosition = Vector3.zero;
            }



            //뒷바퀴 앞바퀴가 모두 맞닿아 있는 상황일 때 뒷바퀴의 검사된 지점의 포인트 <->앞바퀴의 검사된 지점의 포인트 각도구하기  
            if (distanceBackWheel > 0)
            {
                if (distanceFrontWheel > 0)
                {
                    // Shifts the front point 0.1 so the two x values differ and the front point
                    // counts as ahead of the back one.
                    if (backWheelPosition.x == frontWheelPosition.x)
                    {
                        frontWheelPosition.x = frontWheelPosition.x + 0.1f;
                    }

                    if (backWheelPosition.x < frontWheelPosition.x)
                    {

                        // For example, back (0,0) and front (2,2) give atan2 = 0.785 rad, which is
                        // 45 degrees. Front (2,-2) gives -45, which becomes 315. A slight
                        // downslope such as -0.2 becomes 359.8, rounds to 360 and wraps to 0.
                        groundAngle = Mathf.Atan2(frontWheelPosition.y - backWheelPosition.y, frontWheelPosition.x - backWheelPosition.x);
                        //radian -> 앵글 각
                        groundAngle = 57.295776f * groundAngle;
                        if (0 > groundAngle) { groundAngle = groundAngle + 360; }
                        groundAngle = Mathf.RoundToInt(groundAngle);
                        groundAngle = groundAngle % 360;

                    }
                    else
                    {

                        // Measures from the front point to the back point, so the angle still
                        // describes the slope left to right.
                        groundAngle = Mathf.Atan2(backWheelPosition.y - frontWheelPosition.y, backWheelPosition.x - frontWheelPosition.x);
                        groundAngle = 57.295776f * groundAngle;
                        if (0 > groundAngle) { groundAngle = groundAngle + 360; }
                        groundAngle = Mathf.RoundToInt(groundAngle);
                        groundAngle = groundAngle % 360;
                    }


                }
                else
                {
                    groundAngle = -1;
                }


            }
            else
            {
                groundAngle = -1;
            }

            if (usingAccelerometer)
            {

                accelerationPrevX = accelerationX;
                Vector3 dir = Input.acceleration;
                dir.Normalize();
                // Lerping by deltaTime each step moves the tilt only about 2% toward the raw value
                // per 0.02 s step. accelerationGap is positive while the smoothed tilt moves
                // toward +x.
                myXaceel = Mathf.Lerp(myXaceel, dir.x, 1.0f * Time.deltaTime);
                accelerationX = myXaceel;

                accelerationGap = accelerationX - accelerationPrevX;
                currentSpeed = body.velocity.x;

                // With a 45-degree window, ground angles 0 to 45 and 315 to 360 count as grounded;
                // -1 or 100 count as in air.
                int groundAngleAdjust = 45;  // (< 이 각도로 더 이상 인식 하지 않는다.) / ( 값을 + 하면 더 완만한 경사에서 토크를 적용 시킬 수  있다. 2D기울인것이x)
                if ((groundAngle >= 0 && groundAngle <= groundAngleAdjust) || (groundAngle >= 360 - groundAngleAdjust && groundAngle <= 360))
                {
                    // 지면에 닿아 있다. // //지면 과 (평행  +-(groundAngleAdjust)) 에 거의 가까워 지면 지면에닿는것으로 간주하기.

                    inAir = false;
                    onGround = true;
                }
                else
                {

                    inAir = true;
                    onGround = false;
                }


                // In the air, a left tilt whose gap is falling adds +z torque scaled by |gap|,
                // while a rising gap damps the spin by 10% as an impulse. Right mirrors this. With
                // neither set, the spin is damped.
                if (inAir)
                {
                    if (left)
                    {
                        if (accelerationGap > 0)
                        {
                            body.AddTorque(body.angularVelocity * -0.1f, ForceMode.Impulse);
                        }
                        else
                        {
                            // For example, |gap| 0.001 with inAirRotationSpeed 10 at 0.02 s gives
                            // 0.001 × 2000 × 10 × 100 × 0.02 = 40.
                            body.AddTorque(new Vector3(0, 0, Mathf.Abs(accelerationGap) * 2000 * inAirRotationSpeed * 100 * Time.deltaTime));
                        }
                    }
                    else if (right)
                    {
                        if (accelerationGap > 0)
                        {
                            body.AddTorque(new Vector3(0, 0, Mathf.Abs(accelerationGap) * 2000 * -inAirRotationSpeed * 100 * Time.deltaTime));
                        }
                        else
                        {
                            body.AddTorque(body.angularVelocity * -0.1f, ForceMode.Impulse);
                        }

                    }

                    else
                    {
                        body.AddTorque(body.angularVelocity * -0.1f, ForceMode.Impulse);
                    }

                }
                else
                {
                    //평지에 있을 때 단도리

                    if (accelerationX < 0)
                    { // right of steering wheel to right


                        // While the tilt is rising: at angles over 75 and under 150, the wheels
                        // are pushed apart along x, scaled by angleSquare; between 50 and 75 the
                        // spin is damped; at 150 or more rotateStop runs. At 50 or less nothing
                        // happens.
                        if (accelerationGap > 0)
                        {
                            if (angle < 150)
                            {
                                if (angle > 75)
                                {
                                    frontWheel.AddForceAtPosition(new Vector3(1, 0, 0) * 1 * accelerationGap * 20 * angleSquare, new Vector3(frontWheel.transform.position.x, frontWheel.transform.position.y, frontWheel.transform.position.z));
                                    rearWheel.AddForceAtPosition(new Vector3(-1, 0, 0) * 1 * accelerationGap * 20 * angleSquare, new Vector3(rearWheel.transform.position.x, rearWheel.transform.position.y, rearWheel.transform.position.z));
                                }
                                else if (angle > 50)
                                {

                                    body.AddTorque(body.angularVelocity * -0.1f, ForceMode.Impulse);
                                }
                            }
                            else
                            {

                                rotateStop();
                            }
                        }


                        else if (angle < 70)
                        {
                            // accelerationX is negative here, so the torque is +z and grows as
                            // angle shrinks. For example, -0.2 tilt, factor 20, angle 10 at 0.02 s
                            // gives 0.2 × 5 × 20 × 90 × 0.02 = 36.
                            body.AddTorque(new Vector3(0, 0, -accelerationX * 5 * groundedWeightFactor * (100 - angle) * Time.deltaTime));
                        }
                        else
                        {
                            body.AddTorque(body.angularVelocity * -0.1f, ForceMode.Impulse);
                        }
                    }
                    else if (accelerationX > 0)
                    { // left of steering wheel

                        // This mirrors the negative branch, except that a falling or flat gap
                        // always calls rotateStop. An accelerationX of exactly 0 matches neither
                        // branch.
                        if (accelerationGap > 0)
                        {
                            if (angle < 150)
                            {
                                if (angle > 75)
                                {
                                    frontWheel.AddForceAtPosition(new Vector3(1, 0, 0) * 1 * accelerationGap * 20 * angleSquare, new Vector3(frontWheel.transform.position.x, frontWheel.transform.position.y, frontWheel.transform.position.z));
                                    rearWheel.AddForceAtPosition(new Vector3(-1, 0, 0) * 1 * accelerationGap * 20 * angleSquare, new Vector3(rearWheel.transform.position.x, rearWheel.transform.position.y, rearWheel.transform.position.z));
                                }
                                else if (angle > 50)
                                {

                                    body.AddTorque(body.angularVelocity * -0.1f, ForceMode.Impulse);
                                }
                            }
                            else
                            {

                                rotateStop();
                            }
                        }

                        else
                        {

                            rotateStop();
                        }
                    }

                    //뒷바퀴 앞바퀴가 모두 맞닿아 있는 상황일 때 
                    if (groundAngle == 0)
                    {
                        // Applies only on level ground, where groundAngle is exactly 0, and while
                        // accelerating or moving faster than 5 in x. Body angles between 30 and 90
                        // get torque opposing the front wheel's vertical velocity, with extra
                        // downward torque while right is set.
                        if (accelerate || currentSpeed > 5)
                        { //속도가 내려가는 것(정지)을 방지하기 위해서 
                            if (angle > 30 && angle < 90)
                            {

                                body.AddTorque(new Vector3(0, 0, -1 * frontWheel.velocity.y * (angleSquare)));  //475 6은  원래 임의의 보정값(엉덩이가 떨어지는것을 방지하기 위해) but 현재는 angleSquare 로 대체함.



                                if (right)
                                {
                                    body.AddTorque(new Vector3(0, 0, -groundedWeightFactor * angleSquare * Time.deltaTime));
                                }

                            }
                        }
                    }



                }
            }
            else //!using Accelerometer
            {

                // Fixed at 1, so every forMobile factor below evaluates to 1 on this path.
                accelerationX = 1;
                currentSpeed = body.velocity.x;

                // On the ground, left adds +z torque plus an upward force below the front wheel
                // that grows with squared speed. At speed 10 (sqrMagnitude 100) with
                // wheelieStrength 15, that force is 15 along body.up. In the air it only rotates.
                if (left)
                {
                    if (!inAir)
                    {
                        body.AddTorque(new Vector3(0, 0, (forMobile ? Mathf.Abs(accelerationX) : 1) * groundedWeightFactor * 100 * Time.deltaTime));
                        body.AddForceAtPosition(body.transform.up * Mathf.Abs(accelerationX) * wheelieStrength * body.velocity.sqrMagnitude / 100, new Vector3(frontWheel.position.x, frontWheel.position.y - 0.5f, body.transform.position.z));
                    }
                    else
                    {
                        body.AddTorque(new Vector3(0, 0, (forMobile ? Mathf.Abs(accelerationX) : 1) * inAirRotationSpeed * 100 * Time.deltaTime));
                    }
                }
                else if (right)
                {
                    if (!inAir)
                    {
                        body.AddTorque(new Vector3(0, 0, (forMobile ? Mathf.Abs(accelerationX) : 1) * -groundedWeightFactor * 100 * Time.deltaTime));
                    }
                    else
                    {
                        body.AddTorque(new Vector3(0, 0, (forMobile ? Mathf.Abs(accelerationX) : 1) * -inAirRotationSpeed * 100 * Time.deltaTime));
                    }
                }
                else
                {

                    // With no lean input in the air, half the angular velocity is removed each
                    // step as an impulse.
                    if (inAir)
                    {
                        body.AddTorque(body.angularVelocity * -0.5f, ForceMode.Impulse);
                    }
                }

                //뒷바퀴 앞바퀴가 모두 맞닿아 있는 상황일 때 
                if (!inAir)
                {

                    if (accelerate || currentSpeed > 5)
                    { //속도가 내려가는 것(정지)을 방지하기 위해서 
                        if (groundAngle == 0 && angle > 30 && angle < 90)
                        {

                            body.AddTorque(new Vector3(0, 0, -1 * frontWheel.velocity.y * (angleSquare)));  //475 6은  원래 임의의 보정값(엉덩이가 떨어지는것을 방지하기 위해) but 현재는 angleSquare 로 대체함.

                            if (right)
                            {
                                body.AddTorque(new Vector3(0, 0, -groundedWeightFactor * angleSquare * Time.deltaTime));
                            }

                        }
                    }

                }

                // rearWheel 에 ray 발사후 지면이 감지되면 onGround=true, inAir = false 로 치환.  지면이 감지되지 않으면 반대로 하기
                bool hitSensor = false;
                // Sets onGround and inAir for the next step from two rays. The rear ray reaches
                // 0.8 over all layers; if it misses, the front ray reaches 0.6. Either ray must
                // hit something tagged ground.
                if (Physics.Raycast(rearWheel.transform.position, -Vector3.up, out hit, 0.8f) && hit.transform.tag == "ground")
                {
                    hitSensor = true;
                }

                if (hitSensor) //감지
                {
                    onGround = true;
                    inAir = false;
                }
                else
                {
                    if (Physics.Raycast(frontWheel.transform.position, -Vector3.up, out hit, 0.6f))
                    {
                        if (hit.transform.tag == "ground")
                        {
                            onGround = true;
                            inAir = false;
                        }
                        else
                        {
                            onGround = false;
                            inAir = true;
                        }
                    }
                    else
                    {
                        onGround = false;
                        inAir = true;
                    }

                }

            }

        }

        else
        {

            // Whenever control is lost, for example after a crash, the dirt effect stops each
            // physics step.
            dirt.Stop();
        }
    }

    /// <summary>
    /// The public lean, accelerate and brake methods only set or clear flags, and the keyboard path
    /// in Update calls these same methods. Update and FixedUpdate read the flags.
    /// </summary>
    public void doLeanBack()
    {
        left = true;

        if (left || right)
        {
            leftORright = true;
        }

    }

    public void stopLeanBack()
    {
        left = false;

    }

    public void doLeanForward()
    {
        right = true;

        if (left || right)
        {
            leftORright = true;
        }
    }

    public void stopLeanForward()
    {
        right = false;
    }

    public void doAccelerate()
    {
        accelerate = true;

        // The first acceleration also tells GameController to start.
        controller.setStart();
    }

    public void stopAccelerate()
    {
        accelerate = false;
    }

    public void doBrake()
    {
        brake = true;
    }

    public void stopBrake()
    {
        brake = false;

    }

    //오토바이 운전 시 timer 시작
    void callStartTimer()
    {
        // The timer starts at most once per scene load, because playerStarted is never cleared.
        if (!playerStarted)
        {
            sceneController.startTimer();
            playerStarted = true;
        }
    }

    /// <summary>
    /// On success it updates the highest level and stops the timer. It then stores 1 in PlayerPrefs
    /// under the loaded scene's name and shows the popup with false after callGameOverPopupTime1.
    /// </summary>
    public void successStage()
    {
        //highest level update
        sceneController.UpdateHighestLevel();
        sceneController.stopTimer();


        PlayerPrefs.SetInt(Application.loadedLevelName, 1);
        Invoke("callGameOver", callGameOverPopupTime1);


    }

    void callGameOver()
    {
        sceneController.showGameOver(false);
    }

    void callGameOver2()
    {
        // The crash popup also destroys the rider object found in Start, then passes true to
        // showGameOver.
        Destroy(human);
        sceneController.showGameOver(true);
    }


    float m_GroundCheckDistance3d = 0.6f;
    /// <summary>
    /// Casts 0.6 down from 0.1 above this object's position and returns true on any hit on any
    /// layer. It also draws the ray in the scene view.
    /// </summary>
    bool CheckGroundStatus3d()
    {
        // helper to visualise the ground check ray in the scene view
        Debug.DrawLine(transform.position + (Vector3.up * 0.1f), transform.position + (Vector3.up * 0.1f) + (Vector3.down * m_GroundCheckDistance3d));
        RaycastHit hit;
        // 0.1f is a small offset to start the ray from inside the character
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hit, m_GroundCheckDistance3d))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes 30% of the spin per call as an impulse while angular speed exceeds 0.1, then zeroes
    /// it outright so small residual rotation does not linger.
    /// </summary>
    void rotateStop()
    {
        if (body.angularVelocity.magnitude > 0.1f)
        {
            body.AddTorque(body.angularVelocity * -0.3f, ForceMode.Impulse);
        }
        else
        {
            body.angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Extends Vector3.Angle's 0–180 range to 0–360 using the turn direction around up. For
    /// example, a 30-degree turn with AngleDir -1 returns 330, and a result above 359.9999 wraps to
    /// near 0.
    /// </summary>
    private float ContAngle(Vector3 fwd, Vector3 targetDir)
    {
        float angle = Vector3.Angle(fwd, targetDir);
        if (AngleDir(fwd, targetDir, Vector3.up) == -1)
        {
            angle = 360 - angle;
            if (angle > 359.9999f)
                angle -= 360.0f;
            return angle;
        }
        else
            return angle;
    }

    /// <summary>
    /// Returns the sign of the cross product projected on up: 1, -1, or 0 when the vectors are
    /// parallel.
    /// </summary>
    private int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0)
            return 1;
        else if (dir < 0.0)
            return -1;
        else
            return 0;
    }


    /// <summary>
    /// Returns the direction from point 1 to point 2 in degrees, in [0,360). For example, (0,0) to
    /// (0,-1) gives about -90, which becomes about 270.
    /// </summary>
    private float GetDirectionAngle(float x1, float y1, float x2, float y2)
    {
        var x = x2 - x1;
        var y = y2 - y1;

        float angle = Mathf.Atan2(y, x) * 57.3f;

        if (0 > angle) { angle = angle + 360; }

        return angle;
    }

    /// <summary>
    /// Acos of the normalized dot product gives 0–180 degrees. When the cross product's z is
    /// negative, the result is mirrored to 360 minus that angle.
    /// </summary>
    public float GetAngleBetween3DVector(Vector3 vec1, Vector3 vec2)
    {
        float inner = Vector3.Dot(vec1, vec2) / (vec1.magnitude * vec2.magnitude);
        Vector3 cross = Vector3.Cross(vec1, vec2);

        float angle = Mathf.Acos(inner) * 57.29578f;

        if (cross.z < 0)
            angle = 360f - angle;

        return angle;
    }
}
