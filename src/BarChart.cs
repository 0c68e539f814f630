using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BarChart : MonoBehaviour {

	public Bar barprefab; //link to our bar prefab so we can create more!
	private List<Bar> bars = new List<Bar>(); //keep track of our bars so we can destroy them
	private float chartWidth;

	// Use this for initialization
	void Start () {
	}


	void DisplayGraph(float[] vals) {
		ResetGraph();
		//loop over our values, creating new bars along the way...
		for(int i=0;i<vals.Length;i++) {
			Bar newbar = Instantiate(barprefab) as Bar;
			newbar.transform.SetParent(transform);
			if(i == 0){
				newbar.bar.color = new Color(1.0f, 0.7f, 0.0f, 0.5f);
				// 0.4 is labelled 1000KW. The second value is multiplied by 5000 and labelled KG.
				newbar.barText.text = (vals [i] * 2500.0f).ToString () + "KW";
			} else if (i == 1) {
				newbar.bar.color = new Color(1.0f, 0.7f, 0.0f, 0.5f);
				newbar.barText.text = (vals [i] * 5000.0f).ToString () + "KG";
			} else {
				newbar.bar.color = new Color(1.0f, 0.7f, 0.0f, 0.5f);
			}
			// SetParent keeps the world scale, so the local scale is reset here.
			newbar.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
//calculate the new width for our bar
			RectTransform sizeOfBar = newbar.bar.GetComponent<RectTransform>();
			// Each value is a fraction of chartWidth. For example, 0.5 on a width of 800 gives
			// 400.
			sizeOfBar.sizeDelta = new Vector2 (chartWidth * vals[i], sizeOfBar.sizeDelta.y);
			//add this bar to our bars list
			bars.Add(newbar);

		}
	}


	//clean up old bars so we can make a new one
	public void ResetGraph() {
		for(int i=0;i<bars.Count;i++) {
			Bar bar = bars[i];
			Destroy(bar.gameObject);
		}
		bars.Clear();
	}

	public void NewGraph(float[] values) {

		// Must be set before DisplayGraph, which scales every bar by it.
		chartWidth = Screen.width + GetComponent<RectTransform>().sizeDelta.x; //make our graph as wide as the screen to start

		DisplayGraph(values); //lets graph this shit!
	}
}
