/*
 * Places one button under each of the first four meld groups in superContainer, lining the buttons
 * up with the groups' running widths.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeldGroupView: MonoBehaviour
{
	public GameObject superContainer;
	public GameObject[] meldButtons;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void showMeldButtons()
	{
		for (int i = 0; i < meldButtons.Length; i++)
		{
			meldButtons[i].SetActive(false);
		}
		float x=2.5f;
		// x starts at 2.5 and grows by every group's width, empty ones included; a group with
		// cards gets its button at x - 385, e.g. widths 100 and 80 with the second empty put
		// button 0 at -382.5 and, if the third has cards, button 2 at -202.5.
		for (int i = 0; i < superContainer.transform.childCount && i<4; i++)
		{
			GameObject go = superContainer.transform.GetChild(i).gameObject;
			RectTransform rt = go.GetComponent<RectTransform>();
			Vector2 s = rt.sizeDelta;
			if (go.transform.childCount == 0)
			{
				x += s.x;
				continue;
			}
			RectTransform R = meldButtons[i].GetComponent<RectTransform>();
			Vector3 Pos = R.localPosition;
			R.localPosition = new Vector3(x-385, Pos.y, Pos.z);
			meldButtons[i].SetActive(true);
			Pos = R.localPosition;
            x += s.x;
		}
	}
}
