// ListBox: one box of the carousel list, linked to the boxes before and after it in the ring.
using UnityEngine;

public class ListBox : MonoBehaviour
{
	public int listBoxID;
	public ListBox lastListBox;
	public ListBox nextListBox;
}
