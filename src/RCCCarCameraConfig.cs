/*
 * Each time this component is enabled, it copies its distance and height onto the main camera's
 * RCCCarCamera, if that camera has one.
 */
using UnityEngine;

public class RCCCarCameraConfig : MonoBehaviour
{
    public float distance = 10f;
    public float height = 1f;

    private void Start()
    {
    }

    private void OnEnable()
    {
        Camera main = Camera.main;
        if (main)
        {
            if (main.GetComponent<RCCCarCamera>())
            {
                main.GetComponent<RCCCarCamera>().distance = this.distance;
                main.GetComponent<RCCCarCamera>().height = this.height;
            }
        }
    }
}
