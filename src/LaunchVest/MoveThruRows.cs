/*
 * Keeps a fixed ring of seat rows ahead of the camera. currentRows holds the rows by slot,
 * currentRow is the slot nearest the camera, and farthermostRow counts every row ever made. When
 * the camera passes the nearest row, its unvested passengers go to GameManager. Then either the
 * round ends for lack of objects, or a new row is made at the far end and the next slot becomes
 * the nearest.
 */
using UnityEngine;

namespace LaunchVest
{
    public class MoveThruRows : MonoBehaviour
    {
        public static MoveThruRows instance;
        public GameObject[] rowPrefabs;
        public GameObject[] currentRows;
        public float distanceBetweenRows;
        public int currentRow;
        public MoveAirplaneBack airplaneBack;

        /// <summary>
        /// Starts at -1 so that the first InstantiateNewRow creates row 0.
        /// </summary>
        private int farthermostRow = -1;
        private int farthermostPopulation = -1;

        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            GameObject[] passengers = GameObject.FindGameObjectsWithTag("Passenger");
            foreach (GameObject passenger in passengers)
                Destroy(passenger);

            foreach (GameObject obj in currentRows)
                Destroy(obj);

            farthermostRow = -1;
            farthermostPopulation = -1;

            currentRow = 0;
            // Creates five rows, filling slots 0 to 4.
            for (int a 	= 0; a < 5; a++)
                InstantiateNewRow();
        }

        void Update()
        {
            if (GameManager.instance.currentState == GameManager.State.Game)
            {
                Vector3 camPos = Camera.main.transform.position;
                // Check if first row is out of bounds (behind camera)
                if (camPos.z > currentRows[currentRow].transform.position.z)
                {
                    SetupRow currentRowSetup = GetCurrentRowSetup();
                    int noLVcount = currentRowSetup.PassengersWithNoLV();
                    GameManager.instance.IncreaseLVMeter(currentRowSetup, noLVcount);
                    if (noLVcount > 0)
                        ScoreManager.instance.ResetWinningStreak();
                    // The round ends only if the stock is empty and nothing is being dragged.
                    // ManageGameOver changes the state at once, so this block does not run again
                    // on later frames.
                    if (GameManager.instance.wakeUpObjectCount <= 0 && !LaunchObject.instance.isDragging)
                        GameManager.instance.ManageGameOver("You run out of objects to throw");
                    else
                    {
                        InstantiateNewRow();                        
                        currentRow = (currentRow + 1) % currentRows.Length;
                    }
                }
            }
        }

        void InstantiateNewRow()
        {
            farthermostRow++;
            // A slot is reused once the ring wraps. With 5 slots, row 5 replaces row 0 in slot 0
            // and sits at z = 5 × distanceBetweenRows.
            if (currentRows[farthermostRow % currentRows.Length] != null)
            {
                currentRows[farthermostRow % currentRows.Length].GetComponent<SetupRow>().DestroyPassengers();
                Destroy(currentRows[farthermostRow % currentRows.Length]);
            }
            GameObject newRow = Instantiate(rowPrefabs[0]) as GameObject;
            newRow.GetComponent<SetupRow>().rowID = farthermostRow;
            newRow.transform.position = Vector3.forward * farthermostRow * distanceBetweenRows;
            currentRows[farthermostRow % currentRows.Length] = newRow;
            if (airplaneBack)
                airplaneBack.Move(currentRows[farthermostRow % currentRows.Length].transform);
        }
            
        // Get the row that is closest to the camera
        public SetupRow GetCurrentRowSetup()
        {
            GameObject obj = currentRows[currentRow];
            return obj.GetComponent<SetupRow>();
        }
    }
}
