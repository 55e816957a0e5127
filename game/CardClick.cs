using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Every card that is clicked raises one static event that carries the card's GameObject.
/// </summary>
public class CardClick : MonoBehaviour, IPointerClickHandler
{

    public delegate void OnCardClickEvent(GameObject card);
    public static event OnCardClickEvent OnCardClickEventer;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
       // With no subscriber, a click is ignored.
       if(OnCardClickEventer != null) {
           OnCardClickEventer(gameObject);
       }
    }
}
