/*
 * Runs one recycled traffic car that moves along z, may steer into a neighbouring lane, blinks a
 * turn signal and counts toward the score. Start finds the EnemyManager and ScoreTracker by tag,
 * builds the model and signal arrays, and picks a random model. Each Update compares the car's z
 * with Car.distance. It recycles the car once the player is enemyOffset beyond it, starts the lane
 * change and signal when the player is changeLanesOffset behind it, and reports a pass once. Car
 * calls Crash when the player hits it, which stops this logic and hands the car to physics.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private const int NUM_MODELS = 7;
    private const string ENEMY_MANAGER = "EnemyManager";
    public float speed;
    public float enemyOffset;
    public float minZ;
    public float maxZ;
    /// <summary>
    /// Distance ahead of the player at which the lane change begins; Reposition redraws it from 3
    /// to 6 each time.
    /// </summary>
    private float changeLanesOffset = 3f;
    /// <summary>
    /// Turn rate in degrees per second used while steering between lanes.
    /// </summary>
    private float rotationAngle = 5f;
    private GameObject enemyManager;
    private EnemyManager manager;
    public GameObject model1;
    public GameObject model2;
    public GameObject model3;
    public GameObject model4;
    public GameObject model5;
    public GameObject model6;
    public GameObject model7;
    private int modelNumber;
    private GameObject[] modelsArray;
    public CarColor audiColors;
    public CarColor opelColors;
    public CarColor coupeColors;

    //turn signals
    private int currentLane;
    private bool isChangingLanes;
    private bool willChangeLanes;
    private bool rightFromCenter;
    public GameObject model1Left;
    public GameObject model1Right;
    public GameObject model2Left;
    public GameObject model2Right;
    public GameObject model3Left;
    public GameObject model3Right;
    public GameObject model4Left;
    public GameObject model4Right;
    public GameObject model5Left;
    public GameObject model5Right;
    public GameObject model6Left;
    public GameObject model6Right;
    public GameObject model7Left;
    public GameObject model7Right;
    public GameObject currentTurnSignal;
    /// <summary>
    /// Pairs per model: index 2m holds model m's left signal and 2m+1 its right one.
    /// </summary>
    private GameObject[] turnSignalsArray;

    //score
    private ScoreTracker scoreTracker;
    private bool hasPassedCar;

    private bool hasCrashed;

    void Start ()
    {
        enemyManager = GameObject.FindGameObjectWithTag(ENEMY_MANAGER);
        manager = enemyManager.GetComponent<EnemyManager>();
        scoreTracker = GameObject.FindGameObjectWithTag("score").GetComponent<ScoreTracker>();
        modelsArray = new GameObject[NUM_MODELS];

        modelsArray[0] = model1;
        modelsArray[1] = model2;
        modelsArray[2] = model3;
        modelsArray[3] = model4;
        modelsArray[4] = model5;
        modelsArray[5] = model6;
        modelsArray[6] = model7;

        turnSignalsArray = new GameObject[14];
        turnSignalsArray[0] = model1Left;
        turnSignalsArray[1] = model1Right;
        turnSignalsArray[2] = model2Left;
        turnSignalsArray[3] = model2Right;
        turnSignalsArray[4] = model3Left;
        turnSignalsArray[5] = model3Right;
        turnSignalsArray[6] = model4Left;
        turnSignalsArray[7] = model4Right;
        turnSignalsArray[8] = model5Left;
        turnSignalsArray[9] = model5Right;
        turnSignalsArray[10] = model6Left;
        turnSignalsArray[11] = model6Right;
        turnSignalsArray[12] = model7Left;
        turnSignalsArray[13] = model7Right;

        SetCar();
        // Signals start hidden; blinking starts later through InvokeRepeating in Update.
        TurnOffAllSignals();
    }

    void Update()
    {
        if(!hasCrashed)
        {
            transform.Translate(0f, 0f, speed * Time.deltaTime);
            // Once the player is more than enemyOffset past this car, it is moved ahead of the
            // farthest enemy and reused.
            if (transform.position.z + enemyOffset < Car.distance)
            {
                Reposition();
            }
            // isChangingLanes makes this trigger once per pass, so InvokeRepeating is not stacked
            // every frame.
            if (transform.position.z - changeLanesOffset < Car.distance && !isChangingLanes)
            {
                if (willChangeLanes)
                {
                    InvokeRepeating("UseTurnSignal", 0f, 0.5f);
                }
                isChangingLanes = true;
            }
            if (isChangingLanes && willChangeLanes)
            {
                ChangeLanes();
            }
            // hasPassedCar makes each pass score once until Reposition clears it.
            if (transform.position.z < Car.distance && !hasPassedCar)
            {
                scoreTracker.CarPassed();
                hasPassedCar = true;
            }
        }
    }

    private void Reposition()
    {
        // Placing the car beyond the farthest enemy by minZ to maxZ keeps recycled cars spaced out
        // ahead of the player.
        float zPosition = manager.getFarthestEnemy() + Random.Range(minZ, maxZ);
        rightFromCenter = RightFromCenter();
        int lane = Random.Range(-1, 2);
        // Lanes -1, 0 and 1 sit at x -0.5, 0 and 0.5.
        float xPosition = lane * 0.5f;
        transform.position = new Vector3(xPosition, 0f, zPosition);
        // SetCar must run before SetTurnSignal, since the signal index is derived from
        // modelNumber.
        SetCar();
        isChangingLanes = false;
        willChangeLanes = WillChangeLanes();
        
        // remove this to make unchanging lanes
        willChangeLanes = true;
        SetTurnSignal(lane);
        // CancelInvoke stops the blinking from the previous pass, and all signals are then hidden
        // until the next lane change starts.
        CancelInvoke();
        TurnOffAllSignals();
        changeLanesOffset = Random.Range(3f, 6f);
        // Resetting the rotation drops the heading left over from the last lane change.
        transform.rotation = Quaternion.identity;
        currentLane = lane;
        hasPassedCar = false;
    }

    private void SetCar()
    {
        // With the integer overload this picks 0 to 6.
        modelNumber = Random.Range(0, NUM_MODELS);
        for (int i = 0; i < modelsArray.Length; i++)
        {
            if (i == modelNumber)
            {
                modelsArray[i].SetActive(true);
            }
            else
            {
                modelsArray[i].SetActive(false);
            }
        }
        // Only models 0, 1 and 4 have color variants; the rest keep their own texture.
        switch (modelNumber)
        {
            case 0:
                coupeColors.SelectColor();
                break;
            case 1:
                audiColors.SelectColor();
                break;
            case 4:
                opelColors.SelectColor();
                break;
        }
    }

    private bool WillChangeLanes()
    {
        // True when the draw in 0 to 10 exceeds 5, which is about half the time.
        float rand = Random.Range(0f, 10f);
        return rand > 5;
    }

    private bool RightFromCenter()
    {
        float rand = Random.Range(0f, 10f);
        return rand > 5;
    }

    /// <summary>
    /// Lane steering works by yaw only: Translate moves along the local z axis, so turning the car
    /// shifts its x as it drives.
    /// </summary>
    private void ChangeLanes()
    {
        switch (currentLane)
        {
            case -1:
                ChangeLanesLeft();
                break;
            case 0:
                ChangeLanesCenter(rightFromCenter);
                break;
            case 1:
                ChangeLanesRight();
                break;
        }
    }

    /// <summary>
    /// From the right lane (x 0.5) the car turns toward negative x, then turns back once it has
    /// passed x 0.25.
    /// </summary>
    private void ChangeLanesRight()
    {
        if (transform.position.x > 0.25f)
        {
            transform.Rotate(0f, -rotationAngle * Time.deltaTime, 0f);
        }
        else
        {
            transform.Rotate(0f, rotationAngle * Time.deltaTime, 0f);
        }
    }

    /// <summary>
    /// From the left lane (x -0.5) the car turns toward positive x, then turns back once it has
    /// passed x -0.25.
    /// </summary>
    private void ChangeLanesLeft()
    {
        if (transform.position.x < -0.25f)
        {
            transform.Rotate(0f, rotationAngle * Time.deltaTime, 0f);
        }
        else
        {
            transform.Rotate(0f, -rotationAngle * Time.deltaTime, 0f);
        }
    }

    /// <summary>
    /// With mergeRight set, the car turns toward positive x until x exceeds 0.25; otherwise it
    /// turns toward negative x until x is below -0.25.
    /// </summary>
    private void ChangeLanesCenter(bool mergeRight)
    {
        if (mergeRight)
        {
            if (transform.position.x > 0.25f)
            {
                transform.Rotate(0f, -rotationAngle * Time.deltaTime, 0f);
            }
            else
            {
                transform.Rotate(0f, rotationAngle * Time.deltaTime, 0f);
            }
        }
        else
        {
            if (transform.position.x < -0.25f)
            {
                transform.Rotate(0f, rotationAngle * Time.deltaTime, 0f);
            }
            else
            {
                transform.Rotate(0f, -rotationAngle * Time.deltaTime, 0f);
            }
        }
    }

    private void SetTurnSignal(int lane)
    {
        // The signal matches the steering direction: lane -1 moves toward positive x and uses the
        // right signal, and lane 1 uses the left. For example, model 3 in lane 1 uses index 6.
        switch (lane)
        {
            case -1:
                currentTurnSignal = turnSignalsArray[modelNumber * 2 + 1];
                break;
            case 0:
                if (rightFromCenter)
                {
                    currentTurnSignal = turnSignalsArray[modelNumber * 2 + 1];
                }
                else
                {
                    currentTurnSignal = turnSignalsArray[modelNumber * 2];
                }
                break;
            case 1:
                currentTurnSignal = turnSignalsArray[modelNumber * 2];
                break;
        }

    }

    /// <summary>
    /// Called every 0.5 seconds by InvokeRepeating, so each toggle makes the signal blink.
    /// </summary>
    private void UseTurnSignal()
    {
        if(currentTurnSignal.renderer.enabled)
        {
            currentTurnSignal.renderer.enabled = false;
        }
        else
        {
            currentTurnSignal.renderer.enabled = true;
        }
    }

    private void TurnOffAllSignals()
    {
        foreach (GameObject sig in turnSignalsArray)
        {
            sig.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Stops Update's movement and adds a Rigidbody, then applies the same push and upward impulse
    /// that the player's car gets.
    /// </summary>
    public void Crash()
    {
        Vector3 crashPosition = new Vector3(0f, 0.1f, 0.1f);
        hasCrashed = true;
        Rigidbody enemyRigidbody = gameObject.AddComponent<Rigidbody>();
        enemyRigidbody.AddForce(new Vector3(0f, 0f, 100f));
        enemyRigidbody.AddExplosionForce(1f, transform.position - crashPosition, 1f, 0f, ForceMode.Impulse);
    }
}
