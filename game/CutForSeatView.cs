/*
 * Plays the cut-for-seat deal. A card back flies from cardSource to each seat, the seat then shows
 * its card, and afterwards the seat holding the selected card pulses. distributCards picks the
 * seats, with only slots 0 and 3 when maxPlayer is "2". It reads the card list and the selected
 * card from the server object, remembers the matching seat, and starts the deal on
 * Animations.Instance. The deal starts one flight coroutine per card and then the pulse. Start
 * must have run so that gameController is set.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutForSeatView : MonoBehaviour
{
    #region Inspector 
    /// <summary>
    /// Seat images in slot order. Two-player games index slot 3, so at least four entries are
    /// needed.
    /// </summary>
    public GameObject[] cardsDestination;
    public GameObject cardSource;

    public GameObject preFabsCardBack;
    #endregion
    private GameBoardController gameController;
    /// <summary>
    /// Set by distributCards to the seat whose card equals the selected card, and read when the
    /// deal finishes.
    /// </summary>
    private GameObject selectedForCutSeatCard;
    void Start()
    {
        gameController = this.GetComponent<GameBoardController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void distributCards(ISFSObject obj)
    {

        GameRecord gr = gameController.getGameRecord();
        // This local shadows the field of the same name, and hideCards still uses the full field.
        GameObject[] cardsDestination;
        if (gr.maxPlayer == "2")
        {
            cardsDestination = new GameObject[2];
            cardsDestination[0] = this.cardsDestination[0];
            cardsDestination[1] = this.cardsDestination[3];
        }
        else
        {
            cardsDestination = this.cardsDestination;
        }

        ISFSArray sfsArrays = obj.GetSFSArray("CARD_LIST_CUT_FOR_SEAT");
        string selectedCard = obj.GetSFSObject("SELECTED_CARD_CUT_FOR_SEAT").GetUtfString("CARD_RESOURCE_VALUE");

        // cards[i] goes to seat i, so the list must not be longer than the chosen seats. If
        // several cards match the selected value, the last one wins. With no match, the field
        // keeps its earlier value.
        string[] cards = new string[sfsArrays.Size()];
        for (int i = 0; i < sfsArrays.Size(); i++)
        {
            cards[i] = sfsArrays.GetSFSObject(i).GetUtfString("CARD_RESOURCE_VALUE");
            if(selectedCard == cards[i])
            {
                this.selectedForCutSeatCard = cardsDestination[i];
            }
        }
        Animations.Instance.StartCoroutine(cardDistributeAnimation(preFabsCardBack, cardSource, cardsDestination, cards, 1));
    }

    public void hideCards()
    {
        foreach (var item in cardsDestination)
        {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Flights are started one after another with only a tiny wait between them, so they overlap.
    /// The pulse starts as soon as the last flight is started, not when it lands. With an empty
    /// card list the pulse starts at once.
    /// </summary>
    private System.Collections.IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject source, GameObject[] destinations, string[] cards, float seconds)
    {


        float deltaSecond = seconds / (destinations.Length * 1.5f);

        float time = 0.5f;
        float rate = 0;
        int i = 0;
        rate = (time / deltaSecond);
        while (i < cards.Length)
        {
            i = 0;
            while (i < cards.Length)
            {
                Animations.Instance.StartCoroutine(cardDistributeAnimation(preFabsCardBack, source, destinations[i], cards[i]));
                yield return new WaitForSeconds(0.001f);
                i++;
            }
        }
        Animations.Instance.StartCoroutine(selectedCardAnimation(selectedForCutSeatCard, 4));
    }

    /// <summary>
    /// A null seat ends the flight immediately and nothing is shown. Otherwise a clone of the card
    /// back is moved from source to the seat over about 0.5 s. The seat is then activated, given
    /// the sprite "sm/"+card, and the clone is destroyed.
    /// </summary>
    private System.Collections.IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject source, GameObject destination, string card)
    {

        if (destination == null)
        {
            yield break;
        }

        float i = 0.0f;

        GameObject imgDestination = destination;

        GameObject clone = null;
        clone = Instantiate(preFabsCardBack, destination.transform.position, destination.transform.rotation) as GameObject;
        clone.SetActive(true);
        clone.transform.SetParent(destination.transform.parent);
        // The clone takes the seat's x scale, a fixed 1 for y, and the seat's y scale for z.
        clone.transform.localScale = new Vector3(destination.transform.localScale.x, 1f, destination.transform.localScale.y);
        Vector3 vecSorce = source.transform.position;
        Transform destTrans = imgDestination.transform;
        Vector3 destposition = destTrans.position;
        while (i < 1.0f)
        {
            // At 60 fps, i grows about 0.033 per frame and reaches 1 after about 30 frames. Lerp
            // clamps i to 1, so the last step lands exactly on the seat.
            i += Time.deltaTime / 0.5f; //0.5f speed
            clone.transform.position = Vector3.Lerp(vecSorce, destposition, i);
            yield return null;
        }
        imgDestination.SetActive(true);
        // If no sprite exists at that path, Resources.Load returns null and the image ends up with
        // no sprite.
        Sprite sprite = Resources.Load("sm/" + card, typeof(Sprite)) as Sprite;
        Image img = imgDestination.GetComponent<Image>();
        img.sprite = sprite;
        Destroy(clone);

    }


    /// <summary>
    /// For about `seconds` seconds, the card grows by 0.01 per frame on x and y until it has grown
    /// 0.2, which takes about 20 frames. It then shrinks back to its start size and repeats, giving
    /// a pulse.
    /// </summary>
    private System.Collections.IEnumerator selectedCardAnimation(GameObject card, int seconds)
    {
        bool right = true;
        float scaleDuration = 0.7f;

        float xChangeValues = 0.01f;
        float maxChangeValues = 0.2f;
        float incCount = 0.0f;
        bool wrappedBool = true;

        float i = 0.0f;
        while (i < 1.0f)
        {
            i += Time.deltaTime / seconds;

            if (right)
            {
                card.transform.localScale += new Vector3(xChangeValues, xChangeValues, 0);

                incCount += xChangeValues;

                if (incCount >= maxChangeValues)
                {
                    right = false;
                }
            }
            else
            {
                card.transform.localScale += new Vector3(-xChangeValues, -xChangeValues, 0);
                incCount -= xChangeValues;
                if (incCount <= 0)
                {
                    right = true;
                }
            }
            yield return null;
        }
        // Takes off whatever growth is left when time runs out, so the seat returns to its
        // starting scale up to float rounding.
        card.transform.localScale += new Vector3(-incCount, -incCount, 0);

    }

}
