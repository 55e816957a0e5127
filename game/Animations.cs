/*
 * Runs the card-table animations as Unity coroutines: dealing, flipping, fanning, discarding,
 * picking up and moving cards, a seat's countdown ring, and a sliding panel. The public deal
 * coroutine starts one per-card coroutine per seat and round. Those coroutines fill the shared
 * arrays user1MyCards and userCardsArray, and the deal later waits on those arrays before it flips
 * or lays out the cards. Nested coroutines are started through Instance, which Start sets, so
 * Start must run before any of them. Card data reaches CardProperty.setData from ISFSObject
 * values, and face sprites load from Resources under "sm/" plus the card number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sfs2X.Entities.Data;
using System;

public class Animations : MonoBehaviour
{

    /// <summary>
    /// Set in Start, so it points at the last Animations component to start.
    /// </summary>
    public static Animations Instance;
    public delegate void RemainningTimerEvent(float seconds);
    /// <summary>
    /// Raised every frame by ImageArcFill with the seat's remaining seconds as a fraction.
    /// </summary>
    public static event RemainningTimerEvent RemainningTimerEventer;
    /// <summary>
    /// Number of dealing rounds and the length of every hand array.
    /// </summary>
    private int cardCount = 13;
    /// <summary>
    /// Clones dealt to unvisibleDestination, indexed by round; the per-card coroutine writes them
    /// and the deal reads them for positioning and flipping.
    /// </summary>
    private GameObject[] user1MyCards;
    /// <summary>
    /// Holds one GameObject[cardCount] per destination, indexed by seat, for the clones dealt to
    /// the other seats.
    /// </summary>
    private ArrayList userCardsArray;
    private float rate;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Deals cardCount cards to each destination, then flies cards[13] and cards[14] to the right
    /// and left open slots and flips them. It then moves every other seat's cards into that seat's
    /// CardsContainer and fans them out. cards needs at least 15 entries.
    /// </summary>
    public IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject preFabsCardBack55, GameObject source, GameObject[] destinations, GameObject unvisibleDestination, Image parent, GameObject rightCardOpen, GameObject leftCardOpen, ISFSObject[] cards, float seconds) {

        // Example: with seconds 6 and four destinations, deltaSecond is 6/(4*1.5)=1 and rate
        // becomes 0.5.
        float deltaSecond = seconds / (destinations.Length * 1.5f);
        float time = 0.5f;
        rate = time / deltaSecond;

        System.Random rand = new System.Random();

        // The arrays are rebuilt on each deal, so every deal starts with empty slots that the
        // per-card coroutines fill.
        user1MyCards =  new GameObject[cardCount];
        userCardsArray = new ArrayList();
        
        for(int k = 0; k < destinations.Length; k++) {
            userCardsArray.Add(new GameObject[cardCount]);
        }

        // The layout is turned off while cards fly in, so the clones parented here keep the
        // positions the per-card coroutine gives them.
        HorizontalLayoutGroup hg = unvisibleDestination.gameObject.GetComponent<HorizontalLayoutGroup>();
        if(hg != null) {
            hg.enabled = false;
        }
        
        yield return new WaitForSeconds(0.2f);

        // Cards go out in round-robin order, so cardNo % destinations.Length equals the seat index
        // i. For example, with 4 seats, round 2 seat 1 gives cardNo 9, and 9%4=1. A new card
        // starts every 0.11 s without waiting for the previous flight, so 4 seats take about
        // 52*0.11=5.72 s.
        for(int k = 0, cardNo = 0; k < cardCount; k++) {
            for(int i = 0; i < destinations.Length; i++, cardNo++) {
                // k is passed as userCardNo, so each seat's k-th clone receives cards[k].
                Instance.StartCoroutine(cardDistributeAnimation(preFabsCardBack, preFabsCardBack55, source, destinations[i], unvisibleDestination, parent, cardNo, cards, k, destinations.Length));
                yield return new WaitForSeconds(0.11f);
            }
        }

        preFabsCardBack.SetActive(false);

        // The layout is turned back on once dealing ends, and the negative spacing makes the local
        // hand's cards overlap.
        unvisibleDestination.gameObject.AddComponent<HorizontalLayoutGroup>();
        hg = unvisibleDestination.gameObject.GetComponent<HorizontalLayoutGroup>();
        hg.enabled = true;
        hg.spacing = -27.0f;

        // The one-second pause gives the last flights time to land before the flips; cardRotate
        // returns at once for any slot that is still null.
        yield return new WaitForSeconds(1f);

        for(int i = 0; i < user1MyCards.Length; i++) {
            GameObject card = user1MyCards[i];
            Instance.StartCoroutine(cardRotate(card));
        }

        GameObject cloneSS = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        cloneSS.transform.SetParent(rightCardOpen.transform);
        cloneSS.SetActive(true);
        cloneSS.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
        cloneSS.GetComponent<CardClick>().enabled = false;
        CardProperty cp = cloneSS.GetComponent<CardProperty>();
        cp.setData(cards[13]);
        cloneSS.name = cp.cardNo;

        Vector3 vecSource = source.transform.position;
        Vector3 destpositions = rightCardOpen.transform.position;
        // With a speed factor of 11 this flight takes about 0.09 s; the left card's factor of 2
        // takes about 0.5 s. Vector3.Lerp clamps i, so the clone ends exactly on the slot.
        for (float i = 0; i < 1; )
        {  // i [0,1]
            i += Time.deltaTime * 11;
            cloneSS.transform.position = Vector3.Lerp(vecSource, destpositions, i);
            yield return null;
        }

        rightCardOpen.SetActive(true);
        // The parameters are reassigned so that the cardRotate calls below flip the clones and not
        // the slot objects.
        rightCardOpen = cloneSS;


        cloneSS = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        cloneSS.transform.SetParent(leftCardOpen.transform);
        cloneSS.SetActive(true);
        
        cloneSS.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
        cp = cloneSS.GetComponent<CardProperty>();
        cp.setData(cards[14]);
        cloneSS.name = cp.cardNo;

        vecSource = source.transform.position;
        destpositions = leftCardOpen.transform.position;
        for (float i = 0; i < 1; )
        {  // i [0,1]
            i += Time.deltaTime * 2;
            cloneSS.transform.position = Vector3.Lerp(vecSource, destpositions, i);
            yield return null;
        }

        leftCardOpen.SetActive(true);
        leftCardOpen = cloneSS;
        
        Instance.StartCoroutine(cardRotate(leftCardOpen));
        Instance.StartCoroutine(cardRotate(rightCardOpen));

        // For each seat except the local one, the deal waits for every card to arrive and moves it
        // into CardsContainer. After 0.3 s it shows the seat's CardsImage and destroys the
        // container's children.
        for(int j = 0; j < destinations.Length; j++) {
            if(unvisibleDestination == destinations[j]) {
                continue;
            }

            GameObject cardsContainer = GameUtil.findChildGameObject(destinations[j], "CardsContainer");

            GameObject[] userCards = (GameObject[])userCardsArray[j];
            for(int k = 0; k < userCards.Length; k++) {
                // The lambda reads k while this loop is suspended, so it always checks the current
                // slot until the per-card coroutine has stored that card.
                yield return new WaitWhile(() => userCards[k] == null);

                userCards[k].transform.position = cardsContainer.transform.position;
                userCards[k].transform.SetParent(cardsContainer.transform);

                userCards[k].SetActive(true);

                RectTransform cardRt = userCards[k].GetComponent<RectTransform>();
                cardRt.sizeDelta = new Vector2(19.75f, 26.4f);
                // Sibling index 0 puts each later card beneath the earlier ones.
                userCards[k].transform.Rotate(new Vector3(0, 0, 164));
                userCards[k].transform.SetSiblingIndex(0);
            }

            // cardExpend skips null entries, so the Destroy calls below do not break it.
            Instance.StartCoroutine(cardExpend(userCards));
            
            if(j == 0) {
                cardsContainer.transform.Rotate(new Vector3(0, 0, 180));
            }

            yield return new WaitForSeconds(0.3f);

            GameObject cardsImage = GameUtil.findChildGameObject(destinations[j], "CardsImage");
            cardsImage.SetActive(true);
            
            for(int k = 0; k < cardsContainer.transform.childCount; k++) {
                Destroy(cardsContainer.transform.GetChild(k).gameObject);
            }

            cardsImage.SetActive(true);
        }

    }

    /// <summary>
    /// Spins a card about Y at 190 degrees per second for about one second, starting with the back
    /// child (index 1) shown. After the halfway point it shows the front child (index 0) and puts
    /// the face sprite on the root Image. Once the spin ends, both children are hidden and the root
    /// Image is made opaque again, so the face sprite on the root is what stays visible. obj needs
    /// a CardProperty and at least two children.
    /// </summary>
    private IEnumerator cardRotate(GameObject obj) {
        if(obj == null) yield break;
        Image imgM = obj.GetComponent<Image>();
        CardProperty cp = obj.GetComponent<CardProperty>();

        GameObject front = obj.transform.GetChild(0).gameObject;
        GameObject back = obj.transform.GetChild(1).gameObject;
        front.SetActive(false);
        back.SetActive(true);

        // The root Image is transparent during the spin, so only the child sides show.
        Color c = imgM.color;
        c.a = 0;
        imgM.color = c;

        Image img = front.GetComponent<Image>();
        Sprite sprite = Resources.Load("sm/" + cp.cardNo, typeof(Sprite)) as Sprite;
        img.sprite = sprite;

        float tRotate = 0;
        float cRotate = 0;

        Transform fromAngle = obj.transform;
        for (float i = 0; i < 1; )
        {   
            i += Time.deltaTime;
            cRotate = 190f * Time.deltaTime;
            tRotate += cRotate;
            obj.transform.Rotate (new Vector3(0, cRotate, 0));
            if(i > 0.5f) {
                front.SetActive(true);
                back.SetActive(false);
                imgM.sprite = Resources.Load("sm/" + cp.cardNo, typeof(Sprite)) as Sprite;
            }
            yield return null;
        }

        obj.transform.localRotation = new Quaternion(0, 0, 0, 0);
        front.SetActive(false);
        back.SetActive(false);

        c.a = 1;
        imgM.color = c;
    }

    /// <summary>
    /// Fans the cards out by rotating card i a further i*10 degrees about Z, one card every 0.01 s;
    /// with 13 cards the last one turns 120 degrees. The coroutine then idles for two seconds.
    /// </summary>
    public IEnumerator cardExpend(GameObject[] objs) {
        WaitForSeconds delay = new WaitForSeconds(0.01f);
        for (int i = 0; i < objs.Length; i++) {
            if(objs[i] == null) continue;
            Transform fromAngle = objs[i].transform;
            objs[i].transform.Rotate (new Vector3(0, 0, i*10f));
            yield return delay;
        }
        yield return new WaitForSeconds(2);     
    }

    /// <summary>
    /// Sets an absolute Z angle on each card, from last to first, one card per frame.
    /// </summary>
    private IEnumerator cardPack(GameObject[] objs, float degree) {
        for (int i = objs.Length - 1; i >= 0; i--) {
            Transform fromAngle = objs[i].transform;
            objs[i].transform.eulerAngles = new Vector3(0, 0, degree);
            yield return null;
        }
    }

    /// <summary>
    /// Flies one dealt card from source. A card for the local hand uses the face prefab, goes under
    /// unvisibleDestination at sibling 0 and stays visible. Any other card uses the back prefab,
    /// goes under parent and is hidden on arrival. The clone is then stored by seat, using cardNo %
    /// totalDestinations, for the deal to collect.
    /// </summary>
    private IEnumerator cardDistributeAnimation(GameObject preFabsCardBack, GameObject preFabsCardBack55, GameObject source, GameObject destination, GameObject unvisibleDestination, Image parent, int cardNo, ISFSObject[] cards, int userCardNo, int totalDestinations) {
        if(destination == null) yield return null;

        float i = 0.0f;

        GameObject imgDestination = destination;

        GameObject clone = null;
        if(unvisibleDestination == imgDestination) {
            clone = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
            clone.transform.SetParent(unvisibleDestination.transform);
            clone.transform.SetSiblingIndex(0);
        } else {
            clone = Instantiate(preFabsCardBack, source.transform.position, source.transform.rotation);
            clone.transform.SetParent(parent.transform);
        }

        clone.SetActive(true);
        // The scale takes x and y from unvisibleDestination and places them in x and z.
        clone.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);

        if(SettingView.settingView.isAudio()) {
            SoundManager.Instance.playCardMoveAudio();
        }

        Vector3 vecSorce = source.transform.position;
        Transform destTrans    = imgDestination.transform;
        Vector3 destposition   = destTrans.position;

        // After the first local card exists, each new local card aims 0.7 units to the left of the
        // card from the previous round.
        if(unvisibleDestination == imgDestination && user1MyCards[0] != null) {
            destTrans    = user1MyCards[userCardNo-1].transform;
            destposition   = new Vector3(destTrans.position.x - 0.7f, destTrans.position.y, destTrans.position.z);
        } 

        for (; i < 1; )
        {   // i [0,1]
            // Speed factor 9: at 60 fps i grows by about 0.15 per frame, so a flight takes about 7
            // frames.
            i += Time.deltaTime * 9;
            clone.transform.position = Vector3.Lerp (vecSorce, destposition, i);
            yield return null;
        }

        CardProperty cp = clone.GetComponent<CardProperty>();
        cp.setData(cards[userCardNo]);
        // A clone goes into user1MyCards only when it is seat 0's card and that seat is
        // unvisibleDestination; in that case it also gets DragOrderObject and is named after its
        // card number. Every other clone goes into userCardsArray at its seat index.
        if(cardNo % totalDestinations == 0 && unvisibleDestination == imgDestination) {
            clone.name = cp.cardNo;
            clone.AddComponent(typeof(DragOrderObject));

            user1MyCards[userCardNo] = clone;
        } else if(cardNo % totalDestinations == 0) {
            ((GameObject[])userCardsArray[0])[userCardNo] = clone;
        } else if(cardNo % totalDestinations == 1) {
            ((GameObject[])userCardsArray[1])[userCardNo] = clone;
        } else if(cardNo % totalDestinations == 2) {
            ((GameObject[])userCardsArray[2])[userCardNo] = clone;
        } else if(cardNo % totalDestinations == 3) {
            ((GameObject[])userCardsArray[3])[userCardNo] = clone;
        } else if(cardNo % totalDestinations == 4) {
            ((GameObject[])userCardsArray[4])[userCardNo] = clone;
        } else if(cardNo % totalDestinations == 5) {
            ((GameObject[])userCardsArray[5])[userCardNo] = clone;
        }

        if(unvisibleDestination != imgDestination) {
            clone.SetActive(false);
        }

        preFabsCardBack.SetActive(false);
    }

    /// <summary>
    /// Flies a face-up copy of card from source to destination in about 1/3 s. The sprite is set
    /// before the flight, and the clone stays under destination afterwards.
    /// </summary>
    public IEnumerator discardCardAnimation(GameObject source, GameObject destination, ISFSObject card, GameObject preFabsCardBack55) {
        if(destination == null) yield return null;

        float i = 0.0f;

        GameObject imgDestination = destination;

        GameObject clone = null;
        clone = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        clone.transform.SetParent(destination.transform);
        clone.SetActive(true);

        clone.transform.localScale = new Vector3(destination.transform.localScale.x, 1, destination.transform.localScale.y);

        CardProperty cp = clone.GetComponent<CardProperty>();
        cp.setData(card);
        clone.name = cp.cardNo;

        Image img = clone.GetComponent<Image>();
        Sprite sprite = Resources.Load("sm/" + cp.cardNo, typeof(Sprite)) as Sprite;
        img.sprite = sprite;

        Vector3 vecSorce = source.transform.position;
        Transform destTrans    = imgDestination.transform;
        Vector3 destposition   = destTrans.position;

        for (; i < 1; )
        {   // i [0,1]
            i += Time.deltaTime * 3;
            // The null check lets the flight end quietly if the clone is destroyed during the
            // flight.
            if(clone != null) {
                clone.transform.position = Vector3.Lerp (vecSorce, destposition, i);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Flies a clone from source to destination in about 1/3 s and shows the card's face after the
    /// halfway point. With no card, the prefab image stays. On arrival the clone moves under
    /// subDestination, becomes draggable and is passed to onCoroutineFinish; without a
    /// subDestination it is destroyed.
    /// </summary>
    public IEnumerator pickCardAnimation(GameObject source, GameObject destination, GameObject subDestination, ISFSObject card, GameObject preFabsCardBack55, OnCoroutineFinish onCoroutineFinish = null) {
        if(destination == null) yield return null;

        float i = 0.0f;

        GameObject imgDestination = destination;

        GameObject clone = null;
        clone = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        clone.transform.SetParent(source.transform);
        clone.SetActive(true);

        if(clone == null) {
            yield return null;
        }

        clone.transform.localScale = new Vector3(destination.transform.localScale.x, 1, destination.transform.localScale.y);

        CardProperty cp = clone.GetComponent<CardProperty>();
        if(card != null) {
            cp.setData(card);
            clone.name = "" + cp.cardNo;
        }

        Vector3 vecSorce = source.transform.position;
        Transform destTrans    = imgDestination.transform;
        Vector3 destposition   = destTrans.position;

        for (; i < 1; )
        {   // i [0,1]
            i += Time.deltaTime * 3;
            clone.transform.position = Vector3.Lerp (vecSorce, destposition, i);
            if(card != null && i > 0.5f) {
                Image img = clone.GetComponent<Image>();
                Sprite sprite = Resources.Load("sm/" + cp.cardNo, typeof(Sprite)) as Sprite;
                img.sprite = sprite;
            }
            yield return null;
        }

        if(subDestination != null) {
            clone.transform.SetParent(subDestination.transform);
            clone.AddComponent(typeof(DragOrderObject));

            if(onCoroutineFinish != null) {
                onCoroutineFinish(clone);
            }

        } else {
            Destroy(clone);
        }
        
    }
    /// <summary>
    /// Receives the clone that landed under subDestination.
    /// </summary>
    public delegate void OnCoroutineFinish(UnityEngine.Object message);

     /// <summary>
     /// Fills a seat's TimerImage ring and counts down until timer clears wrappedBool. The implicit
     /// conversion reads Value each frame. Example: totalTime 30, completeTime 9 starts the fill at
     /// 10/30≈0.333 with remainingTime 22. The ring then runs 21 s, adding deltaTime/30 per frame,
     /// and the text shows the whole seconds left.
     /// </summary>
     public IEnumerator ImageArcFill(GameObject userSeat, int totalTime, int completeTime) {
        Debug.Log("ImageArcFill=" + totalTime + " completeTime=" + completeTime);
        Image imgArcFill = GameUtil.findGameObject(userSeat, "TimerImage").GetComponent<Image>();
        imgArcFill.fillAmount = (completeTime == 0 ? 0f : completeTime + 1f) / totalTime;
        Debug.Log("imgArcFill.fillAmount=" + imgArcFill.fillAmount);
        float frameTime = 0;
        float remainingTime = totalTime - completeTime + 1;
        ValueWrapper<bool> wrappedBool = new ValueWrapper<bool>(true);
        bool unwrapped = wrappedBool;

        Instance.StartCoroutine(timer(totalTime - completeTime, wrappedBool));

        GameUserView guv = userSeat.GetComponent<GameUserView>();
        Text timeDisplay = null;
        if(guv != null) {
            timeDisplay = guv.getTimerTextObject();
        }
        
        while (wrappedBool)
        {
            if (imgArcFill == null) break;
            frameTime = Time.deltaTime;     //frame time
            imgArcFill.fillAmount = imgArcFill.fillAmount + (frameTime / totalTime);
            remainingTime = remainingTime - frameTime;
            if(timeDisplay != null) {
                timeDisplay.text = "" + (int)remainingTime;
            }
            
            if(RemainningTimerEventer != null) {
                RemainningTimerEventer(remainingTime);
            }

            yield return null;
        }
        
    }

    /// <summary>
    /// Hides the seat's CardsImage and sets every CardsContainer child's Z angle to 0, from last to
    /// first, one child per frame. CardsContainer must exist.
    /// </summary>
    public IEnumerator cardPack(GameObject userSeat) {

        GameObject cardsImage = GameUtil.findChildGameObject(userSeat, "CardsImage");
        if(cardsImage != null) {
            cardsImage.SetActive(false);
        }
        
        GameObject cardContainer = GameUtil.findGameObject(userSeat, "CardsContainer");

        GameObject[] objs = new GameObject[cardContainer.transform.childCount];
        for(int i = 0; i < objs.Length; i ++) {
            objs[i] = cardContainer.transform.GetChild(i).gameObject;
        }

        for (int i = objs.Length - 1; i >= 0; i--) {
            Transform fromAngle = objs[i].transform;
            objs[i].transform.eulerAngles = new Vector3(0, 0, 0);
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Closes the local hand. It centres the container and gives the last two cards the prefab's
    /// sprite with clicks disabled. It then shrinks the width linearly over up to one second,
    /// stopping at 60, and packs the layout with -60 spacing. Any non-empty container must hold at
    /// least two children.
    /// </summary>
    public IEnumerator cardPackOfCurrentUser(GameObject userCardConatiner, GameObject preFabCard55) {
        RectTransform rtContent = userCardConatiner.GetComponent<RectTransform>();
        rtContent.pivot = new Vector2(0.5f, 0.5f);
        Vector3 v = rtContent.localPosition;
        rtContent.localPosition = new Vector3(0, v.y, v.z);

        if(userCardConatiner.transform.childCount != 0) {
            GameObject lastCard = userCardConatiner.transform.GetChild(userCardConatiner.transform.childCount - 1).gameObject;
            lastCard.GetComponent<Image>().sprite = preFabCard55.GetComponent<Image>().sprite;
            lastCard.GetComponent<CardClick>().enabled = false;

            lastCard = userCardConatiner.transform.GetChild(userCardConatiner.transform.childCount - 2).gameObject;
            lastCard.GetComponent<Image>().sprite = preFabCard55.GetComponent<Image>().sprite;
            lastCard.GetComponent<CardClick>().enabled = false;

            float wx = rtContent.sizeDelta.x;

            for (float i = 0; i < 1; )
            {   // i [0,1]
                i += Time.deltaTime;
                // Example: starting at width 600, the width is 300 after 0.5 s; it reaches the 60
                // floor once i reaches 0.9.
                float width = wx * (1-i);
                if(rtContent == null) {
                    break;
                }
                rtContent.sizeDelta = new Vector2(width, 75);
                if(width <= 60) {
                    rtContent.sizeDelta = new Vector2(60, 75);
                    break;
                }

                yield return null;
            }

            if(userCardConatiner != null && userCardConatiner.GetComponent<HorizontalLayoutGroup>() != null) {
                userCardConatiner.GetComponent<HorizontalLayoutGroup>().spacing = -60;
            }
        }
        
        Debug.Log("Card Pack of Current user complete");

        yield return null;
    }

    /// <summary>
    /// Waits seconds whole seconds, then clears the shared flag that ends the ImageArcFill loop.
    /// With seconds of zero or less, the flag is cleared before ImageArcFill's loop starts, so the
    /// loop never runs.
    /// </summary>
    private IEnumerator timer(int seconds, ValueWrapper<bool> enable) {
        for(int i = 0; i < seconds; i ++) {
            yield return new WaitForSeconds(1);
        }
        enable.Value = false;
    }

    /// <summary>
    /// Starts the panel one width to the left behind a transparent parent Image. DOTween then
    /// slides it to x 0 and darkens the parent to 0.8 alpha over 0.5 s. The coroutine returns
    /// without waiting for the tweens.
    /// </summary>
    public IEnumerator slideRightOpen(GameObject go) {
        RectTransform rtContent = go.GetComponent<RectTransform>();
        Vector3 pos = go.transform.localPosition;
        Transform parent = go.transform.parent;
        go.transform.localPosition = new Vector3(-rtContent.rect.width, pos.y, pos.z);
        Image parentImg = parent.GetComponent<Image>();
        parentImg.color = new Color(0, 0, 0, 0);
        go.SetActive(true);
        parent.gameObject.SetActive(true);
        go.transform.DOLocalMoveX(0, 0.5f);

        parentImg.DOColor(new Color(0, 0, 0, 0.8f), 0.5f);
        yield return 0;
    }

    /// <summary>
    /// Reverses the slide and fade, then waits the same 0.5 s before it deactivates the parent, so
    /// the tween can finish while the parent is still visible.
    /// </summary>
    public IEnumerator slideRightClose(GameObject go) {
        if(go == null) yield break;
        Transform parent = go.transform.parent;
        Image parentImg = parent.GetComponent<Image>();
        RectTransform rtContent = go.GetComponent<RectTransform>();
        Vector3 pos = go.transform.localPosition;
        go.transform.DOLocalMoveX(-rtContent.rect.width, 0.5f);
        parentImg.DOColor(new Color(0, 0, 0, 0 ), 0.5f);
        yield return new WaitForSeconds(0.5f);
        go.transform.parent.gameObject.SetActive(false);
        yield return 0;
    }

    /// <summary>
    /// A reference box for a value, so one coroutine can observe a change that another coroutine
    /// makes. Converting a null wrapper to T gives default(T).
    /// </summary>
    public class ValueWrapper<T>
    {
        public ValueWrapper()
        {
        }

        public ValueWrapper(T value)
        {
            Value = value;
        }

        public T Value
        {
            get;
            set;
        }

        public static implicit operator T(ValueWrapper<T> wrapper)
        {
            return wrapper == null ? default(T) : wrapper.Value;
        }
    }

    /// <summary>
    /// Hides card and flies a copy of it from card's position to destination at speed factor 5,
    /// which takes about 0.2 s. When the copy lands, the copy is destroyed, the original is
    /// reparented under destination and shown again, and callback runs.
    /// </summary>
    public IEnumerator cardMove(GameObject sourceParent, GameObject card, GameObject destination, System.Action callback) {
        if(destination == null) yield break;

        float i = 0.0f;
        float rate = 5f;

        GameObject imgDestination = destination;

        GameObject clone = null;
        clone = Instantiate(card);
        clone.transform.SetParent(sourceParent.transform);
        clone.transform.localScale = new Vector3(destination.transform.localScale.x, 1, destination.transform.localScale.y);
        clone.SetActive(true);

        if(clone == null) {
            yield break;
        }

        // This overrides the scale set above, so the copy flies at unit scale.
        clone.transform.localScale = new Vector3(1, 1, 1);

        Vector3 vecSorce = card.transform.position;
        Transform destTrans    = imgDestination.transform;
        Vector3 destposition   = destTrans.position;

        card.SetActive(false);

        for (; i < 1; )
        {   // i [0,1]
            i += Time.deltaTime * rate;
            clone.transform.position = Vector3.Lerp (vecSorce, destposition, i);
            yield return null;
        }

        // card may have been destroyed during the flight; the copy is destroyed and callback still
        // runs in either case.
        if(card != null) {
            card.transform.SetParent(imgDestination.transform);
            card.SetActive(true);
        } else {
            Debug.Log("Card is null");
        }
        
        Destroy(clone);
        if(callback != null) {
            callback();
        }
    }

}
