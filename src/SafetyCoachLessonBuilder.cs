using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the lesson chosen in SafetyCoachLessonSettings: door-operation lessons are stepped
/// through per aircraft, any other procedure loads a scene named exactly as the procedure string.
/// </summary>
public class SafetyCoachLessonBuilder : MonoBehaviour
{

    AIInitialSettings aiInitialSettings;

    void Awake()
    {
        // Guarantees a settings singleton exists when this scene is opened directly, before Start
        // reads from it.
        if(SafetyCoachLessonSettings.instance == null)
        {
            Instantiate(Resources.Load("SafetyCoachLessonSettings"));
        }

    }

    void Start()
    {
        // Throws if no object named "AIInitialSettings" is in the scene, because GetComponent is
        // called on the result of Find without a check.
        this.aiInitialSettings = GameObject.Find("AIInitialSettings").GetComponent<AIInitialSettings>();

        this.aiInitialSettings.aircraftModel = SafetyCoachLessonSettings.instance.aircraft;
        this.aiInitialSettings.demonstratorGender = SafetyCoachLessonSettings.instance.demonstratorGender;

        // The settings component has to outlive the scene load below, since the door lesson
        // counters are read again the next time this builder runs.
        DontDestroyOnLoad(aiInitialSettings);

        StartCoroutine(this.StartLesson());
    }

