/*
 * Holds references to one chart bar's image and its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour {

	public Image bar;
	public Text barText;

}
