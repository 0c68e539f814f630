using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen pedal or button: input rises toward 1 while pressed and falls back to 0 on release.
/// </summary>
public class RCCUIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public float input;
	public float sensitivity = 5f; //Per second, up and down
	private bool pressing;

	void Update () {
		if (pressing) {
			input += Time.deltaTime * sensitivity;
		} else {
			input -= Time.deltaTime * sensitivity;
		}
		input = Mathf.Clamp01 (input);
	}

	public void OnPointerDown (PointerEventData eventData) {
		pressing = true;
	}

	public void OnPointerUp (PointerEventData eventData) {
		pressing = false;
	}
}
