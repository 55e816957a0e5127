using UnityEngine;
using Constants;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Entities;
using DG.Tweening;
using UnityEngine.UI;


public class AddGroupView : MonoBehaviour
{
   
    public GameObject superContainer;
    public GameObject[] addButtons;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /**event triggered on selecting any cards*/
    public void showAddButtons(GameObject cardSelected) {

        //first hide all buttons
        for (int a = 0; a < addButtons.Length; a++) {
            addButtons[a].SetActive(false);
        }


        //update add buttons as per card selected
        //check whether its from group else add to max group index
        for (int i = 0; i < superContainer.transform.childCount && i < 6 ; i++)
        {
           
            GameObject go = superContainer.transform.GetChild(i).gameObject;
            if (go.transform.childCount == 0)
            {
                continue;
            }

            //check if its same group continue and hide
            bool currentGroup = false;
            for (int j = 0; j < go.transform.childCount; j++)
            {
                GameObject card = go.transform.GetChild(j).gameObject;
                if (cardSelected == card)
                {
                    currentGroup = true;
                    break;
                }
            }

            //dont show button for same group
            if (currentGroup)
            {
                continue;
            }


            /***show buttons on top of the last card */
            Transform lastParent = go.transform.GetChild(go.transform.childCount - 1);

            addButtons[i].SetActive(true);

            RectTransform lastCardRect = lastParent.GetComponent<RectTransform>(); //card rect
            Vector3 posGpThis = lastCardRect.parent.transform.localPosition;  //group
            Vector3 posChThis = lastCardRect.transform.localPosition; //card

           
            RectTransform rectButton = addButtons[i].GetComponent<RectTransform>();
            Vector3 posButton = rectButton.localPosition;
            // Only x moves: the group's x plus the card's x inside it, so group 120 and card 30
            // put the button at 150; y and z keep their values.
            rectButton.localPosition = new Vector3(posGpThis.x + posChThis.x, posButton.y, posButton.z);


        }

    }

}
