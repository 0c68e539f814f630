/*
 * Runs a drag-strip start. Once both staging triggers read 1, a two-second hold begins, and if
 * both are still set, the start blocker drops and a red-light detector is armed while lights 3, 2,
 * 1 and Go come on. StageComplete tracks the phase (0 idle, 2 holding, 1 ready, 3 sequencing) so
 * that each coroutine starts once. The AI car is held until RaceStarted is 1, and
 * RedlightDetected, set outside this class, ends the race.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DragTiming : MonoBehaviour {
	public StartLevel LevelManager;
	public float TimeRT;
	public float Time60ft;
	public float Time330ft;
	public float Time18;
	public float SpeedMPH18;
	public float Time1000;
	public float Time14;
	public float SpeedMPH14;

	public Text      TextTimeRT;
	public Text      TextTime60ft;
	public Text      TextTime330ft;
	public Text      TextTime18;
	public Text      TextSpeedMPH18;
	public Text      TextTime1000;
	public Text      TextTime14;
	public Text      TextSpeedMPH14;

	public GameObject StartBlocker;
	public GameObject StartBlockerAI;
	public GameObject RedlightDetect;
	public int RedlightDetected=0;
	public int RaceStarted;

	public int Stage1_Trigger;
	public Light Stage1_1;
	public Light Stage1_2;

	public int Stage2_Trigger;
	public Light Stage2_1;
	public Light Stage2_2;

	public Light Light3;
	public Light Light2;
	public Light Light1;
	public Light LightGo;
	public Light LightRed;

	public GameObject Timeslip;
	int StageComplete;
	SAICSmartAICar AICar;
	public void UpdateTimeslip(){
		TextTimeRT.text=TimeRT.ToString();
		TextTime60ft.text=Time60ft.ToString();
		TextTime330ft.text=Time330ft.ToString();
		TextTime18.text=Time18.ToString();
		// Both speeds are divided by 1.6 before display.
		TextSpeedMPH18.text=(SpeedMPH18/1.6).ToString();
		TextTime1000.text=Time1000.ToString();
		TextTime14.text=Time14.ToString();
		TextSpeedMPH14.text=(SpeedMPH14/1.6f).ToString();
	}

	void Update () {
		if (AICar==null){
			AICar=GameObject.FindGameObjectWithTag ("AI").GetComponent<SAICSmartAICar> ();
		}else{
			if (RaceStarted==0){
				AICar.canControl=false;	
			}
		}
		
		if ((Stage1_Trigger==1)&&(Stage2_Trigger==1)&&(StageComplete==0)){
			LevelManager.LevelText.text="Ready!";
			// Moving to 2 before starting the coroutine stops this branch from firing on later
			// frames.
			StageComplete=2;
			StartCoroutine (CountDown());
		}

		if ((StageComplete==1)&&(RaceStarted==0)){
			StartBlocker.SetActive(false);
			RedlightDetect.SetActive(true);
			RedlightDetect.GetComponent<Collider>().enabled=true;
			LevelManager.LevelText.text=" ";
			StageComplete=3;
			StartCoroutine (CountDownStart());
		}

		if (RedlightDetected==1){
			LightRed.intensity=8;
			LevelManager.RaceTimer=99;
			LevelManager.GameOver();
		}
	}

	IEnumerator CountDown() {
		yield return new WaitForSeconds (2);
		// If either trigger was released during the hold, the phase returns to 0 and staging
		// restarts it.
		if ((Stage1_Trigger==1)&&(Stage2_Trigger==1)){
			StageComplete=1;
		}else{
			StageComplete=0;
		}
	} 

	IEnumerator CountDownStart() {
		// Go comes 1.4 seconds in (0.5 + 0.3 + 0.3 + 0.3), when the detector switches off. The Go!
		// text clears 0.3 seconds later.
		yield return new WaitForSeconds (0.5f);
		Light3.intensity=8;
		yield return new WaitForSeconds (0.3f);
		Light2.intensity=8;
		yield return new WaitForSeconds (0.3f);
		Light1.intensity=8;
		yield return new WaitForSeconds (0.3f);
		LightGo.intensity=8;
		RedlightDetect.SetActive(false);
		RedlightDetect.GetComponent<Collider>().enabled=false;
		LevelManager.RaceTimer=0;
		LevelManager.LevelText.text="Go!";
		RaceStarted=1;
		StartBlockerAI.GetComponent<Collider>().enabled=false;
		if (AICar){
			AICar.canControl=true;
		}
		yield return new WaitForSeconds (0.3f);
		LevelManager.LevelText.text=" ";
	} 


}
