/*
 * Picks the practice place the user is put at and positions related objects around it. Awake
 * caches the children of a sibling Doors object and the PracticePlace components below it. Each
 * PracticePlace then asks GetNearestDoor for its door in Start, which runs after those Awakes.
 * SetPracticePlace chooses a place that differs from the previous one and hands it to
 * SwipeControl, ExitTourUI and the coach. LookRightDirection and SelectExit compare against the
 * chosen place's correct direction.
 */
using UnityEngine;
using System.Linq;

public class PracticeManager : MonoBehaviour
{
    public static PracticeManager instance;
    private Transform[] allDoors;
    private PracticePlace[] practicePlaces;
    /// <summary>
    /// Holds -1 until a place is chosen; LookRightDirection checks for it.
    /// </summary>
    private int selectedIdex = -1;
    public enum CorrectDirection
    {
        right,
        left
    }

    private void Awake()
    {
        instance = this;

        Transform doors = gameObject.transform.parent.Find("Doors");
        allDoors = new Transform[doors.childCount];
        for (int i = 0; i < allDoors.Length; ++i)
        {
            allDoors[i] = doors.GetChild(i);
        }

        practicePlaces = GetComponentsInChildren<PracticePlace>();
    }

    public void RandomPracticePlace(bool reduced)
    {
        // Random.Range with ints excludes the upper bound, so every index of practicePlaces can
        // come up.
        SetPracticePlace(Random.Range(0, practicePlaces.Length), reduced);
    }

    public void ResetView() 
    {
        SwipeControl.instance.LookAtPlace(0);
    }

    public bool LookRightDirection() 
    {
        if (selectedIdex != -1)
        {
            bool left = practicePlaces[selectedIdex].correctDirection == CorrectDirection.left;
            // Turns the view 90 degrees when the correct way is right and -90 when it is left; the
            // return value is true for left.
            SwipeControl.instance.LookAtPlace(!left ? 90 : -90);
            return left;
        }

        return false;
    }

    public void SetPracticePlace(int i, bool reduced)
    {
        bool selectedLeft = false;
        Vector3 selectedNearestDoorPosition = Vector3.zero;

        if (selectedIdex != -1)
        {
            // The previous place's side is taken from world x, and this code treats x > 0 as left.
            selectedLeft = practicePlaces[selectedIdex].transform.position.x > 0;
            selectedNearestDoorPosition = practicePlaces[selectedIdex].nearestDoorPosition;
        }

        // Passing the current index never keeps the same place twice in a row.
        if (i == selectedIdex)
            i = (i + 1) % practicePlaces.Length;

        // Skips places whose nearest door is within 0.5 along z of the previous door. With more
        // than six places it also demands the other side of the cabin. If no place qualifies, the
        // search stops after one round, back at the place it started from.
        int tries = 0;
        // Before any choice, the previous door counts as z = 0. With more than six places, the
        // previous side counts as not left, so the first pick needs x of 0 or more.
        if (practicePlaces.Length <= 6)
        {
            while (Mathf.Abs(selectedNearestDoorPosition.z - practicePlaces[i].nearestDoorPosition.z) < 0.5f && tries++ < practicePlaces.Length)
                i = (i + 1) % practicePlaces.Length;
        }
        else
        {
            while ((Mathf.Abs(selectedNearestDoorPosition.z - practicePlaces[i].nearestDoorPosition.z) < 0.5f 
                || (selectedLeft && practicePlaces[i].transform.position.x > 0) || (!selectedLeft && practicePlaces[i].transform.position.x < 0)) && tries++ < practicePlaces.Length)
                i = (i + 1) % practicePlaces.Length;
        }

        if (i < 0 || i > practicePlaces.Length - 1)
            return;

        selectedIdex = i;
        SwipeControl.instance.Initialize(practicePlaces[i].transform, reduced);
        Vector3 playerPosition = practicePlaces[i].placePosition;
        if (ExitTourUI.instance)
        {
            // Faces the exit UI from the place toward the player spot, which is along the place's
            // forward axis.
            ExitTourUI.instance.SetTransform(playerPosition, Quaternion.LookRotation(playerPosition - practicePlaces[i].transform.position), reduced);
        }

        Transform coachParent = ProceduresManager.instance.maleCoach.transform.parent;
        if (coachParent)
        {
            Vector3 coachPos = coachParent.position;
            // The coach keeps its own height but takes the player spot's x and z, then faces the
            // place.
            coachPos.x = playerPosition.x;
            coachPos.z = playerPosition.z;
            coachParent.position = coachPos;
            coachParent.rotation = Quaternion.LookRotation(practicePlaces[i].transform.position - playerPosition);
        }
    }

    public Vector3 GetNearestDoor(Vector3 position) 
    {
        // OrderBy is stable, so among equally near doors the earliest child wins.
        Transform nearestDoor = allDoors.OrderBy(
            go => Vector3.Distance(go.transform.position, position)).FirstOrDefault();
        return nearestDoor.position;
    }

    public void SelectExit(bool isLeft) 
    {
        // Reports true when the chosen side differs from the correct direction and false when it
        // matches.
        RuleEngineAI.instance.UserCompletedInteraction(!((practicePlaces[selectedIdex].correctDirection == CorrectDirection.left && isLeft == true)
            || (practicePlaces[selectedIdex].correctDirection == CorrectDirection.right && isLeft == false)));
    }
}
