/*
 * Holds public per-car values: price, premium, names, engine type, base speed, gears, weight,
 * torque and power, plus objects for the standard engine and three turbo and three supercharger
 * stages; its Start and Update do nothing.
 */
using UnityEngine;

public class CarDetails : MonoBehaviour {

    public int Price;
    public int Premium;

    public string GameObjectName;
    public string EngineType;

    public int BaseSpeed;
    public int Gears;
    public int BaseWeight;
    public int BaseEngineTorque = 400;
    public int BaseEnginePower = 300000;

    public GameObject StandardEngine;
    public GameObject Stage1Turbo;
    public GameObject Stage2Turbo;
    public GameObject Stage3Turbo;
    public GameObject Stage1Supercharger;
    public GameObject Stage2Supercharger;
    public GameObject Stage3Supercharger;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
