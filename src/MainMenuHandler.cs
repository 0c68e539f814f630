/*
 * Switches main-menu panels and drives the orbit camera. Tune sub-panels are exclusive: each Show
 * method first calls HideTunePanels, which hides them all, clears the body sub-panels and
 * re-enables orbiting, then activates one panel. Wheels, tyres and suspension also stop orbiting
 * and place the camera at a fixed point. The camera is found once in Start, so these handlers need
 * Start to have run and an OrbitCamera on that object.
 */
using UnityEngine;

public class MainMenuHandler : MonoBehaviour {

    public GameObject       GetCoins;
    public GameObject       SettingsPanel;
    public GameObject       CarSelection;
    public GameObject       TuneCar;
    public GameObject       PaintPanel;
    public GameObject       WheelsPanel;
    public GameObject       TyresPanel;
    public GameObject       SuspensionPanel;
    public GameObject       SuspensionPurchaseButton;
    public GameObject       BodyPanel;
    public GameObject       BodyFrontPanel;
    public GameObject       BodyRearPanel;
    public GameObject       BodySideskirtsPanel;
    public GameObject       BodyBonnetPanel;
    public GameObject       BodySpoilerPanel;
    public GameObject       BodyGuardPanel;

    private GameObject      Camera;

	// Use this for initialization
	void Start () {
        GetCoins.SetActive(false);
        // Found by object name; every camera call below uses this cached reference.
        Camera = GameObject.Find("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowGetCoins() {
        GetCoins.SetActive(true);
    }

    public void HideGetCoins() {
        GetCoins.SetActive(false);
    }

    public void ShowTuneCar() {
        
        CarSelection.SetActive(false);
        // Clearing sub-panels first means the tune view opens with none of them showing.
        HideTunePanels();
        TuneCar.SetActive(true);
    }

    public void HideTuneCar() {
        CarSelection.SetActive(true);
        TuneCar.SetActive(false);
        Camera.GetComponent<OrbitCamera>().Enabled = true;
    }

    public void ShowSettingsPanel() {
        SettingsPanel.SetActive(true);
    }

    public void ShowPaintPanel() {
        HideTunePanels();
        PaintPanel.SetActive(true);
    }

    public void ShowWheelsPanel() {
        HideTunePanels();
        WheelsPanel.SetActive(true);
        // This must follow HideTunePanels, which has just re-enabled orbiting.
        Camera.GetComponent<OrbitCamera>().Enabled = false;
        Camera.GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-2.7f, -0.6f, 2.9f));
    }

    public void ShowTyresPanel() {
        HideTunePanels();
        TyresPanel.SetActive(true);
        Camera.GetComponent<OrbitCamera>().Enabled = false;
        Camera.GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-2.7f, -0.6f, 2.9f));
    }

    public void ShowSuspensionPanel() {
        HideTunePanels();
        SuspensionPanel.SetActive(true);
        Camera.GetComponent<OrbitCamera>().Enabled = false;
        Camera.GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-5f, -0.6f, 2.5f));
    }

    public void ShowBodyPanel() {
        HideTunePanels();
        BodyPanel.SetActive(true);
        // The body panel stops orbiting but leaves the camera where it is.
        Camera.GetComponent<OrbitCamera>().Enabled = false;
    }

    public void HideBodyPanels() {
        
        HideBodyPanel();
        
        BodyPanel.SetActive(false);
        
    }

    

    /// <summary>
    /// Hides each body sub-panel and destroys all of its children. The loops go from the last child
    /// to the first, so GetChild(i) stays within range.
    /// </summary>
    public void HideBodyPanel() {

        BodyFrontPanel.SetActive(false);
        BodyRearPanel.SetActive(false);
        BodySideskirtsPanel.SetActive(false);
        BodyBonnetPanel.SetActive(false);
        BodySpoilerPanel.SetActive(false);
        BodyGuardPanel.SetActive(false);

        int Count = 0;
        Count = BodyFrontPanel.transform.childCount;

        for (int i = Count - 1; i >= 0; i--) {
                Destroy (BodyFrontPanel.transform.GetChild(i).gameObject);
            }

        Count = BodyRearPanel.transform.childCount;

        for (int i = Count - 1; i >= 0; i--) {
                Destroy (BodyRearPanel.transform.GetChild(i).gameObject);
        }

        Count = BodySideskirtsPanel.transform.childCount;

        for (int i = Count - 1; i >= 0; i--) {
                Destroy (BodySideskirtsPanel.transform.GetChild(i).gameObject);
        }

        Count = BodyBonnetPanel.transform.childCount;

        for (int i = Count - 1; i >= 0; i--) {
                Destroy (BodyBonnetPanel.transform.GetChild(i).gameObject);
        }

        Count = BodySpoilerPanel.transform.childCount;

        for (int i = Count - 1; i >= 0; i--) {
                Destroy (BodySpoilerPanel.transform.GetChild(i).gameObject);
        }

        Count = BodyGuardPanel.transform.childCount;

        for (int i = Count - 1; i >= 0; i--) {
                Destroy (BodyGuardPanel.transform.GetChild(i).gameObject);
        }

         
        
    }

    public void HideTunePanels() {
        PaintPanel.SetActive(false);
        WheelsPanel.SetActive(false);
        TyresPanel.SetActive(false);
        SuspensionPanel.SetActive(false);
        BodyPanel.SetActive(false);
        // Every Show*Panel call therefore also empties the body sub-panels.
        HideBodyPanel();
        Camera.GetComponent<OrbitCamera>().Enabled = true;
    }
}
