/*
 * Records drag-strip timing as colliders enter trigger zones. The trigger's own GameObject name
 * picks which field of the shared DragTiming receives the current StartLevel race timer. At the
 * 1/8 mile and finish zones it also stores the car's Drivetrain speed. Finish then builds and
 * shows the timeslip. The two stage zones light their lamps and raise a flag while something is
 * inside, and OnTriggerExit clears them again.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// Interesting object trigger - This script is attached to the terrain to figure
// out if the car passes a given point in the terrain, the time it was crossed
// and the speed when crossed
//------------------------------------------------------------------------------
public class DragTrigger : MonoBehaviour {
    public DragTiming TimingSystem;
    public StartLevel LevelControl;

    void OnTriggerEnter (Collider Col) {
        if(gameObject.name == "Finish") {
            // Speed is found by climbing from the entering collider to the nearest parent
            // Rigidbody and reading the Drivetrain on that object. Drivetrain computes speed as
            // rigidbody velocity magnitude times 3.6.
            TimingSystem.SpeedMPH14 = Col.gameObject.GetComponentInParent <Rigidbody>().gameObject.GetComponent<Drivetrain>().speed;
            TimingSystem.Time14 = LevelControl.RaceTimer;
            // UpdateTimeslip runs only after Time14 and SpeedMPH14 are set, so it sees the finish
            // values before the canvas is enabled.
            TimingSystem.UpdateTimeslip ();
            Canvas Timeslip = TimingSystem.Timeslip.GetComponent<Canvas> ();
            Timeslip.enabled = true;
        }
        else if (gameObject.name == "1/8Mile") {
            TimingSystem.SpeedMPH18 = Col.gameObject.GetComponentInParent <Rigidbody>().gameObject.GetComponent<Drivetrain>().speed;
            TimingSystem.Time18 = LevelControl.RaceTimer;
        } else if (gameObject.name == "1000ft") {
            // Each entering collider overwrites the recorded time, so the value kept is from the
            // last collider to enter this zone.
            TimingSystem.Time1000 = LevelControl.RaceTimer;
        }    
        else if (gameObject.name == "330ft") {
            TimingSystem.Time330ft = LevelControl.RaceTimer;
        }
        else if (gameObject.name == "60ft") {
            TimingSystem.Time60ft = LevelControl.RaceTimer;
        }
        else if (gameObject.name == "RT") {
            TimingSystem.TimeRT = LevelControl.RaceTimer;
        }
        else if (gameObject.name == "Stage1") {
            TimingSystem.Stage1_1.intensity = 8;
            TimingSystem.Stage1_2.intensity = 8;
            // The flag stays 1 only while a collider is inside; OnTriggerExit puts it back to 0.
            TimingSystem.Stage1_Trigger = 1;
        }
        else if (gameObject.name == "Stage2") {
            TimingSystem.Stage2_1.intensity = 8;
            TimingSystem.Stage2_2.intensity = 8;
            TimingSystem.Stage2_Trigger = 1;
        } else if (gameObject.name == "RedlightDetect") {
            TimingSystem.RedlightDetected = 1;
        }
    }

    /// <summary>
    /// Only the stage zones react to leaving; timing zones keep whatever was recorded on entry.
    /// </summary>
    void OnTriggerExit (Collider Col) {
        if (gameObject.name == "Stage1") {
            TimingSystem.Stage1_1.intensity = 0;
            TimingSystem.Stage1_2.intensity = 0;
            TimingSystem.Stage1_Trigger = 0;
        } else if (gameObject.name == "Stage2") {
            TimingSystem.Stage2_1.intensity = 0;
            TimingSystem.Stage2_2.intensity = 0;
            TimingSystem.Stage2_Trigger = 0;
        }
    }
}