    IEnumerator StartLesson()
    {
        // The one-second wait runs before any scene load, so the settings copied in Start are in
        // place first.
        yield return new WaitForSeconds(1);

        //If it is a door operations lesson, we has to determine the lesson before loading it  
        if(SafetyCoachLessonSettings.instance.procedure.Equals("DoorOperations"))
        {
            //We first determine the number of this lesson (total lessons are different depending on the aircraft so we cannot obtain it here)
            if(this.aiInitialSettings.totalDoorLessons == -1) //Lesson started from menu selector
            {
                // A total of -1 marks the first lesson of a run, either from the menu or after a
                // non-door lesson reset the counters, so numbering restarts at 1.
                this.aiInitialSettings.currentDoorLesson = 1;
                // A fresh run starts with no earlier failures recorded.
                RuleEngineAI.previousLessonsSuccess = true;
            }
            else
            {
                // When the total is already known, this build is a follow-up lesson in the same
                // run, e.g. current 1 becomes 2.
                this.aiInitialSettings.currentDoorLesson = this.aiInitialSettings.currentDoorLesson + 1;
            }

            //Then we load the correponding lesson
            switch(this.aiInitialSettings.aircraftModel)
            {
                // Each case sets totalDoorLessons before loading, because the count differs per
                // aircraft and the next build uses it to tell a follow-up from a fresh start.
                case "Boeing 737-600":case "Boeing 737-700":case "Boeing 737-800":case "Boeing 737-900":

                    // With 2 lessons, any currentDoorLesson other than 1 falls into the else
                    // branch and loads lesson 2.
                    this.aiInitialSettings.totalDoorLessons = 2;

                    if(this.aiInitialSettings.currentDoorLesson == 1) //Lesson 1: Door Operations nominal mode with Floor Level slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAndPush;
                        // The scene name is the enum name plus an aircraft suffix, so renaming an
                        // enum value or a scene breaks the load.
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Boeing737", LoadSceneMode.Single);
                    }
                    else //Lesson 2: Door Operations degraded mode with Overwing slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsOverwingPullAuto; //Pull then automatically open
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Boeing737", LoadSceneMode.Single);
                    }

                    break;

                case "Boeing 777-200":case "Boeing 777-300":

                    this.aiInitialSettings.totalDoorLessons = 1;

                    //Lesson 1: Door Operations nominal mode with Floor Level slide  
                    this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAuto;
                    SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Boeing777", LoadSceneMode.Single);
                    
                    break;

                case "Boeing 787-8":case "Boeing 787-9":case "Boeing 787-10":

                    this.aiInitialSettings.totalDoorLessons = 1;

                    //Lesson 1: Door Operations nominal mode with Floor Level slide  
                    this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAuto;   
                    SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Boeing787", LoadSceneMode.Single);
                    
                    break;

                case "Airbus A318":case "Airbus A319":case "Airbus A320":

                    this.aiInitialSettings.totalDoorLessons = 2;

                    if(this.aiInitialSettings.currentDoorLesson == 1) //Lesson 1: Door Operations nominal mode with Floor Level slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAuto;
                        // The A318/19/20 floor-level lesson shares its scene with the A321, hence
                        // the "_21" suffix here but not in lesson 2.
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_AirbusA318_19_20_21", LoadSceneMode.Single);
                    }
                    else //Lesson 2: Door Operations degraded mode with Overwing slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsOverwingPullAndThrow;
                        // The overwing scene leaves out the A321, which only has the single
                        // floor-level lesson.
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_AirbusA318_19_20", LoadSceneMode.Single); 
                    }

                    break;

                case "Airbus A321":

                    this.aiInitialSettings.totalDoorLessons = 1;

                    //Lesson 1: Door Operations nominal mode with Floor Level slide  
                    this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAuto;
                    SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_AirbusA318_19_20_21", LoadSceneMode.Single);

                    break;

                case "Airbus A330-200":case "Airbus A330-300":

                    this.aiInitialSettings.totalDoorLessons = 1;

                    //Lesson 1: Door Operations nominal mode with Floor Level slide  
                    this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAuto;
                    SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_AirbusA330", LoadSceneMode.Single);

                    break;

                case "Airbus A350-800":case "Airbus A350-900":case "Airbus A350-1000":

                    this.aiInitialSettings.totalDoorLessons = 1;

                    //Lesson 1: Door Operations nominal mode with Floor Level slide  
                    this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAuto;
                    SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_AirbusA350", LoadSceneMode.Single);

                    break;

                case "Bombardier CRJ200":

                    // Three lessons: stairs, floor level and overwing; any value from 3 upward
                    // takes the last branch.
                    this.aiInitialSettings.totalDoorLessons = 3;

                    if(this.aiInitialSettings.currentDoorLesson == 1) //Lesson 1: Door Operations nominal mode with Floor with stairs slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelWithStairs;
                        // The stairs scene is shared by all three CRJ models, while lessons 2 and
                        // 3 use model-specific scenes.
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_BombardierCRJ200_700_900", LoadSceneMode.Single); 
                    }
                    else if(this.aiInitialSettings.currentDoorLesson == 2)//Lesson 2: Door Operations nominal mode with Floor Level slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAndPush;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_BombardierCRJ200", LoadSceneMode.Single); 
                    }
                    else //Lesson 3: Door Operations degraded mode with Overwing slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsOverwingPullAndThrow;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_BombardierCRJ200", LoadSceneMode.Single); 
                    }

                    break;

                case "Bombardier CRJ700":case "Bombardier CRJ900":

                    this.aiInitialSettings.totalDoorLessons = 3;

                    if(this.aiInitialSettings.currentDoorLesson == 1) //Lesson 1: Door Operations nominal mode with Floor with stairs slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelWithStairs;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_BombardierCRJ200_700_900", LoadSceneMode.Single); 
                    }
                    else if(this.aiInitialSettings.currentDoorLesson == 2)//Lesson 2: Door Operations nominal mode with Floor Level slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAndPush;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_BombardierCRJ700_900", LoadSceneMode.Single); 
                    }
                    else //Lesson 3: Door Operations degraded mode with Overwing slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsOverwingPullAndThrow;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_BombardierCRJ700_900", LoadSceneMode.Single); 
                    }

                    break;

                case "Embraer ERJ 135":case "Embraer ERJ 140":case "Embraer ERJ 145":

                    this.aiInitialSettings.totalDoorLessons = 3;

                    if(this.aiInitialSettings.currentDoorLesson == 1) //Lesson 1: Door Operations nominal mode with Floor with stairs slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelWithStairs;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Embraer135_140_145", LoadSceneMode.Single); 
                    }
                    else if(this.aiInitialSettings.currentDoorLesson == 2)//Lesson 2: Door Operations nominal mode with Floor Level slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAndPush;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Embraer135_140_145", LoadSceneMode.Single); 
                    }
                    else //Lesson 3: Door Operations degraded mode with Overwing slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsOverwingPullAndThrow;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Embraer135_140_145", LoadSceneMode.Single); 
                    }

                    break;

                case "Embraer E170":case "Embraer E175":

                    this.aiInitialSettings.totalDoorLessons = 1;

                    //Lesson 1: Door Operations nominal mode with Floor Level slide
                    this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAndPush;
                    // The E170/E175 floor-level scene is shared with the E190/E195 lesson 1.
                    SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Embraer170_175_190_195", LoadSceneMode.Single); 
                    
                    break;

                case "Embraer E190":case "Embraer E195":

                    this.aiInitialSettings.totalDoorLessons = 2;

                    if(this.aiInitialSettings.currentDoorLesson == 1) //Lesson 1: Door Operations nominal mode with Floor Level slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsFloorLevelPullRotateAndPush;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Embraer170_175_190_195", LoadSceneMode.Single); 
                    }
                    else //Lesson 2: Door Operations degraded mode with Overwing slide
                    {
                        this.aiInitialSettings.selectedProcedure = Schemas.ProcedureType.DoorOperationsOverwingPullAndThrow;
                        SceneManager.LoadScene(this.aiInitialSettings.selectedProcedure + "_Embraer190_195", LoadSceneMode.Single);
                    }

                    // An aircraft name that matches no case loads nothing and leaves the run stuck
                    // on this scene.
                    break;
            }

            
        }
        else //If not, just load it
        {
            // Enum.Parse throws if the procedure string is not a ProcedureType name, and the scene
            // loaded below must carry that same name.
            this.aiInitialSettings.selectedProcedure = (Schemas.ProcedureType)System.Enum.Parse(typeof(Schemas.ProcedureType), SafetyCoachLessonSettings.instance.procedure);

            // -1 in both counters clears any door-lesson run, so a later door lesson starts again
            // at 1.
            this.aiInitialSettings.currentDoorLesson = -1;
            this.aiInitialSettings.totalDoorLessons = -1;

            RuleEngineAI.previousLessonsSuccess = true;

            SceneManager.LoadScene(SafetyCoachLessonSettings.instance.procedure, LoadSceneMode.Single);
        }
        
    }
}
