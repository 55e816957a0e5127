// ListPositionCtrl: the carousel list; a horizontal drag moves its boxes round the ring, and on release the nearest box snaps to the centre.
using UnityEngine;

public class ListPositionCtrl : MonoBehaviour
{
	public ListBox[] listBoxes;
	// Distance in local units between neighbouring boxes.
	public float boxGap = 300f;

	bool dragging;
	float lastMouseX;

	/// <summary>
	/// Box 0 starts at the centre; listBoxes is filled by CheckPositions when the list is enabled.
	/// </summary>
	void Start()
	{
		placeBoxes(0);
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			dragging = true;
			lastMouseX = Input.mousePosition.x;
		}
		else if (dragging && Input.GetMouseButton(0))
		{
			placeBoxes(listBoxes[0].transform.localPosition.x + Input.mousePosition.x - lastMouseX);
			lastMouseX = Input.mousePosition.x;
		}
		else if (dragging)
		{
			dragging = false;
			float nearest = listBoxes[0].transform.localPosition.x;
			foreach (ListBox box in listBoxes)
			{
				if (Mathf.Abs(box.transform.localPosition.x) < Mathf.Abs(nearest))
					nearest = box.transform.localPosition.x;
			}
			placeBoxes(listBoxes[0].transform.localPosition.x - nearest);
		}
	}

	/// <summary>
	/// Puts box 0 at x and each following box boxGap to the right of the one before it. A box that
	/// would go past either end of the ring comes back in at the other end, so the box after the
	/// last one is the first.
	/// </summary>
	void placeBoxes(float x)
	{
		float ringWidth = boxGap * listBoxes.Length;
		for (int i = 0; i < listBoxes.Length; i++)
		{
			float boxX = x + i * boxGap;
			boxX = boxX - ringWidth * Mathf.Floor((boxX + ringWidth / 2) / ringWidth);
			Vector3 position = listBoxes[i].transform.localPosition;
			listBoxes[i].transform.localPosition = new Vector3(boxX, position.y, position.z);
		}
	}
}
