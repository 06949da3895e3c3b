/*
 * Removes an overwing door over a fixed five-second timeline driven by movingTime in Update. The
 * door model first rotates, then slides outward, and partway through the slide it gains a gravity
 * Rigidbody so physics takes over. A final frame adds a NavMeshObstacle to the model, closes the
 * "opening" event and marks the door open. The side and sign of the motion come from substrings of
 * the target name.
 */
using UnityEngine;
using UnityEngine.AI;

/*
    Desc: Behavior for opening a door overwing.
*/
public class OpenOverwingDoorBehavior : ElevaidBehavior {

    bool isMoving;
    bool completeAfterMoving;
    Vector3 movingStart, movingStop;
    float movingTime;
    Transform doorModel;
    /// <summary>
    /// Length in seconds of the timeline. The phase boundaries are fractions of it: 2.5 s, about
    /// 3.33 s, 3.125 s and 5 s.
    /// </summary>
    const float totalTime = 5.0f;
    Door targetDoor;

    // Use this for initialization
    void Start()
    {
        completed = false;
        isMoving = false;
        completeAfterMoving = false;
        GetComponent<Animator>().enabled = true;
        targetDoor = GameObject.Find(target).GetComponent<Door>();
        doorModel = targetDoor.doorModel.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            movingTime += Time.deltaTime;
            
            // During the first 2.5 s the rates are scaled by 1/totalTime, so the model turns 42.5°
            // about x and 20° about y and z, with y and z negated unless the target contains
            // "Left".
            if (movingTime < totalTime * 0.5f)
            {
                if (target.Contains("Left"))
                    doorModel.Rotate(85.0f * Time.deltaTime / totalTime, 40.0f * Time.deltaTime / totalTime,
                        40.0f * Time.deltaTime / totalTime, Space.Self);
                else
                    doorModel.Rotate(85.0f * Time.deltaTime / totalTime, -40.0f * Time.deltaTime / totalTime,
                        -40.0f * Time.deltaTime / totalTime, Space.Self);
            }
            else if (movingTime < totalTime * 2.0f / 3.0f)
            {
                // A target containing "Left" moves along negative world x, any other along
                // positive x.
                int targetRelativeToPlane = target.Contains("Left") ? -1 : 1;
                // A target containing "1" moves along positive world z, any other along negative
                // z. Over the roughly 0.83 s of this phase that gives 1.5 units in x, 1.0 in z and
                // about 0.17 up.
                int wingRelativeToPlane = target.Contains("1") ? 1 : -1;
                doorModel.Translate(targetRelativeToPlane * 9.0f * Time.deltaTime / totalTime, 1.0f * Time.deltaTime / totalTime,
                    wingRelativeToPlane * 6.0f * Time.deltaTime / totalTime, Space.World);

                // Unity objects convert to bool, so this only adds the Rigidbody if none is
                // present yet. It is added once, after 3.125 s.
                if (doorModel.GetComponent<Rigidbody>() == false && movingTime > totalTime * 5.0f / 8.0f)
                {
                    doorModel.gameObject.AddComponent<Rigidbody>();
                    doorModel.GetComponent<Rigidbody>().useGravity = true;
                }
            }
            else if (movingTime > totalTime)
            {
                isMoving = false;
            }
        }
        else if (completeAfterMoving)
        {
            completeAfterMoving = false;
            // Add nav mesh obstacle on complete, to block away the model.
            NavMeshObstacle doorObstacle = doorModel.gameObject.AddComponent<NavMeshObstacle>();
            doorObstacle.radius = 0.3f;
            doorObstacle.height = 0.1f;
            SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(targetDoor.gameObject, "opening", "door",
                false);
            // Set only after the full timeline and the obstacle, so the door reports open once its
            // model is out of the way.
            targetDoor.open = true;
            completed = true;
        }
        else if (!completed)
        {
            movingTime = 0.0f;
            isMoving = true;
            SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(targetDoor.gameObject, "opening", "door",
                true);
            completeAfterMoving = true;
        }
    }
}
