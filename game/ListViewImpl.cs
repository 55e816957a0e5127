/*
 * Fills a ListView with rows built from the play-item prefab, using an adapter over four
 * placeholder objects created in Start. The adapter reuses any row object it is given and
 * otherwise instantiates a fresh, active, unit-scaled copy of the prefab.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ListViewImpl : MonoBehaviour
{

	public GameObject listItemPlayPref;
	public GameObject listItemPlayMinPref;
	public GameObject listItemTournamentPref;
	public GameObject listViewGameObject;
	public Text tables;
	public Text players;


	ListView listView;
	ArrayList arrayList;

	private class ItemAdapter : ListView.ListAdapter
	{

		GameObject itemGameObject;

		public ItemAdapter (GameObject go, ArrayList list) : base (go, list)
		{
			itemGameObject = go;
		}

		/// <summary>
		/// A null go means there is no reusable row for this position, so a new one is built;
		/// position is not read.
		/// </summary>
		public override GameObject getGameObject (GameObject go, int position)
		{
			if (go == null) {
				go = (GameObject)Instantiate (itemGameObject);
				go.transform.localScale = new Vector3 (1, 1, 1);
				go.SetActive (true);
			}
			Debug.Log ("Return GameObject=" + go);
			return go;
		}
	}

	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Call To Start");
		arrayList = new ArrayList ();
		arrayList.Add (new System.Object ());
		arrayList.Add (new System.Object ());
		arrayList.Add (new System.Object ());
		arrayList.Add (new System.Object ());
		listView = listViewGameObject.GetComponent<ListView> ();
		ItemAdapter adapter = new ItemAdapter (listItemPlayPref, arrayList);
		listView.setAdapter (adapter);
	}
	// Update is called once per frame
	void Update ()
	{
	}

	public void setTables (int counter)
	{

	}

	public void setPlayers (int counter)
	{

	}

}
