using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ListGroup : MonoBehaviour {
	
	public bool multipleSelect = false;
	public Color normalColor;
	public Color selectedColor;
	/// <summary>
	/// Created in Start, so selectItem and getSelectedRows need Start to have run.
	/// </summary>
	private ArrayList selectedRows;

	// Use this for initialization
	void Start () {
		selectedRows = new ArrayList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void selectItem(GameObject go){
		
		
		// In single-select mode every child is repainted normal before the new row is highlighted.
		// Every child needs an Image.
		for(int i=0;((!multipleSelect) && (i<transform.childCount));i++){
			Image img = transform.GetChild(i).GetComponent<Image>();
			img.color = normalColor;
		}
		
		Image rowImage = go.GetComponent<Image>();
		
		// Multiple-select toggles the row in and out of the selection.
		if(multipleSelect){
			if(selectedRows.Contains(go)){
				rowImage.color=normalColor;
				selectedRows.Remove(go); // remove item from selected list
			}else{
				rowImage.color=selectedColor;
				selectedRows.Add(go); // add item to selected list
			}
		}else{
			rowImage.color=selectedColor;
			selectedRows.Clear(); // remove all item from selected list
			selectedRows.Add(go);
			
		}
		
	}
	
	/// <summary>
	/// Returns the live list, not a copy, so callers that change it change the selection.
	/// </summary>
	public ArrayList getSelectedRows(){
		return selectedRows;
	}

	public GameObject getSelectedRow(){ //if multipleSelect false
		if(selectedRows.Count>0){
			return (GameObject)selectedRows[0];
		}
		return null;
	}
	
}
