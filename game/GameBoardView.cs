/*
 * Runs the table screen for one hand of a rummy-style game. This user's hand lives as group
 * containers under the panel that holds unvisibleDestination, while seats, the deck, the joker
 * slot and the discard stand show the other players and shared cards. Public methods react to
 * server-driven turn, discard, pick, pack and show events, and button handlers plus static drag
 * callbacks change the hand locally. Nearly every change ends in makeGroup, which resizes groups,
 * removes empty ones and reports the layout as GROUP_1 to GROUP_6. The cardPickEnable flag paces
 * each turn: a pick clears it and a discard sets it again. resetView returns everything to the
 * empty state between hands.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using UnityEngine.SceneManagement;
using Sfs2X.Entities.Variables;
using System.Collections.Generic;
using Sfs2X.Entities;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// Table-screen view for one rummy hand. Drag events and the remaining-timer event are static, so
/// every handler added in Start is removed again in OnDestroy to avoid calls into a destroyed view.
/// </summary>
public class GameBoardView : MonoBehaviour {

    /// <summary>
    /// Sibling components looked up once in Start. Event and button methods dereference these
    /// directly, so they rely on Start having run first.
    /// </summary>
    GameBoardController controller;
    TableView tableView;
    MeldGroupView meldGroupView;
    AddGroupView addGroupView;
    CardShowView cardShowView;

    /// <summary>
    /// Start reads TableView and DashboardView from this object.
    /// </summary>
    public GameObject MainCamera;
    /// <summary>
    /// preFabsCardBack is used only for the temporary face-down cards in userCardsSetup.
    /// preFabsCardBack55 is used for every face-up card made here (hand, joker, first discard) and
    /// is passed to the pick, discard and pack animations.
    /// </summary>
    public GameObject preFabsCardBack;
    public GameObject preFabsCardBack55;
    /// <summary>
    /// rightCardOpen holds the face-up joker card. leftCardOpen is the discard stand, whose last
    /// child is the newest discard and is the one a pick removes.
    /// </summary>
    public GameObject rightCardOpen;
    public GameObject leftCardOpen;
    /// <summary>
    /// unvisibleDestination is the template group inside the hand panel. It is cloned for new
    /// groups, used as the fallback drop target and never destroyed by makeGroup. pickedCardDrop is
    /// the middle waypoint of the pick animations.
    /// </summary>
    public GameObject unvisibleDestination, pickedCardDrop;
    /// <summary>
    /// source is the deck image. New cards are instantiated at its position, and deck picks animate
    /// from it. parent temporarily holds face-down cards in userCardsSetup.
    /// </summary>
    public Image source, parent;
    public GameObject currentUserSeat;

    /// <summary>
    /// Seat objects in display order. Slot 0 is this user's slot and is replaced by currentUserSeat
    /// for spectators. resetView and resetUserTimer skip any entry that is unvisibleDestination.
    /// </summary>
    public GameObject[] destinations;

    public Button showButton;
    public GameObject cardDiscard, cardGroup;
    public GameObject finishCard;
    public GameObject showCardsContainer;
    public GameObject meldGroupButtons, addGroupButtons;
    public GameObject bankTimer;
    public GameObject GameControlButtons;
    public GameObject reBuyButton;
    public GameObject playForRealChips;
    public Button leaveTableButton;
    public GameObject message;
    public Text deckRemainingSize;
    public Image signalStrength;
    public GameObject optionViewObject;
    public GameObject footerViewObject;

    /// <summary>
    /// The hand panel, cached in Start. Methods that write unvisibleDestination.transform.parent
    /// reach the same object, and each child of it is one card group.
    /// </summary>
    Transform parentUnvisible;
    /// <summary>
    /// True while this user may pick. It is cleared by a pick and set again by discardCard,
    /// showDiscardCardFrom, showCardEvent and resetView. The discard and show buttons stay hidden
    /// while it is true.
    /// </summary>
    bool cardPickEnable = true;
    /// <summary>
    /// Starts at 100 so the first tick under 10 s passes the 0.5 s gap test in
    /// remainningTimerEvent.
    /// </summary>
    float lastBeepSeconds = 100;
    /// <summary>
    /// The seat arc-fill coroutine for the current turn. It is stopped before a new one starts, so
    /// only one seat timer animates at a time.
    /// </summary>
    Coroutine timerCoroutine;
    public DashboardView dashView;
    OptionView optionView;
    FooterView footerView;
    /// <summary>
    /// The group detached from the hand panel by packAnimation. resetView destroys it.
    /// </summary>
    GameObject cContainer;

    public GameObject chatButton, tableMessageButton, tournaDetailButton;

    /// <summary>
    /// The joker card's value, used by pickDiscardCard to refuse joker picks from the discard pile.
    /// It stays null until the first deal of a hand and is cleared by resetView.
    /// </summary>
    string cardJoker = null;

    InputField inputField;
    RectTransform rectParent;

    /// <summary>
    /// Counts playerTurnEvent calls in the current hand. The deal resets it to 0, so a value of 1
    /// marks the first turn event, the only one where pickDiscardCard lets a joker be taken.
    /// </summary>
    short noOfTurnPlayInGame = 0;
    /// <summary>
    /// A card the user dropped on the discard area. It waits here until showDiscardCardFrom either
    /// matches it with the server's discard or puts it back in the hand.
    /// </summary>
    GameObject dragCardDiscard;
    public Button leftPannelOpen, leftPannelClose;
    /// <summary>
    /// Set once this user has held the turn in this hand and cleared again by resetView.
    /// </summary>
    bool firstTurnComplete = false;
    Coroutine beepCoroutine;
    /// <summary>
    /// The show-cards confirm dialog opened by showCardEvent. Both of its callbacks stop its timer
    /// and clear this field.
    /// </summary>
    DialogJoinConfirm djc;

    void Start()
    {
        // The controller lives on this same GameObject, and the other views come from MainCamera
        // and from the assigned button and panel objects. addGroupButtons is optional, so
        // addGroupView may stay null, and openAddButtons checks for that.
        controller = GetComponent<GameBoardController>();
        tableView = MainCamera.GetComponent<TableView>();
        dashView = MainCamera.GetComponent<DashboardView>();
        meldGroupView = meldGroupButtons.GetComponent<MeldGroupView>();
        if(addGroupButtons != null)
            addGroupView = addGroupButtons.GetComponent<AddGroupView>();
        cardShowView = showCardsContainer.GetComponent<CardShowView>();
        optionView = optionViewObject.GetComponent<OptionView>();
        footerView = footerViewObject.GetComponent<FooterView>();

        // The game record is read once here to choose the tournament and PRJ footer setup below.
        GameRecord gr = controller.getGameRecord();
        // rectParent supplies the panel height that makeGroup copies into the height of every
        // group container.
        parentUnvisible = unvisibleDestination.transform.parent.transform;
        rectParent = parentUnvisible.GetComponent<RectTransform>();

        //Events
        DragOrderContainer.DropCardEventer += new DragOrderContainer.DropCardEvent(dropCardEvent);
        DragFinishContainer.DropCardFinishEventer+= new DragFinishContainer.DropCardFinishEvent(dropCardFinishEvent);
        DragDiscardContainer.DropDiscardCardEventer += new DragDiscardContainer.DropDiscardCardEvent(DropDiscardCardEventer);
        // A spectator has no hand, so currentUserSeat fills slot 0 and receives timers and
        // animations like any other seat.
        if (controller.isSpectatorUser())
            destinations[0] = currentUserSeat;

        if (controller.isSpectatorUser())
        {
            optionViewObject.SetActive(true);
            GameControlButtons.SetActive(true);
        }

        // Tournament tables hide the option menus, chat and table message buttons and swap the
        // footer's last-hand and history buttons for the tournament lobby and tournament detail
        // buttons.
        if (gr.gameCategoryType != null && gr.gameCategoryType == "TOURNAMENT")
        {
            optionView.showMenus(false);
            tournaDetailButton.SetActive(true);
            chatButton.SetActive(false);
            tableMessageButton.SetActive(false);
            footerView.tLobby.SetActive(true);
            footerView.lastHand.SetActive(false);
            footerView.history.SetActive(false);
        }
        // Only the PRJ sub type turns on the footer's pointsRummyEnable mode. Every other value
        // turns it off.
        if (gr.gameSubType == "PRJ")
            footerView.pointsRummyEnable(true);
        else
            footerView.pointsRummyEnable(false);

        // The panel buttons forward straight to the controller, and the view keeps no state of its
        // own for them.
        leftPannelClose.onClick.AddListener(() =>
        {
            controller.closeLeftPannel();
        });
        leftPannelOpen.onClick.AddListener(() =>
        {
            controller.openLeftPannel();
        });

        // This is subscribed after controller is assigned, and remainningTimerEvent also checks
        // controller for null before using it.
        Animations.RemainningTimerEventer += new Animations.RemainningTimerEvent(remainningTimerEvent);
    }

    public GameBoardController getController()
    {
        return controller;
    }

    /// <summary>
    /// Shows the playForRealChips object only on PFF tables. When that field is not assigned,
    /// nothing is done.
    /// </summary>
    public void init(GameRecord gr)
    {
        if(playForRealChips!=null)
            playForRealChips.SetActive(gr.gameType == "PFF");
    }

    /// <summary>
    /// Input.GetKey is true on every frame the key is held, so the scene load is requested each of
    /// those frames.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("Main Manue");
        }
    }

    /// <summary>
    /// Removing with freshly made delegates works because delegate equality compares the target
    /// object and the method, so each -= matches the handler added in Start.
    /// </summary>
    public void OnDestroy()
    {
        DragOrderContainer.DropCardEventer -= new DragOrderContainer.DropCardEvent(dropCardEvent);
        DragFinishContainer.DropCardFinishEventer -= new DragFinishContainer.DropCardFinishEvent(dropCardFinishEvent);
        DragDiscardContainer.DropDiscardCardEventer -= new DragDiscardContainer.DropDiscardCardEvent(DropDiscardCardEventer);
        Animations.RemainningTimerEventer -= new Animations.RemainningTimerEvent(remainningTimerEvent);
    }

    /// <summary>
    /// Loads the sprite at Resources path "signal/" plus the number. When no such sprite exists,
    /// Resources.Load returns null and the image is left with no sprite.
    /// </summary>
    public void updateSignal(int no)
    {
        if (signalStrength != null)
        {
            Sprite imgSpriteSig = Resources.Load("signal/" + (no), typeof(Sprite)) as Sprite;
            signalStrength.sprite = imgSpriteSig;
        }
    }

    /// <summary>
    /// The advertisement is shown before any state check, so it shows even when the leave request
    /// is refused below.
    /// </summary>
    public void leaveTable()
    {
        Advertisement.Show();
        byte gameState = controller.getGameState();
        // BT tables can be left only while the state is 0 or 1.
        if (controller.getGameRecord().gameSubType.Contains("BT") && gameState != 0 && gameState != 1)
        {
            return;
        }
        // States 2, 3 and 10 or above ignore the leave button without any message. Allowed states
        // open a confirm dialog whose positive action is leaveTableConfirm.
        if ((gameState == 0 || gameState == 1 || gameState == 4 || (gameState >= 5 && gameState < 10)))
        {
            // The leave prompt does not open while it is this user's own turn.
            if (controller.getDeckCardForPick() == null || controller.getDeckCardForPick().GetUtfString("USER_NAME") != dashView.controller.getUser().nickName)
                dashView.openMessageDialog(leaveTableConfirm, "Are you sure you want to leave table?");
        }
    }

    /// <summary>
    /// This is the positive callback of the leave dialog. It asks the controller to leave and then
    /// closes the dialog.
    /// </summary>
    public void leaveTableConfirm()
    {
        controller.leaveTable();
        dashView.hideDialogStanderd();
    }

    public void cardsDistributeForCutSeat()
    {

    }

    /// <summary>
    /// Clears every per-hand visual and flag so the next deal starts from an empty table. It stops
    /// coroutines, empties the finish slot, stands, groups and seat card containers, hides the turn
    /// controls and restores the bank timer markers and pick permission.
    /// </summary>
    public void resetView()
    {
        if (beepCoroutine != null)
            Animations.Instance.StopCoroutine(beepCoroutine);
        // A card still waiting on the discard area belongs to the ending hand, so it is destroyed
        // rather than returned.
        if(dragCardDiscard!=null)
            Destroy(dragCardDiscard);
        resetUserTimer();
        optionView.resetOptions();
        dragCardDiscard = null;
        // The finish slot may still hold the card used to declare.
        GameUtil.Clear(finishCard.transform);

        // Each child is detached after Destroy is queued, since Destroy is deferred. Otherwise
        // childCount would never fall and the loop would not end.
        while (rightCardOpen.transform.childCount > 0)
        {
            Destroy(rightCardOpen.transform.GetChild(0).gameObject);
            rightCardOpen.transform.GetChild(0).gameObject.transform.SetParent(null);
        }
        while (leftCardOpen.transform.childCount > 0)
        {
            Destroy(leftCardOpen.transform.GetChild(0).gameObject);
            leftCardOpen.transform.GetChild(0).gameObject.transform.SetParent(null);
        }

        // Destroy is deferred, so childCount stays the same during these loops and index-based
        // iteration visits every child. Every group except the template is removed along with its
        // cards, and the template only loses its cards.
        for (int i = 0; i < parentUnvisible.childCount; i++)
        {
            Transform cContainer = parentUnvisible.GetChild(i);
            for (int j = 0; j < cContainer.childCount; j++)
            {
                Destroy(cContainer.GetChild(j).gameObject);
            }
            if (cContainer.gameObject != unvisibleDestination)
                Destroy(cContainer.gameObject);
        }
        // The template keeps the panel's height. Its own layout group is turned off until
        // setup13Cards enables it for the next hand.
        RectTransform rectPU = parentUnvisible.GetComponent<RectTransform>();
        RectTransform rect = unvisibleDestination.GetComponent<RectTransform>();
        // Sets the template back to a width of 480 so the next deal starts from one wide group.
        rect.sizeDelta = new Vector2(480, rectPU.sizeDelta.y);
        // The panel's children are centered again for the next hand.
        parentUnvisible.gameObject.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
        HorizontalLayoutGroup hg = unvisibleDestination.GetComponent<HorizontalLayoutGroup>();
        if (hg != null) hg.enabled = false;

        // The loop skips the template and reaches each seat's CardsContainer, which holds the
        // face-down cards of userCardsSetup.
        for (int k = 0; k < destinations.Length; k++)
        {
            if (destinations[k] == unvisibleDestination) continue; // the hand's group holds cards, not a seat's container
            GameObject cardsContainer = GameUtil.findGameObject(destinations[k], "CardsContainer");
            for (int j = 0; j < cardsContainer.transform.childCount; j++)
            {
                Destroy(cardsContainer.transform.GetChild(j).gameObject);
            }
            // CardsImage is the seat's hand image, which userCardsSetup turns on after dealing. It
            // is hidden here until the next deal.
            GameObject cimg = GameUtil.findChildGameObject(destinations[k], "CardsImage");
            if (cimg != null)
                cimg.SetActive(false);
        }

        //Dial Set
        showCardsContainer.SetActive(false);
        meldGroupButtons.SetActive(false);
        cardGroup.SetActive(false);
        cardDiscard.SetActive(false);
        GameControlButtons.SetActive(false);
        bankTimer.SetActive(false);
        optionView.autoDropChange(false);
        showButton.gameObject.SetActive(false);
        firstTurnComplete = false;
        controller.cutView.hideCards();
        // This is the group packAnimation moved out of the hand panel. It has to be destroyed here
        // because makeGroup no longer sees it.
        if (this.cContainer != null)
            Destroy(this.cContainer);

        //User dial 
        for (int i = 0; i < bankTimer.transform.childCount; i++)
        {
            bankTimer.transform.GetChild(i).gameObject.SetActive(true);
        }

        //Make Enable
        cardPickEnable = true;
        cardJoker = null;
        // The controller's top-left timer coroutine runs on the shared Animations instance, so it
        // is stopped there.
        if (controller.topLeftTimerCoroutine != null)
            Animations.Instance.StopCoroutine(controller.topLeftTimerCoroutine);
        resetUserTimer();
        // Closes the controller's bet split view if it exists.
        if (controller.saveBetSplitView != null)
            controller.saveBetSplitView.close();
    }

    /// <summary>
    /// Card 13 is the joker and card 14 is the first discard. Cards 0 to 12 are this user's hand,
    /// so at least 15 entries are needed.
    /// </summary>
    public void cardsDistributeForPlay(ISFSObject[] cards)
    {
        cardJoker = cards[13].GetUtfString("CARD_RESOURCE_VALUE");
        // These are the seats of the active users. For a spectator, slot 0 is switched to
        // currentUserSeat in both this array and destinations, so the deal also targets the
        // spectator's own seat.
        GameObject[] gosArr = controller.activeUserGameObjects(destinations);
        
        if (controller.isSpectatorUser())
        {
            gosArr[0] = currentUserSeat;
            destinations[0] = currentUserSeat;
        }
        // The full deal animation plays only when tab mode is on and lag is within the limit.
        // Otherwise cards are placed at once in one group.
        if (controller.isTabEnable() && controller.lastLagValue <= Constants.Application.MAX_LAG_VALUE)
        {
            // The deal animation gets the whole card array, the seats, the template group and both
            // stands, and runs over 3.0 seconds.
            Animations.Instance.StartCoroutine(Animations.Instance.cardDistributeAnimation(preFabsCardBack, preFabsCardBack55, source.gameObject, gosArr, unvisibleDestination, parent, rightCardOpen, leftCardOpen, cards, 3.0f));
        }
        else
        {
            // Without the animation, the joker goes to rightCardOpen and card 14 becomes the
            // single card on the discard stand.
            setDummyCard(cards[13]);
            setDiscardCard(cards[14]);
            // Cards 0 to 12 form GROUP_1 and the other five groups are empty, so setup13Cards
            // builds the hand as one group of 13.
            ISFSArray sfsArrayCards = new SFSArray();
            ISFSObject param = new SFSObject();
            param.PutSFSArray("GROUP_6", new SFSArray());
            param.PutSFSArray("GROUP_5", new SFSArray());
            param.PutSFSArray("GROUP_4", new SFSArray());
            param.PutSFSArray("GROUP_3", new SFSArray());
            param.PutSFSArray("GROUP_2", new SFSArray());
            for (int i = 0; i < 13; i++)
            {
                sfsArrayCards.AddSFSObject(cards[i]);
            }
            param.PutSFSArray("GROUP_1", sfsArrayCards);
            setup13Cards(param);

                // Places 13 temporary face-down cards on each other player's seat and then shows
                // the seat's CardsImage.
                userCardsSetup();
                Debug.Log("Card Distribute Here in disable tab");
            
        }
        // The next playerTurnEvent sees a counter of 0 and starts the regroup loop. The turn after
        // it, with the counter at 1, is the only one where a joker can be picked from the discard
        // pile.
        optionView.autoDropEnable(true);
        noOfTurnPlayInGame = 0;
    }

    public void cardsDistribute(ISFSObject obj) {    }

    /// <summary>
    /// Searches destinations in order and returns the first seat whose GameUserView reports the
    /// given name. Entries with no GameUserView are skipped.
    /// </summary>
    public GameObject userSeatByName(string userName)
    {
        foreach (GameObject go in destinations)
        {
            if (go == null) continue;
            GameUserView guv = go.GetComponent<GameUserView>();
            if (guv == null) continue;
            if (guv.getUserName() == userName)
            {
                return go;
            }
        }
        // Falls back to this user's own seat, which is not listed in destinations unless the user
        // is a spectator.
        if (currentUserSeat == null) return null;
        // This assumes currentUserSeat carries a GameUserView. A name that matches neither the
        // seats nor this seat returns null, and callers then fall back to currentUserSeat or skip
        // the animation.
        GameUserView guvCURRENT = currentUserSeat.GetComponent<GameUserView>();
        if (guvCURRENT.getUserName() == userName)
        {
            return currentUserSeat;
        }
        return null;
    }
    /// <summary>
    /// Handles the server's turn event. It returns any card left in the finish slot to the hand,
    /// refreshes the turn controls and the rebuy and drop options, rings the bell on this user's
    /// turn, replays a pick the server already recorded, and re-sends the layout.
    /// </summary>
    public void playerTurnEvent(ISFSObject obj, SettingView settingView)
    {
        GameObject p = unvisibleDestination.transform.parent.gameObject;
        if (finishCard.transform.childCount > 0)
        {
            // The card in the finish slot goes back to the last group. If that group is empty, it
            // goes to the one before it. This assumes the hand has at least two group containers.
            GameObject destinationGROUP = p.transform.GetChild(p.transform.childCount - 1).childCount > 0
                ? p.transform.GetChild(p.transform.childCount - 1).gameObject
                : p.transform.GetChild(p.transform.childCount - 2).gameObject;

            Animations.Instance.StartCoroutine(Animations.Instance.cardMove(this.gameObject,finishCard.transform.GetChild(0).gameObject, destinationGROUP, () =>
            {
                controller.getCardSelectedList().Clear();
                makeGroup();
            }));
        }
        if (beepCoroutine != null)
            Animations.Instance.StopCoroutine(beepCoroutine);
        // Both branches show GameControlButtons. Only a spectator has the option view hidden.
        if (controller.isSpectatorUser())
        {
            GameControlButtons.SetActive(true);
            optionViewObject.SetActive(false);
        }
        else
        {
            optionViewObject.SetActive(true);
            GameControlButtons.SetActive(true);
        }
        // Only the first turn event of a hand starts the half-second regroup loop. That loop
        // settles the layout of the freshly dealt cards.
        if (noOfTurnPlayInGame == 0)        //FOR GROUPING
            Animations.Instance.StartCoroutine(callMakeGroup());
        noOfTurnPlayInGame++;

        // The rebuy button first follows the auto-rebuy setting. It is then forced off on 101,
        // 201, BT2 and BT3 tables and in tournaments, whatever that setting is.
        reBuyButton.SetActive(!settingView.isAutoReBuy());
        if (controller.getGameRecord().gameSubType == "101" ||
            controller.getGameRecord().gameSubType == "201" ||
            controller.getGameRecord().gameSubType == "BT2" ||
            controller.getGameRecord().gameSubType == "BT3" ||
            controller.getGameRecord().gameCategoryType == "TOURNAMENT")
            reBuyButton.SetActive(false);
        // The drop-and-go option is offered only when more than two users are active.
        if (controller.activeUserSize() > 2)
            optionView.showDropNGo(true);
        else
            optionView.showDropNGo(false);
        // Once this user has held the turn, the flag stays true for the rest of the hand until
        // resetView clears it.
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.nickName || firstTurnComplete)
        {
            firstTurnComplete = true;
        }
        // The drop button is usable only while this user holds the turn. Both pick methods disable
        // it again once a card is taken.
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.nickName)
        {
            optionView.drop.GetComponent<Button>().interactable = true;
        }
        else
        {
            optionView.drop.GetComponent<Button>().interactable = false;
        }
        //SETTING
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.nickName)
        {
            if (settingView.isAudio()) SoundManager.Instance.playBellAudio();
            // If the server says a card was already picked but the hand still shows 13 cards, the
            // pick is replayed locally after 1 second without sending it again.
            if (findCardsInHand() == 13 && obj.GetUtfString("IS_CARD_PICKED") == "TRUE")
                Animations.Instance.StartCoroutine(pickCardEnum(obj));
        }

        // An empty list makes makeGroup lay out the groups again and send the current layout
        // without moving any card.
        makeGroup(new ArrayList());

        // The bank timer is hidden on GUN tables each turn, and the timer methods hide it too.
        if (controller.getGameRecord().gameSubType == "GUN")    
        {
            bankTimer.SetActive(false);
        }
    }

    /// <summary>
    /// Replays a pick the server already recorded, after 1 second, with sendEvent false so nothing
    /// is sent again.
    /// </summary>
    IEnumerator pickCardEnum(ISFSObject obj)
    {
        yield return new WaitForSeconds(1);
        ISFSObject data = obj.GetSFSObject("CARD_PICKED_EVENT_DATA");
        // Only the exact value "DECK_LOCALION" counts as a deck pick, and any other CARD_LOCATION
        // is treated as a pick from the discard pile.
        if (data.GetUtfString("CARD_LOCATION") == "DECK_LOCALION")
        {
            pickDeckCard(false);
        }
        else
        {
            pickDiscardCard(false);
        }
    }

    public void remainningTimerEvent(float rSeconds)
    {
        // Beeps during the last 9 seconds of this user's turn, at most once every 0.5 s. lastBeepSeconds
        // holds the time of the last beep, and it resets to 100 below 1 s so the next turn beeps
        // from the start.
        if (rSeconds < 10 && rSeconds >= 1 && controller != null && controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.nickName && controller.settingView.isAudio()
            && lastBeepSeconds - rSeconds>=0.5f )
        {
            // For example, with ticks at 9.8, 9.5 and 9.2 seconds, beeps sound at 9.8 and 9.2,
            // because 9.8 minus 9.5 is 0.3, which is below the 0.5 gap.
            SoundManager.Instance.playBeepAudio();
            lastBeepSeconds = rSeconds;
        }
        if (rSeconds < 1)
            lastBeepSeconds = 100;
    }
    /// <summary>
    /// Handles a timed turn end. On this user's turn, dialogs are closed only when the finish slot
    /// is empty, so a pending declare confirm survives. For anyone else's turn, all dialogs close.
    /// </summary>
    public void TimerTurnEvent(ISFSObject obj)
    {
        if (controller != null && controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.nickName)
        {
            if (finishCard.transform.childCount == 0)
                controller.dialogGames.hideAllDialog();
            // A timed turn that the server marks as picked while the hand has only 13 cards gets
            // the picked card added locally, from where it was picked, without sending it again.
            if (findCardsInHand() == 13 && obj.GetUtfString("IS_CARD_PICKED") == "TRUE")
                Animations.Instance.StartCoroutine(pickCardEnum(obj));
        }
        else
        {
            controller.dialogGames.hideAllDialog();
        }

    }

    IEnumerator playBeepContinue(int seconds)
    {
        while (seconds > 0 )
        {
            yield return new WaitForSeconds(0.5f);
            SoundManager.Instance.playBeepAudio();
        }
    }
    /// <summary>
    /// Handles the server's report that a card was discarded and the turn moved on. It updates life
    /// markers, trims the discard stand, animates the discard and restarts the seat timer for the
    /// player named in cardForPick.
    /// </summary>
    public void showDiscardCardFrom(ISFSObject obj, ISFSObject cardForPick, ISFSObject cardDiscarded, int totalTimer, int completeTime)
    {
        if (timerCoroutine != null)
            Animations.Instance.StopCoroutine(timerCoroutine);
        resetUserTimer();
        // The player in cardForPick is the one whose turn starts now. Life markers are updated
        // only when that is this user.
        string userName = cardForPick.GetUtfString("USER_NAME");
        if (DashboardController.getUserStatic().nickName == userName)
        {
            // The bank timer has three life markers. For example, a count of 1 hides children 2
            // and 1 and leaves one marker showing. A count of 3 or more hides none.
            int rCount = int.Parse(obj.GetUtfString("PLAYER_REMAINING_LIFE_COUNT"));
            for (int i = 3; i > rCount; i--)
                bankTimer.transform.GetChild(i - 1).gameObject.SetActive(false); ;
        }

        //Destroy all the discarded card from stand.
        while (leftCardOpen.transform.childCount > 1)
        {

            // Child 0 is detached before Destroy so childCount falls at once. The loop stops with
            // one child left, the newest discard, which pickDiscardCard and cardPickEvent later
            // find by its value.
            GameObject discardCardGO1 = leftCardOpen.transform.GetChild(0).gameObject;
            leftCardOpen.transform.GetChild(0).gameObject.transform.SetParent(null);
            Destroy(discardCardGO1);
        }

        userName = cardDiscarded.GetUtfString("USER_NAME");
        Debug.Log("Who is Discard Card " + userName);
        GameObject destination = userSeatByName(userName);
        Debug.Log("Who is Discard Card source" + destination);
        if (destination != null)
        {
            Debug.Log("Discard animation Play");
            GameObject discardCardGO=null;
            // This user's own card object was stored in discardCardOpen by discardCard or by
            // onPickCardAnimFinish, so the animation can start from that object.
            if (userName == dashView.controller.getUser().nickName)
            {
                discardCardGO = controller.discardCardOpen;
                // A card dragged onto the discard area is returned to the hand when the server
                // reports a different card as discarded.
                if (discardCardGO != dragCardDiscard && dragCardDiscard != null)//cardDrag for
                {
                    GameObject gP = unvisibleDestination.transform.parent.gameObject;
                    GameObject destinationGROUP = unvisibleDestination;
                    if (gP.transform.GetChild(gP.transform.childCount - 1).transform.childCount == 0)
                        destinationGROUP = gP.transform.GetChild(gP.transform.childCount - 2).gameObject;
                    dragCardDiscard.transform.SetParent(destinationGROUP.transform);
                    dragCardDiscard = null;
                }
                else
                    dragCardDiscard = null;
                //Enable Pick
                cardPickEnable = true;
            }
            else if (dragCardDiscard != null && dragCardDiscard != discardCardGO)
            {
                // When someone else's discard arrives, discardCardGO is null, so any pending
                // dragged card goes back into the last non-empty group, or into the template when
                // that group is empty.
                GameObject gP = unvisibleDestination.transform.parent.gameObject;
                GameObject destinationGROUP = unvisibleDestination;
                if (gP.transform.GetChild(gP.transform.childCount - 1).transform.childCount == 0)
                    destinationGROUP = gP.transform.GetChild(gP.transform.childCount - 2).gameObject;
                dragCardDiscard.transform.SetParent(destinationGROUP.transform);
                dragCardDiscard = null;
            }
            // With no local card object, as for other players, the animation starts from the seat.
            // This user's own card instead animates from its own object and is then destroyed.
            if (discardCardGO == null)
                Animations.Instance.StartCoroutine(Animations.Instance.discardCardAnimation(destination, leftCardOpen, cardDiscarded, preFabsCardBack55));
            else
            {
                Animations.Instance.StartCoroutine(Animations.Instance.discardCardAnimation(discardCardGO, leftCardOpen, cardDiscarded, preFabsCardBack55));
                discardCardGO.transform.SetParent(null);
                // The WaitForSeconds is only constructed here and is not yielded.
                new WaitForSeconds(0.1f);
                Destroy(discardCardGO);
            }
        }
        //Picked Card user name
        userName = cardForPick.GetUtfString("USER_NAME");
        Debug.Log("Who is Picked Card " + userName);
        // The timer seat falls back to currentUserSeat when no seat matches the name.
        destination = userSeatByName(userName);
        if (destination == null)
            destination = currentUserSeat;
        if (destination != null)
        {
            Debug.Log("Timer animation Play");
            GameUserView guv = destination.GetComponent<GameUserView>();
            if (guv != null)
                guv.setTimer(true);
            // The arc fill gets the total and elapsed times, and its handle is kept so
            // resetUserTimer and the next timer call can stop it.
            timerCoroutine = Animations.Instance.StartCoroutine(Animations.Instance.ImageArcFill(destination, totalTimer, completeTime));

        }
        // The bank timer shows only on this user's turn, except on GUN tables. Auto-drop is also
        // turned off here.
        if (userName == DashboardController.getUserStatic().nickName)
        {
            if (controller.getGameRecord().gameSubType == "GUN")
            {
                bankTimer.SetActive(false);
            }
            else
                bankTimer.SetActive(true);
            optionView.autoDropEnable(false);
            // The markers are set transparent and then green, so they end the loop green.
            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                Image ii = bankTimer.transform.GetChild(i).GetComponent<Image>();
                ii.color = new Color32(0, 0, 0, 0);
            }// Hide Dial
            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                Image ii = bankTimer.transform.GetChild(i).GetComponent<Image>();
                ii.color = new Color32(0, 131, 23, 255); ;
            }// Green Dial
        }
        else
        {
            // On other players' turns the bank timer is hidden.
            bankTimer.SetActive(false);
        }

        // Regroups after 0.2 s so that cards moved in this frame have settled first.
        Animations.Instance.StartCoroutine(reShapeGroup());
    }

    /// <summary>
    /// Waits 0.2 seconds, then lays out again and re-sends.
    /// </summary>
    IEnumerator reShapeGroup()
    {
        yield return new WaitForSeconds(0.2f);
        makeGroup(new ArrayList());
    }

    /// <summary>
    /// Starts the turn timer for a named player. It does the same life-marker, arc-fill and
    /// bank-timer steps as showDiscardCardFrom but touches no cards and leaves auto-drop unchanged.
    /// </summary>
    public void startTimerFor(ISFSObject obj, string userName, int totalTimer, int completeTime)
    {
        resetUserTimer();
        if (DashboardController.getUserStatic().nickName == userName)
        {
            // int.Parse throws when PLAYER_REMAINING_LIFE_COUNT is not a number, and the timer is
            // then not started.
            int rCount = int.Parse(obj.GetUtfString("PLAYER_REMAINING_LIFE_COUNT"));
            Debug.Log("Remaining Life=" + rCount);
            for (int i = 3; i > rCount; i--)
                bankTimer.transform.GetChild(i - 1).gameObject.SetActive(false); ;
        }
        // This stops any earlier arc fill so that only this player's seat animates.
        if (timerCoroutine != null) Animations.Instance.StopCoroutine(timerCoroutine);
        GameObject destination = userSeatByName(userName);
        if (destination == null) destination = currentUserSeat;
        if (destination != null)
        {
            Debug.Log("Timer animation Play");
            GameUserView guv = destination.GetComponent<GameUserView>();
            if (guv != null)
                guv.setTimer(true);
            timerCoroutine = Animations.Instance.StartCoroutine(Animations.Instance.ImageArcFill(destination, totalTimer, completeTime));
        }
        if (userName == DashboardController.getUserStatic().nickName)
        {
            if (controller.getGameRecord().gameSubType == "GUN")
            {
                bankTimer.SetActive(false);
            }
            else
                bankTimer.SetActive(true);
            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                Image ii = bankTimer.transform.GetChild(i).GetComponent<Image>();
                ii.color = new Color32(0, 0, 0, 0);
            }// Hide Dial
            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                Image ii = bankTimer.transform.GetChild(i).GetComponent<Image>();
                ii.color = new Color32(0, 131, 23, 255); ;
            }// Green Dial
        }
        else
        {
            bankTimer.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the pack for a player. Their seat is disabled, and for this user every card is
    /// gathered into one group that is moved out and folded. Other players' seats run the generic
    /// pack animation.
    /// </summary>
    public void packAnimation(string userName)
    {
        resetUserTimer();
        if (timerCoroutine != null) Animations.Instance.StopCoroutine(timerCoroutine);
        GameObject destination = userSeatByName(userName);
        if (destination == null) destination = currentUserSeat;
        if (destination != null)
        {
            GameUserView guv = destination.GetComponent<GameUserView>();
            // This assumes the seat has a GameUserView. currentUserSeat is used when no seat
            // matches.
            guv.setUserEnable(false);
            Debug.Log("Pack animation Play");
            if (userName == DashboardController.getUserStatic().nickName)
            {
                // Every card from every group goes into one list. makeGroup then moves them all
                // into a new first group and removes the emptied groups except the template, which
                // leaves the cards in child 0.
                ArrayList list = new ArrayList();
                GameObject p = unvisibleDestination.transform.parent.gameObject;

                for (int i = 0; i < p.transform.childCount; i++)
                {
                    GameObject l = p.transform.GetChild(i).gameObject;
                    for (int j = 0; j < l.transform.childCount; j++)
                    {
                        GameObject card = l.transform.GetChild(j).gameObject;
                        list.Add(card);
                    }
                }
                makeGroup(list);

                // The first group is moved out of the hand panel and placed just before it, so the
                // pack animation can fold it. resetView destroys it later through cContainer.
                cContainer = p.transform.GetChild(0).gameObject;
                cContainer.transform.SetParent(p.transform.parent);
                cContainer.transform.SetSiblingIndex(p.transform.GetSiblingIndex());
                Animations.Instance.StartCoroutine(Animations.Instance.cardPackOfCurrentUser(cContainer, preFabsCardBack55));
            }
            else
            {
                Animations.Instance.StartCoroutine(Animations.Instance.cardPack(destination));
            }
        }
    }

    /// <summary>
    /// Animates another player's pick at their seat. This user's own picks are animated by
    /// pickDeckCard and pickDiscardCard, so they return early here.
    /// </summary>
    public void cardPickEvent(string userName, string pickFrom)
    {
        if (userName == DashboardController.getUserStatic().nickName)
            return;
        GameObject destination = userSeatByName(userName);
        GameObject pick = null;
        // A deck pick animates a card back from the deck image to the picker's seat and carries no
        // card data.
        if (pickFrom == "DECK_LOCALION")
        {
            pick = source.gameObject;
            Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(pick, destination, null, null, preFabsCardBack55, null));
        }
        else
        {
            pick = leftCardOpen;
            // A discard pick removes the matching card from the stand and animates it with the
            // last discarded card's data. Nothing happens when the controller has no last discard.
            if (controller.getLastDiscardedCard() != null)
            {
                // Removes the top discard card from the stand before it animates to the picker's
                // seat.
                GameObject f = GameUtil.findGameObject(leftCardOpen, controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE"));
                Debug.Log("pickDiscardCard " + f);
                Destroy(f);
                Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(pick, destination, null, controller.getLastDiscardedCard(), preFabsCardBack55, null));
            }
        }
    }

    /// <summary>
    /// Hides the seat of a disconnected player, and does nothing when no seat matches the name.
    /// </summary>
    public void disconnectPlayerEvent(string userName)
    {
        GameObject destination = userSeatByName(userName);
        if (destination != null)
        {
            destination.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the phase where this user arranges and sends groups after a show. The show area and
    /// the confirm dialog each get a 45-second timer. Spectators only have their timers stopped.
    /// </summary>
    public void showCardEvent()
    {
        resetUserTimer();
        if (timerCoroutine != null)
            Animations.Instance.StopCoroutine(timerCoroutine);
        if (controller.isSpectatorUser())
            return;
        // The show container is enabled before the dialog opens, so the hangers can be filled
        // while it waits.
        showCardsContainer.SetActive(true);
        showCardsContainer.GetComponent<CardShowView>().startTimer(45);
        // The positive callback sends the hangers and remaining groups, stops the dialog timer and
        // clears djc. The negative callback removes all four hangers instead.
        djc = controller.dialogGames.openConfirmDialog(delegate {
            int cardCount = 0;
            ISFSObject finalResult = null;
            // Builds the groups in one pass. First come the four hangers from the show area, then
            // the hand's groups fill any empty slots in order. The controller sends them only when
            // they hold 13 cards.
            do
            {
                cardCount = 0;
                finalResult = new SFSObject();
                finalResult.PutSFSArray("GROUP_1", cardShowView.getHanger(1));
                finalResult.PutSFSArray("GROUP_2", cardShowView.getHanger(2));
                finalResult.PutSFSArray("GROUP_3", cardShowView.getHanger(3));
                finalResult.PutSFSArray("GROUP_4", cardShowView.getHanger(4));
                finalResult.PutSFSArray("GROUP_5", new SFSArray());
                finalResult.PutSFSArray("GROUP_6", new SFSArray());

                GameObject allUserGroupCards = unvisibleDestination.transform.parent.gameObject;
                
                for (int i = 0; i < allUserGroupCards.transform.childCount; i++)
                {
                    GameObject l = allUserGroupCards.transform.GetChild(i).gameObject;
                    if (finalResult.GetSFSArray("GROUP_1").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_1", getCardsFromGroup(l));
                    }
                    else if (finalResult.GetSFSArray("GROUP_2").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_2", getCardsFromGroup(l));
                    }
                    else if (finalResult.GetSFSArray("GROUP_3").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_3", getCardsFromGroup(l));
                    }
                    else if (finalResult.GetSFSArray("GROUP_4").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_4", getCardsFromGroup(l));
                    }
                    else if (finalResult.GetSFSArray("GROUP_5").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_5", getCardsFromGroup(l));
                    }
                    else if (finalResult.GetSFSArray("GROUP_6").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_6", getCardsFromGroup(l));
                    }
                }
                cardCount = finalResult.GetSFSArray("GROUP_1").Count;
                cardCount += finalResult.GetSFSArray("GROUP_2").Count;
                cardCount += finalResult.GetSFSArray("GROUP_3").Count;
                cardCount += finalResult.GetSFSArray("GROUP_4").Count;
                cardCount += finalResult.GetSFSArray("GROUP_5").Count;
                cardCount += finalResult.GetSFSArray("GROUP_6").Count;

                //Disable Card show Dial
                showCardsContainer.SetActive(false);
                meldGroupButtons.SetActive(false);
                controller.dialogGames.hideAllDialog();
                
                Debug.Log("Card Calculate Count = " + cardCount);
            } while (false);
            // This sends the combined groups through the same controller request that makeGroup
            // uses for layouts.
            controller.requestResultCard(finalResult);
            djc.stopTimer();
            djc = null;
        }, "Do you want to show the cards?", true, false, false, delegate {
            // Declining closes the dialogs and empties the four hangers. The 45-second timer is
            // stopped too.
            controller.dialogGames.hideAllDialog();
            cardShowView.removeHanger1();
            cardShowView.removeHanger2();
            cardShowView.removeHanger3();
            cardShowView.removeHanger4();
            djc.stopTimer();
            djc = null;
        });
        // The button labels and message are set after opening, and then the dialog's timer
        // coroutine starts on the shared Animations instance.
        djc.setPositiveName("Yes");
        djc.setNegativeName("No");
        djc.setMessage("Do you want to show the cards ?");
        Animations.Instance.StartCoroutine(djc.Timer(45));
        // cardPickEnable is set back to true so that setEnableShow and cardDiscardButtonSetup keep
        // their buttons hidden during this phase.
        cardPickEnable = true;
        // Clears the turn owner on both cards so that no further pick or discard passes the turn
        // checks.
        controller.getLastDiscardedCard().PutUtfString("USER_NAME", "NONE_USER");
        controller.getDeckCardForPick().PutUtfString("USER_NAME", "NONE_USER");
    }

    /// <summary>
    /// Tells everyone, through a 3-second toast, that the named player is validating their show.
    /// </summary>
    public void validatingCardEvent(ISFSObject obj)
    {
        if (beepCoroutine != null)
            Animations.Instance.StopCoroutine(beepCoroutine);
        toastShow(obj.GetUtfString("USER_NAME") + " is Showing card & Validating it's cards.", 3f);
    }
    public void waittingNextGameEvent(ISFSObject param)
    {
        resetUserTimer();
    }

    /// <summary>
    /// This is the button entry, which also sends the pick to the server.
    /// </summary>
    public void pickDiscardCard()
    {
        pickDiscardCard(true);
    }

    public void pickDiscardCard(bool sendEvent)
    {
        Debug.Log("pickDiscardCard Called ");
        Debug.Log("Joker Card cardJoker= " + cardJoker);
        // Nothing happens after a pick has already been made this turn.
        if (!cardPickEnable) return;
        // Apart from the first turn, a joker cannot be taken from the discard pile. That covers a
        // printed joker (a value containing J) and any card matching the dealt joker from its
        // second character on.
        if (noOfTurnPlayInGame != 1)
            if ((controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE").Contains("J") 
                || (cardJoker != null && !cardJoker.Contains("J") && controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE").Contains(cardJoker.Substring(1)))))
            {
                toastShow("Joker can't pick from discard deck.", 2f);
                if (controller.settingView.isAudio()) SoundManager.Instance.playErrorAudio();
                return;
            }
        // The turn check compares the deck card's USER_NAME with this user. discardEnum and
        // showCardEvent overwrite that name, so picks fail until the next turn event.
        if (controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == DashboardController.getUserStatic().nickName && cardPickEnable)
        {
            controller.setCurrentPickedCard(controller.getLastDiscardedCard());
            // A replayed pick (sendEvent false) updates only the local view, because the server
            // already recorded it.
            if (sendEvent) controller.pickDiscardCard();
            optionView.drop.GetComponent<Button>().interactable = false; //Drop Disable
            Debug.Log("Inner pickDiscardCard " + controller.getLastDiscardedCard().GetDump());
            // The picked card is removed from the stand by its value, and the animation recreates
            // it from the card data.
            GameObject f = GameUtil.findGameObject(leftCardOpen, controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE"));
            Destroy(f);
            cardPickEnable = false;// Card pick Disabled.



            GameObject p = unvisibleDestination.transform.parent.gameObject;
            GameObject destinationGROUP = unvisibleDestination;
            // A picked card joins the last group, or the one before it if the last group is empty.
            if (p.transform.GetChild(p.transform.childCount - 1).transform.childCount == 0)
                destinationGROUP = p.transform.GetChild(p.transform.childCount - 2).gameObject;
            //INSERT CARD
            Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(leftCardOpen, pickedCardDrop, destinationGROUP, controller.getLastDiscardedCard(), preFabsCardBack55, onPickCardAnimFinish));

            // The animation carries the card from the stand through pickedCardDrop into the chosen
            // group and then hands the new object to onPickCardAnimFinish. The half-second regroup
            // loop then settles the layout.
            Animations.Instance.StartCoroutine(callMakeGroup());
        }//End IF
    }

    public void pickDeckCard()
    {
        pickDeckCard(true);
    }

    public void pickDeckCard(bool sendEvent)
    {
        // Picking is allowed only on this user's turn, and only while cardPickEnable is set. That
        // flag is cleared on a pick and set again after a discard, so there is one pick per turn.
        if (controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == DashboardController.getUserStatic().nickName && cardPickEnable)
        {
            // The selection is emptied before the pick, so no previously selected card stays
            // marked once the new card arrives.
            controller.getCardSelectedList().Clear();
            controller.setCurrentPickedCard(controller.getDeckCardForPick());
            Debug.Log("pickDeckCard sendEvent=" + sendEvent);
            // Like the discard pick, a replay skips the server call and only animates.
            if (sendEvent) controller.pickDeckCard();
            cardPickEnable = false;
            optionView.drop.GetComponent<Button>().interactable = false; //Drop Disable
            GameObject p = unvisibleDestination.transform.parent.gameObject;
            GameObject destinationGROUP = unvisibleDestination;

            if (p.transform.GetChild(p.transform.childCount - 1).transform.childCount == 0)
                destinationGROUP = p.transform.GetChild(p.transform.childCount - 2).gameObject;

            Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(source.gameObject, pickedCardDrop, destinationGROUP, controller.getDeckCardForPick(), preFabsCardBack55, onPickCardAnimFinish));
            Animations.Instance.StartCoroutine(callMakeGroup());
        }//End IF
    }

    public void onPickCardAnimFinish(object message)
    {
        // Keeps the object created by the pick animation, so a later discard of that same card can
        // animate from it.
        controller.discardCardOpen = (GameObject)message;
    }

    /// <summary>
    /// This is the button entry for a normal discard, marked IS_SHOW FALSE so the server does not
    /// treat it as a declare.
    /// </summary>
    public void discardCard()
    {
        ISFSObject p = new SFSObject();
        p.PutUtfString("IS_SHOW", "FALSE");
        discardCard(p);
    }

    public void discardCard(ISFSObject param)
    {
        // A discard needs this user's turn and a card already picked, meaning cardPickEnable is
        // false.
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == DashboardController.getUserStatic().nickName && !cardPickEnable)
        {
            // The discarded card is whichever card the controller reports as selected.
            GameObject sCardGO = controller.getSelectedCard();
            showButton.gameObject.SetActive(false);
            cardDiscardButtonSetup(null, false);
            openAddButtons(null, false);
            // discardCardOpen is stored before the null check, so a missing selection also clears
            // it.
            controller.discardCardOpen = sCardGO;
            Debug.Log("Discard Card Beggining sCardGO=" + sCardGO);
            // With no card selected, this returns after the buttons are hidden. The turn is not
            // finished.
            if (sCardGO == null)
                return;
            // The card's own data is marked DISCARDED with this user's name and stored locally as
            // the last discard before the server answers.
            ISFSObject data = sCardGO.GetComponent<CardProperty>().getData();
            data.PutUtfString("CARD_DRAW_TYPE", "DISCARDED");
            data.PutUtfString("USER_NAME", DashboardController.getUserStatic().nickName);
            controller.setLastDiscardedCard(data);

            // The same request carries a plain discard or, from showCardRequest, a declare with
            // the groups and IS_SHOW TRUE.
            controller.finishPlayerTurnRequest(param);
            // Picking is re-enabled, but the next pick still needs the deck card to name this
            // user, which happens only on a later turn event.
            cardPickEnable = true;
            Animations.Instance.StartCoroutine(callMakeGroup());
            optionView.autoDropEnable(false);
            Debug.Log("Discard Card End");
        }
    }

    /// <summary>
    /// Calls makeGroup every frame for about 0.5 s, since rate = 2 means i reaches 1 after 0.5 s of
    /// deltaTime.
    /// </summary>
    IEnumerator callMakeGroup()
    {
        // For example, at 60 frames per second each frame adds about 1/60 × 2 ≈ 0.033, so
        // makeGroup runs about 30 times.
        float i = 0.0f;
        float rate = 1.0f / 0.5f;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            makeGroup(new ArrayList());
            yield return null;
        }
        yield return null;
    }

    public void makeGroup()
    {
        // Groups the current selection. makeGroup empties the controller's list, so the selection
        // is cleared afterwards.
        makeGroup(controller.getCardSelectedList());
    }

    /// <summary>
    /// Moves the given cards into a new group placed first, then resizes all groups and sends the
    /// layout. An empty list only re-lays out and re-sends, which is why many callers pass a fresh
    /// ArrayList.
    /// </summary>
    public void makeGroup(ArrayList list)
    {
        GameObject p = unvisibleDestination.transform.parent.gameObject;
        // The panel's layout is switched on, since setCardSelectedEnable can leave group layouts
        // off.
        HorizontalLayoutGroup hg = p.GetComponent<HorizontalLayoutGroup>();
        if(hg!=null)
            hg.enabled = true;

        GameObject destinationGROUP = null;
        if (list.Count != 0) {
            // The new group is a clone of the template container, so it inherits its layout
            // settings and any cards it holds. Those cards are destroyed just below.
            destinationGROUP = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation) as GameObject;
            destinationGROUP.transform.SetParent(p.transform);
            destinationGROUP.transform.SetSiblingIndex(0);
            destinationGROUP.SetActive(true);
            // The scale takes the template's x, 1 for y and the template's y for z. Every card
            // created in this file uses the same pattern.
            destinationGROUP.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
        }

        //Move to New One;
        if (destinationGROUP != null) {
            hg = destinationGROUP.GetComponent<HorizontalLayoutGroup>();
            hg.enabled = true;
            // The clone's copied cards are destroyed. Destroy is deferred, so the loop bound stays
            // fixed and every copy is reached.
            for (int j = 0; j < destinationGROUP.transform.childCount; j++)
            {
                Destroy(destinationGROUP.transform.GetChild(j).gameObject);
            }
            // Each listed card is moved out of its old group into the new one, and a group emptied
            // this way is removed in the loop below.
            for (int i = 0; i < list.Count; i++)
            {
                ((GameObject)list[i]).transform.SetParent(destinationGROUP.transform);
            }
        }
        for (int k = 0; k < p.transform.childCount; k++)
        {
            GameObject cContainer = p.transform.GetChild(k).gameObject;

            RectTransform rectCC = cContainer.GetComponent<RectTransform>();
            // Each group container is sized to hold its cards: 35 units per card plus 25 of
            // padding. For example, a group of 4 cards gets a width of 4*35+25 = 165, and its
            // height follows the hand panel.
            rectCC.sizeDelta = new Vector2(((cContainer.transform.childCount * 35) + 25), rectParent.sizeDelta.y);
            // Empty groups are destroyed here, but the unvisibleDestination template is always
            // kept, because later code clones it and treats it as the fallback target.
            if (cContainer.transform.childCount == 0 && unvisibleDestination != cContainer) Destroy(cContainer);
        }
        // The new group is sized from the list count, because destroyed copies still count as
        // children until the frame ends.
        if (destinationGROUP != null) {
            RectTransform rect = destinationGROUP.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2((list.Count * 35) + 25, rectParent.sizeDelta.y);
            if (destinationGROUP.transform.childCount == 0)
                Destroy(destinationGROUP);
        }
        // Clears the caller's list in place. When the list came from
        // controller.getCardSelectedList(), the selection is emptied as well.
        list.Clear();
        // Hides the group button, switches group layouts back on and refreshes the meld buttons to
        // match the new groups.
        cardGroupButtonSetup(null,false);
        setCardSelectedEnable(false);
        meldGroupView.showMeldButtons();

        // No layout is reported to the server once the game state is 9 or more, or after this user
        // has shown cards. That keeps a finished hand from being overwritten.
        if (controller.getGameState() >= 9 || controller.getGameState() == 11 || controller.getIsShowCardByCurrentUser())
            return;
        // All six keys are always present, so the server gets empty arrays for unused groups.
        ISFSObject param = new SFSObject();
        param.PutSFSArray("GROUP_1", new SFSArray());
        param.PutSFSArray("GROUP_2", new SFSArray());
        param.PutSFSArray("GROUP_3", new SFSArray());
        param.PutSFSArray("GROUP_4", new SFSArray());
        param.PutSFSArray("GROUP_5", new SFSArray());
        param.PutSFSArray("GROUP_6", new SFSArray());

        // The server receives six groups at most. Child order maps to GROUP_1..GROUP_6, and any
        // containers beyond the sixth are not sent.
        for (int k = 0; k < p.transform.childCount; k++)
        {
            GameObject l = p.transform.GetChild(k).gameObject;
            switch (k)
            {
                case 0:
                    param.PutSFSArray("GROUP_1", getCardsFromGroup(l));
                    break;
                case 1:
                    param.PutSFSArray("GROUP_2", getCardsFromGroup(l));
                    break;
                case 2:
                    param.PutSFSArray("GROUP_3", getCardsFromGroup(l));
                    break;
                case 3:
                    param.PutSFSArray("GROUP_4", getCardsFromGroup(l));
                    break;
                case 4:
                    param.PutSFSArray("GROUP_5", getCardsFromGroup(l));
                    break;
                case 5:
                    param.PutSFSArray("GROUP_6", getCardsFromGroup(l));
                    break;
            }
        }
        controller.requestResultCard(param);
        controller.getCardSelectedList().Clear();
    }

    /// <summary>
    /// Builds the server form of one group in child order. It also sets each card's userName to
    /// "NONE" as a side effect.
    /// </summary>
    ISFSArray getCardsFromGroup(GameObject group)
    {
        ISFSArray allCards = new SFSArray();
        Transform cGroup = group.transform;
        for (int j = 0; j < cGroup.childCount; j++)
        {

            // This assumes every child is a card with a CardProperty, and the template's children
            // meet that too.
            CardProperty cp = cGroup.GetChild(j).gameObject.GetComponent<CardProperty>();
            cp.userName = "NONE";
            ISFSObject data = cp.getData();
            // Cards without a CARD_INDEX are logged and left out of the array sent to the server.
            if (data.GetUtfString("CARD_INDEX") == null || data.GetUtfString("CARD_INDEX").Trim() == string.Empty)
                Debug.Log("Card Index not find*******************************************************************************" + data.GetDump());
            else
                allCards.AddSFSObject(data);
        }
        return allCards;
    }

    /// <summary>
    /// Sorts the cards inside each group by cardNo. When the hand is still one group, or any group
    /// holds all 13 cards, it then splits that group by suit letter into new groups over about half
    /// a second.
    /// </summary>
    public void sort()
    {
        if(SettingView.settingView.isAudio())
            SoundManager.Instance.playCardMoveAudio();
        // The controller is told a drag has started before any sibling order changes.
        controller.dragStartEvent();
        GameObject p = unvisibleDestination.transform.parent.gameObject;
        bool card13 = false;
        for (int j = 0; j < p.transform.childCount; j++)
        {
            GameObject l = p.transform.GetChild(j).gameObject;
            if (l.transform.childCount == 13) card13 = true;
            // An insertion sort on cardNo done through sibling indexes. The order is ordinal on
            // the string, not by rank.
            for (int k = 1; k < l.transform.childCount; k++)
            {
                GameObject child = l.transform.GetChild(k).gameObject;
                CardProperty childCP = child.GetComponent<CardProperty>();
                for (int l2 = 0; l2 < k; l2++)
                {
                    GameObject before = l.transform.GetChild(l2).gameObject;
                    CardProperty beforeCP = before.GetComponent<CardProperty>();
                    // string.CompareTo compares using the current culture's rules. Moving the card
                    // to index l2 shifts the cards after it one place right, which keeps the front
                    // part sorted.
                    if (childCP.cardNo.CompareTo(beforeCP.cardNo) < 0)
                    {
                        child.transform.SetSiblingIndex(l2);
                        break;
                    }
                }//End k loop
            }
        }
        // Splits the hand by suit letter only when it is still one group or one group holds all 13
        // cards. A card matching none of the letters is left where it is.
        if (p.transform.childCount == 1 || card13)
        {
            // Takes the first group with 13 cards. When the hand is a single group without 13
            // cards, l ends as that one group.
            GameObject l = null;
            for (int j = 0; j < p.transform.childCount; j++)
            {
                l = p.transform.GetChild(j).gameObject;
                if (l.transform.childCount == 13) break;
            }

            // The suit tests run in the order C, D, H, J, S, so a cardNo containing more than one
            // of these letters goes into the first group that matches.
            ArrayList groupC = new ArrayList();
            ArrayList groupD = new ArrayList();
            ArrayList groupH = new ArrayList();
            ArrayList groupJ = new ArrayList();
            ArrayList groupS = new ArrayList();
            for (int i = 0; i < l.transform.childCount; i++)
            {
                GameObject child = l.transform.GetChild(i).gameObject;
                CardProperty childCP = child.GetComponent<CardProperty>();
                if (childCP.cardNo.Contains("C"))
                {
                    groupC.Add(child);
                }
                else if (childCP.cardNo.Contains("D"))
                {
                    groupD.Add(child);
                }
                else if (childCP.cardNo.Contains("H"))
                {
                    groupH.Add(child);
                }
                else if (childCP.cardNo.Contains("J"))
                {
                    groupJ.Add(child);
                }
                else if (childCP.cardNo.Contains("S"))
                {
                    groupS.Add(child);
                }
                // The move sound plays once per card examined.
                if (SettingView.settingView.isAudio())
                    SoundManager.Instance.playCardMoveAudio();
            }
            
            Animations.Instance.StartCoroutine(this.make(groupC, groupD, groupH, groupJ, groupS));
        }//End IF
    }

    /// <summary>
    /// Each suit group is made 0.1 s apart. Every makeGroup puts its group first, so the final
    /// order on screen is S, J, H, D, C.
    /// </summary>
    IEnumerator make(ArrayList groupC, ArrayList groupD, ArrayList groupH, ArrayList groupJ, ArrayList groupS)
    {
        makeGroup(groupC);
        yield return new WaitForSeconds(0.1f);
        makeGroup(groupD);
        yield return new WaitForSeconds(0.1f);
        makeGroup(groupH);
        yield return new WaitForSeconds(0.1f);
        makeGroup(groupJ);
        yield return new WaitForSeconds(0.1f);
        makeGroup(groupS);
    }

    /// <summary>
    /// Stops the running arc fill and empties the timer image of every seat and of currentUserSeat,
    /// turning each seat's timer flag off.
    /// </summary>
    public void resetUserTimer()
    {
        if (timerCoroutine != null)
            Animations.Instance.StopCoroutine(timerCoroutine);
        // Null slots and the template are skipped, because neither is a seat.
        foreach (GameObject destination in destinations)
        {
            if (destination == null || destination == unvisibleDestination) continue;
            GameUserView guv = destination.GetComponent<GameUserView>();
            if (guv != null)
                guv.setTimer(false);
            GameObject tImage = GameUtil.findGameObject(destination, "TimerImage");
            if (tImage != null)
            {
                Image img = tImage.GetComponent<Image>();
                img.fillAmount = 0;
            }
        }
        // This user's seat is handled separately, because it is not in destinations unless the
        // user is a spectator.
        GameObject timerImage = GameUtil.findGameObject(currentUserSeat, "TimerImage");
        if (timerImage != null)
        {
            Image img = timerImage.GetComponent<Image>();
            img.fillAmount = 0;
            GameUserView c = currentUserSeat.GetComponent<GameUserView>();
            if (c != null)
                c.setTimer(false);
        }
    }

    /// <summary>
    /// This is the declare button. It animates the selected card into the finish slot, with an
    /// empty callback, and opens the declare confirm at once.
    /// </summary>
    public void showCardRequest()
    {
        Animations.Instance.StartCoroutine(Animations.Instance.cardMove(this.gameObject,controller.getSelectedCard(), finishCard, () =>
        {

        }));
        showCardRequest(false);
    }

    /// <summary>
    /// Opens the declare confirm. Yes sends every group except the selected card as a show discard.
    /// No returns the finish-slot card to the hand and regroups.
    /// </summary>
    public void showCardRequest(bool enable=false)
    {
        openAddButtons(null, false);
        cardDiscardButtonSetup(null, false);
        // The add and discard buttons are hidden before the dialog opens.
        controller.dialogGames.openConfirmDialog(delegate {
            controller.dialogGames.hideAllDialog();
            ISFSObject req = new SFSObject();
            ISFSArray g1 = new SFSArray();
            ISFSArray g2 = new SFSArray();
            ISFSArray g3 = new SFSArray();
            ISFSArray g4 = new SFSArray();
            ISFSArray g5 = new SFSArray();
            ISFSArray g6 = new SFSArray();

            // Container k maps to group k+1 directly, with no skipping of empty containers, so an
            // empty container leaves its group empty.
            for (int k = 0; k < parentUnvisible.childCount; k++)
            {
                Transform cContainer = parentUnvisible.GetChild(k);
                for (int j = 0; j < cContainer.childCount; j++)
                {
                    // The card being declared with is left out of every group, because it is sent
                    // as the finishing discard.
                    if (controller.getSelectedCard() == cContainer.GetChild(j).gameObject)
                        continue;
                    // Group slots follow container order, and containers past the sixth are
                    // dropped.
                    if (k == 0)
                        g1.AddSFSObject(cContainer.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                    else if (k == 1)
                        g2.AddSFSObject(cContainer.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                    else if (k == 2)
                        g3.AddSFSObject(cContainer.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                    else if (k == 3)
                        g4.AddSFSObject(cContainer.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                    else if (k == 4)
                        g5.AddSFSObject(cContainer.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                    else if (k == 5)
                        g6.AddSFSObject(cContainer.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                }
            }
            req.PutSFSArray("GROUP_1", g1);
            req.PutSFSArray("GROUP_2", g2);
            req.PutSFSArray("GROUP_3", g3);
            req.PutSFSArray("GROUP_4", g4);
            req.PutSFSArray("GROUP_5", g5);
            req.PutSFSArray("GROUP_6", g6);
            req.PutUtfString("IS_SHOW", "TRUE");
            // discardCard sends this only on this user's turn after a pick, and it uses the
            // selected card as the discard.
            discardCard(req);
            if (finishCard.transform.childCount > 0)
            {
                // The finishing card can no longer be dragged or clicked once the declare is sent.
                finishCard.transform.GetChild(0).GetComponent<DragOrderObject>().enabled = false;
                finishCard.transform.GetChild(0).GetComponent<CardClick>().enabled = false;
            }
        }, "Do you want to declare?", true, false, false , delegate {
            // On No, the card goes back to the last group, or the one before it when the last
            // group is empty, and then the selection is regrouped and the layout re-sent.
            GameObject p = unvisibleDestination.transform.parent.gameObject;
            if (finishCard.transform.childCount > 0)
            {
                GameObject destinationGROUP = p.transform.GetChild(p.transform.childCount - 1).childCount > 0
                    ? p.transform.GetChild(p.transform.childCount - 1).gameObject
                    : p.transform.GetChild(p.transform.childCount - 2).gameObject;

                Animations.Instance.StartCoroutine(Animations.Instance.cardMove(this.gameObject, finishCard.transform.GetChild(0).gameObject, destinationGROUP, () =>
                {
                    controller.getCardSelectedList().Clear();
                    makeGroup();
                }));
            }
            controller.dialogGames.hideAllDialog();
        });
    }

    /// <summary>
    /// Counts every card in every group of the hand panel. The turn events compare this with 13 to
    /// tell whether a recorded pick still has to be replayed.
    /// </summary>
    public int findCardsInHand()
    {
        int count = 0;
        for (int k = 0; k < parentUnvisible.childCount; k++)
        {
            Transform cContainer = parentUnvisible.GetChild(k);
            for (int j = 0; j < cContainer.childCount; j++)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Opens a confirm dialog whose positive action is dropConfirm.
    /// </summary>
    public void gameDropRequest()
    {
        dashView.openMessageDialog(dropConfirm, "Are you sure you want to drop game?");
    }

    public void dropConfirm()
    {
        // The drop button is disabled before the request, so it cannot be pressed again while the
        // request is pending.
        optionView.drop.GetComponent<Button>().interactable = false;
        controller.gameDropRequest();
        dashView.hideDialogStanderd();
    }

    public void setEnableShow(bool enable)
    {
        // The show button is hidden first and comes back only after a card has been picked this
        // turn.
        showButton.gameObject.SetActive(false);
        if (cardPickEnable) //Not pick
        {
            return;
        }
        Debug.Log("******** Show Button Hide Here=" + this);
        showButton.gameObject.SetActive(enable);
    }

    /// <summary>
    /// When a card is selected, every group's layout is turned off, so the 13-unit lift from
    /// selectCard is not reset by the layout. Passing false turns the layouts back on.
    /// </summary>
    public void setCardSelectedEnable(bool enable)
    {
        if(beepCoroutine!=null)
            Animations.Instance.StopCoroutine(beepCoroutine);
        // The enable branch assumes each group has a HorizontalLayoutGroup, while the disable
        // branch checks for one.
        if (enable)
        {
            for (int cp = 0; cp < unvisibleDestination.transform.parent.transform.childCount; cp++)
            {
                GameObject p = unvisibleDestination.transform.parent.transform.GetChild(cp).gameObject;
                p.GetComponent<HorizontalLayoutGroup>().enabled = false;
            }
        }
        else
        {
            for (int cp = 0; cp < unvisibleDestination.transform.parent.transform.childCount; cp++)
            {
                GameObject p = unvisibleDestination.transform.parent.transform.GetChild(cp).gameObject;
                if (p != null)
                {
                    HorizontalLayoutGroup hgp = p.GetComponent<HorizontalLayoutGroup>();
                    if (hgp != null)
                        hgp.enabled = true;
                }
            }
        }
    }

    public void deSelectCard(GameObject card)
    {
        RectTransform cardRect = card.GetComponent<RectTransform>();
        Vector3 pos = cardRect.localPosition;
        // Select and deselect move the card 13 units up and down. Calls must stay paired, or the
        // card drifts.
        cardRect.localPosition = new Vector3(pos.x,(pos.y-13),pos.z);
        Debug.Log("deSelectCard=" + card);
    }

    /// <summary>
    /// Raises the card 13 units. Only deSelectCard undoes it, with the same step.
    /// </summary>
    public void selectCard(GameObject card)
    {
        RectTransform cardRect = card.GetComponent<RectTransform>();
        Vector3 pos = cardRect.localPosition;
        cardRect.localPosition = new Vector3(pos.x, (pos.y + 13), pos.z);
        Debug.Log("selectCard=" + card);
    }

    public void cardDiscardButtonSetup(GameObject card , bool enable)
    {
        cardDiscard.SetActive(false);
        // The discard button is shown only after a pick, and it is placed over the chosen card
        // using the group's x plus the card's x.
        if (cardPickEnable) //Not pick
        {
            return;
        }
        
        if (card == null)
            return;
        cardDiscard.SetActive(enable);
        RectTransform rectCard = card.GetComponent<RectTransform>();
        Vector3 groupPosition = rectCard.transform.parent.transform.localPosition;
        Vector3 cardPosition = rectCard.transform.localPosition;
        RectTransform discardRectCard = cardDiscard.GetComponent<RectTransform>();
        Vector3 discardPos = discardRectCard.transform.localPosition;
        discardRectCard.transform.localPosition = new Vector3(groupPosition.x + cardPosition.x, discardPos.y , discardPos.z);
    }

    /// <summary>
    /// The group button shows whether or not a card was picked. For example, a group at x=100 with
    /// the card at x=35 puts the button at x=135, keeping its own y and z.
    /// </summary>
    public void cardGroupButtonSetup(GameObject card, bool enable)
    {
        cardGroup.SetActive(enable);
        if (card == null)
            return;
        RectTransform rectCard = card.GetComponent<RectTransform>();
        Vector3 groupPosition = rectCard.transform.parent.transform.localPosition;
        Vector3 cardPosition = rectCard.transform.localPosition;
        RectTransform groupButtonRect = cardGroup.GetComponent<RectTransform>();
        Vector3 groupButtonPos = groupButtonRect.transform.localPosition;
        groupButtonRect.transform.localPosition = new Vector3(groupPosition.x + cardPosition.x,groupButtonPos.y, groupButtonPos.z);
    }

    //meldAllGroup
    public void meldAllGroup()
    {
        // Moves every group into the show area through addGroupSet.
        CardShowView s = showCardsContainer.GetComponent<CardShowView>();
        Debug.Log("Parent Chiled group=" + parentUnvisible.childCount);
        // The count is taken before the loop, since addGroupSet changes the panel's children while
        // it runs.
        int size = parentUnvisible.childCount;
        for (int k = 0; k < size; k++)
        {
            // Always takes child 0, because addGroupSet is expected to remove each group from the
            // panel. The template is cloned first, so it stays in place.
            GameObject l = parentUnvisible.GetChild(0).gameObject;
            if (unvisibleDestination == l)
            {
                // Instantiate copies the template along with its cards. The originals are then
                // destroyed, so the copy stands in for the template's group while the template
                // itself stays empty in the panel.
                GameObject destinationGROUP = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation) as GameObject;
                destinationGROUP.transform.SetParent(parentUnvisible);
                destinationGROUP.SetActive(true);
                destinationGROUP.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
                for (int i = 0; i < unvisibleDestination.transform.childCount; i++)
                {
                    Destroy(unvisibleDestination.transform.GetChild(i).gameObject);
                }
                l = destinationGROUP;
            }
            // addGroupSet receives the group to show.
            s.addGroupSet(l);//Meld here
            Debug.Log("Parent Chiled ="+ k +"/" + l);
        }
        meldGroupView.showMeldButtons();
    }
    /// <summary>
    /// Sends group 1 to the show area, cloning it first when it is the template. A panel with fewer
    /// groups than the index makes GetChild throw.
    /// </summary>
    public void meldGroup1()
    {
        CardShowView s = showCardsContainer.GetComponent<CardShowView>();
        GameObject l = parentUnvisible.GetChild(0).gameObject;
        if (unvisibleDestination == l) //if destine then
        {
            // The clone is appended after the other groups, and the template's own cards are
            // destroyed, so only the clone carries them.
            GameObject destinationGROUP = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation) as GameObject;
            destinationGROUP.transform.SetParent(parentUnvisible);
            destinationGROUP.SetActive(true);
            destinationGROUP.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
            for (int i = 0; i < unvisibleDestination.transform.childCount; i++)
            {
                Destroy(unvisibleDestination.transform.GetChild(i).gameObject);
            }
            l = destinationGROUP;
        }
        s.addGroupSet(l);//Meld here
        // The layout is laid out again and re-sent after the group leaves the hand.
        makeGroup(new ArrayList());

        meldGroupView.showMeldButtons();
    }

    /// <summary>
    /// Works like meldGroup1 for group index 1.
    /// </summary>
    public void meldGroup2()
    {
        CardShowView s = showCardsContainer.GetComponent<CardShowView>();
        GameObject l = parentUnvisible.GetChild(1).gameObject;
        if (unvisibleDestination == l)
        {
            GameObject destinationGROUP = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation) as GameObject;
            destinationGROUP.transform.SetParent(parentUnvisible);
            destinationGROUP.SetActive(true);
            destinationGROUP.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
            for (int i = 0; i < unvisibleDestination.transform.childCount; i++)
            {
                Destroy(unvisibleDestination.transform.GetChild(i).gameObject);
            }
            l = destinationGROUP;
        }
        s.addGroupSet(l);//Meld here
        makeGroup(new ArrayList());
        meldGroupView.showMeldButtons();
    }

    /// <summary>
    /// Works like meldGroup1 for group index 2.
    /// </summary>
    public void meldGroup3()
    {
        CardShowView s = showCardsContainer.GetComponent<CardShowView>();
        GameObject l = parentUnvisible.GetChild(2).gameObject;
        if (unvisibleDestination == l)
        {
            GameObject destinationGROUP = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation) as GameObject;
            destinationGROUP.transform.SetParent(parentUnvisible);
            destinationGROUP.SetActive(true);
            destinationGROUP.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
            for (int i = 0; i < unvisibleDestination.transform.childCount; i++)
            {
                Destroy(unvisibleDestination.transform.GetChild(i).gameObject);
            }
            l = destinationGROUP;
        }
        s.addGroupSet(l);//Meld here
        makeGroup(new ArrayList());
        meldGroupView.showMeldButtons();
    }

    /// <summary>
    /// Works like meldGroup1 for group index 3.
    /// </summary>
    public void meldGroup4()
    {
        CardShowView s = showCardsContainer.GetComponent<CardShowView>();
        GameObject l = parentUnvisible.GetChild(3).gameObject;
        if (unvisibleDestination == l)
        {
            GameObject destinationGROUP = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation) as GameObject;
            destinationGROUP.transform.SetParent(parentUnvisible);
            destinationGROUP.transform.SetParent(parentUnvisible);
            destinationGROUP.SetActive(true);
            // This clone's scale comes from the panel rather than from the template, unlike the
            // other meld methods.
            destinationGROUP.transform.localScale = new Vector3(parentUnvisible.localScale.x, 1, parentUnvisible.localScale.y);
            for (int i = 0; i < unvisibleDestination.transform.childCount; i++)
            {
                Destroy(unvisibleDestination.transform.GetChild(i).gameObject);
            }
            l = destinationGROUP;
        }
        s.addGroupSet(l);//Meld here
        makeGroup(new ArrayList());
        meldGroupView.showMeldButtons();
    }

    /// <summary>
    /// The Send button lets the user send the hangers early. It combines them with the remaining
    /// hand groups like the show dialog does, but it has no countdown and does not touch djc.
    /// </summary>
    public void requestResultCard()
    {
        // The hangers fill GROUP_1 to GROUP_4 first, and each remaining hand group then takes the
        // first empty slot, so a hand group can land in a slot whose hanger was empty.
        DialogJoinConfirm confirmDialog = controller.dialogGames.openConfirmDialog(delegate {
            int cardCount = 0;
            ISFSObject finalResult = null;
            do
            {
                cardCount = 0;
                finalResult = new SFSObject();
                finalResult.PutSFSArray("GROUP_1", cardShowView.getHanger(1));
                finalResult.PutSFSArray("GROUP_2", cardShowView.getHanger(2));
                finalResult.PutSFSArray("GROUP_3", cardShowView.getHanger(3));
                finalResult.PutSFSArray("GROUP_4", cardShowView.getHanger(4));
                finalResult.PutSFSArray("GROUP_5", new SFSArray());
                finalResult.PutSFSArray("GROUP_6", new SFSArray());

                GameObject lastHandContainer = unvisibleDestination.transform.parent.gameObject;
                for (int i = 0; i < lastHandContainer.transform.childCount; i++)
                {
                    GameObject containerGroup = lastHandContainer.transform.GetChild(i).gameObject;
                    if (finalResult.GetSFSArray("GROUP_1").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_1", getCardsFromGroup(containerGroup));
                    }
                    else if (finalResult.GetSFSArray("GROUP_2").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_2", getCardsFromGroup(containerGroup));
                    }
                    else if (finalResult.GetSFSArray("GROUP_3").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_3", getCardsFromGroup(containerGroup));
                    }
                    else if (finalResult.GetSFSArray("GROUP_4").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_4", getCardsFromGroup(containerGroup));
                    }
                    else if (finalResult.GetSFSArray("GROUP_5").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_5", getCardsFromGroup(containerGroup));
                    }
                    else if (finalResult.GetSFSArray("GROUP_6").Size() == 0)
                    {
                        finalResult.PutSFSArray("GROUP_6", getCardsFromGroup(containerGroup));
                    }
                }
                cardCount = finalResult.GetSFSArray("GROUP_1").Count;
                cardCount += finalResult.GetSFSArray("GROUP_2").Count;
                cardCount += finalResult.GetSFSArray("GROUP_3").Count;
                cardCount += finalResult.GetSFSArray("GROUP_4").Count;
                cardCount += finalResult.GetSFSArray("GROUP_5").Count;
                cardCount += finalResult.GetSFSArray("GROUP_6").Count;

                //Disable Card show Dial
                showCardsContainer.SetActive(false);
                meldGroupButtons.SetActive(false);
                controller.dialogGames.hideAllDialog();
                
                Debug.Log("Card Calculate Count = " + cardCount);
            } while (false);
            // This uses the same controller request as makeGroup and the show dialog.
            controller.requestResultCard(finalResult);
        }, "Other groups which are not include in send box. Will be send automatic.", true, false, false, delegate {
            controller.dialogGames.hideAllDialog();
            cardShowView.removeHanger1();
            cardShowView.removeHanger2();
            cardShowView.removeHanger3();
            cardShowView.removeHanger4();
        });
        confirmDialog.setPositiveName("Send");
        confirmDialog.setNegativeName("No");
    }

    /// <summary>
    /// While results are awaited, the show area and meld buttons are hidden and every seat timer is
    /// cleared.
    /// </summary>
    public void waittingGameResultEvent(ISFSObject param)
    {
        if(beepCoroutine!=null)
            Animations.Instance.StopCoroutine(beepCoroutine);
        showCardsContainer.SetActive(false);
        meldGroupButtons.SetActive(false);
        resetUserTimer();
    }

    /// <summary>
    /// After a reshuffle, the discard stand is emptied entirely.
    /// </summary>
    public void deckShuffledEventer(ISFSObject param)
    {
        GameUtil.Clear(leftCardOpen.transform);
    }

    /// <summary>
    /// This handler for the static drop event only lays out again and re-sends after a reorder.
    /// </summary>
    public void dropCardEvent()
    {
        makeGroup(new ArrayList());
    }

    /// <summary>
    /// A card dropped on the finish slot becomes the finish card, and then the declare confirm
    /// opens.
    /// </summary>
    public void dropCardFinishEvent(GameObject card)
    {
        Debug.Log("dropCardFinishEvent Called..="+card);
        controller.setFinishCard(card);
        showCardRequest(true);
        makeGroup(new ArrayList());
    }

    /// <summary>
    /// A card dropped on the discard area is stored and discarded after a short delay.
    /// </summary>
    public void DropDiscardCardEventer(GameObject card)
    {
        Debug.Log("DropDiscardCardEvent Called..="+ card.transform.parent.name);
        controller.setFinishCard(card);
        // It is kept so that showDiscardCardFrom can put it back if the server reports a different
        // discard.
        dragCardDiscard = card;
        Animations.Instance.StartCoroutine(discardEnum());
    }

    /// <summary>
    /// Lays out first, waits 0.4 seconds, discards the selected card and lays out again once the
    /// turn name is cleared.
    /// </summary>
    IEnumerator discardEnum()
    {
        makeGroup(new ArrayList());
        yield return new WaitForSeconds(0.4f);
        discardCard();
        // Clears the turn owner after the discard, so later pick or discard calls fail the turn
        // check until the next turn event.
        controller.getDeckCardForPick().PutUtfString("USER_NAME", string.Empty);
        makeGroup(new ArrayList());
    }
    //Last HAND HERE
    public void getLastHand()
    {
        controller.getLastHandRequest();
    }

    public void getHistory()
    {
        controller.getHistoryRequest();
    }

    /// <summary>
    /// Opens the buy-in dialog. Its callback checks the amount against the balance and table limits
    /// before sending the request.
    /// </summary>
    public void reBuyDialog()
    {
        GameRecord gr = controller.getGameRecord();
        dashView.openBuyInDialog((amount) =>
        {
            // PFC tables check real chips and PFF tables check play chips. Other game types skip
            // the balance check.
            if (gr.gameType == "PFC" && amount > DashboardController.getUserStatic().realChips)
            {
                dashView.openSimpleMessageDialog("Please Enter an amount less then your balance.", true, false);
                return;
            }
            if (gr.gameType == "PFF" && amount > DashboardController.getUserStatic().playChips)
            {
                dashView.openSimpleMessageDialog("Please Enter an amount less then your balance.", true, false);
                return;
            }
            // Adding a leading "0" lets an empty limit parse as 0. For example, "" becomes "0" and
            // "50" becomes "050", which is 50.
            if (float.Parse("0" + gr.minBuyin) > amount)
            {
                dashView.openSimpleMessageDialog("Please Enter Min Amount " + gr.minBuyin + " or greater.", true, false);
                return;
            }
            if (float.Parse("0" + gr.maxBuyin) < amount)
            {
                dashView.openSimpleMessageDialog("Please Enter Max Amount " + gr.maxBuyin + " or less.", true, false);
                return;
            }
            ISFSObject req = new SFSObject();
            // The amount is sent as text, so for example 50.5 becomes "50.5".
            req.PutUtfString("CHIPS_NEEDED", string.Empty+ amount);
            controller.reBuyChipsRequest(req);
            dashView.hideDialogStanderd();
        }, gr, DashboardController.getUserStatic());
    }

    /// <summary>
    /// Puts the face-up joker card on rightCardOpen. Its click handler is disabled, and its sprite
    /// is loaded from "sm/" plus cardNo.
    /// </summary>
    public void setDummyCard(ISFSObject dummyCard)
    {
        GameObject card = UnityEngine.Object.Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation) as GameObject;
        card.transform.SetParent(rightCardOpen.transform);
        card.SetActive(true);
        card.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
        card.GetComponent<CardClick>().enabled = false;
        CardProperty cp = card.GetComponent<CardProperty>();
        cp.setData(dummyCard);
        card.name = cp.cardNo;
        // The joker is kept as the cardNo shown face up, and pickDiscardCard compares discards
        // against it.
        cardJoker = cp.cardNo;
        card.transform.position = rightCardOpen.transform.position;
        Image img = card.GetComponent<Image>();
        Sprite imgSprite = Resources.Load("sm/" + cp.cardNo, typeof(Sprite)) as Sprite;
        img.sprite = imgSprite;
        card.transform.localRotation = Quaternion.identity;
        rightCardOpen.SetActive(true);
        Debug.Log("Set Dummy Card Success-----------");
    }

    /// <summary>
    /// Adds a face-up card as the newest child of the discard stand, with its click handler
    /// disabled.
    /// </summary>
    public void setDiscardCard(ISFSObject discardCard)
    {
        GameObject card = UnityEngine.Object.Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation) as GameObject;
        // It goes last among the stand's children, which is the position that showDiscardCardFrom
        // keeps when it trims the stand.
        card.transform.SetParent(leftCardOpen.transform);
        card.SetActive(true);
        card.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
        card.GetComponent<CardClick>().enabled = false;
        CardProperty cp = card.GetComponent<CardProperty>();
        cp.setData(discardCard);
        card.name = cp.cardNo;
        card.transform.position = leftCardOpen.transform.position;
        Image img = card.GetComponent<Image>();
        Sprite imgSprite = Resources.Load("sm/" + cp.cardNo, typeof(Sprite)) as Sprite;
        img.sprite = imgSprite;
        leftCardOpen.SetActive(true);
        Debug.Log("Set Discard Card Success-----------");
    }

    /// <summary>
    /// Gives each active seat 13 temporary face-down cards, fans them, then shows CardsImage and
    /// destroys the temporary cards.
    /// </summary>
    public void userCardsSetup()
    {
        // A player's own seat, index 0, gets no face-down cards unless they are a spectator.
        int start = 0;
        int lim = 0;
        if (!controller.isSpectatorUser())
        {
            start = 1;
            lim = 1;
        }

        // The list holds one 13-slot array per active seat, so list[i] lines up with gos[i].
        ArrayList list = new ArrayList();
        GameObject[] gos = controller.activeUserGameObjects(destinations);

        for (int i = 0; i < gos.Length; i++)
        {
            list.Add(new GameObject[13]);
        }
        // Cards are created under parent first and moved into each seat's CardsContainer in the
        // next loop.
        for (int i = lim; i < gos.Length; i++)
        {
            for (int j = 0; j < 13; j++)
            {
                GameObject card = null;
                card = UnityEngine.Object.Instantiate(preFabsCardBack, source.transform.position, source.transform.rotation) as GameObject;
                card.transform.SetParent(parent.transform);
                card.SetActive(true);
                card.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
                ((GameObject[])list[i])[j] = card;
            }
        }
        for (int i = start; i < gos.Length; i++)
        {
            GameObject cardsContainer = GameUtil.findGameObject(gos[i], "CardsContainer");
            GameObject[] arr = ((GameObject[])list[i]);
            for (int j = 0; j < arr.Length; j++)
            {
                arr[j].transform.position = cardsContainer.transform.position;
                arr[j].transform.SetParent(cardsContainer.transform);
                arr[j].SetActive(true);
                RectTransform r = arr[j].GetComponent<RectTransform>();
                r.sizeDelta = new Vector2(19.75f, 26.4f);
                // Face-down cards are turned 164 degrees rather than 180, to fan them at the seat.
                arr[j].transform.Rotate(new Vector3(0, 0, 164)); //Not 180 close card show is 164 for rest of 16 perfectly
                // Each card is moved to the front, so the last one created ends up first.
                arr[j].transform.SetSiblingIndex(0);
            }
            Animations.Instance.StartCoroutine(Animations.Instance.cardExpend(arr));
            // i is 0 only for a spectator, whose own seat container is turned 180 degrees.
            if (i == 0)
                cardsContainer.transform.Rotate(new Vector3(0, 0, 180)); //Left 180 :  Show this for only current
            GameObject go = GameUtil.findChildGameObject(gos[i], "CardsImage");
            go.SetActive(true);
            // The temporary face-down cards are destroyed once CardsImage is shown, so only that
            // image stands for the hand.
            for (int j = 0; j < cardsContainer.transform.childCount; j++)
            {
                Destroy(cardsContainer.transform.GetChild(j).gameObject);
            }
            go.SetActive(true);
        }
    }

    public void setup13Cards(ISFSObject obj)
    {
        // Adds a layout group each time this runs. Later calls get the first one back through
        // GetComponent.
        unvisibleDestination.AddComponent<HorizontalLayoutGroup>();
        HorizontalLayoutGroup hg = unvisibleDestination.GetComponent<HorizontalLayoutGroup>();
        hg.enabled = true;
        // A negative spacing of -27 overlaps neighbouring cards so that 13 fit in the group.
        hg.spacing = -27;
        ISFSArray s6 = obj.GetSFSArray("GROUP_6");
        ISFSArray s5 = obj.GetSFSArray("GROUP_5");
        ISFSArray s4 = obj.GetSFSArray("GROUP_4");
        ISFSArray s3 = obj.GetSFSArray("GROUP_3");
        ISFSArray s2 = obj.GetSFSArray("GROUP_2");
        ISFSArray s1 = obj.GetSFSArray("GROUP_1");
        // All cards are created inside the template before any grouping, and makeGroup then moves
        // each list into its own new group.
        ArrayList c6 = makeCards(s6);
        ArrayList c5 = makeCards(s5);
        ArrayList c4 = makeCards(s4);
        ArrayList c3 = makeCards(s3);
        ArrayList c2 = makeCards(s2);
        ArrayList c1 = makeCards(s1);

        ArrayList main = new ArrayList();
        main.Add(c6);
        main.Add(c5);
        main.Add(c4);
        main.Add(c3);
        main.Add(c2);
        main.Add(c1);
        // Groups are made from 6 down to 1. Each new group goes first, so GROUP_1 ends up
        // leftmost.
        for (int i = 0; i < main.Count; i++)
        {
            makeGroup((ArrayList)(main[i]));
        }
        // Re-runs makeGroup with GROUP_6's list after 0.3 s to settle the layout. By then that
        // list has already been cleared, so this is only a re-layout.
        Animations.Instance.StartCoroutine(synch((ArrayList)(main[0])));
    }

    IEnumerator synch(ArrayList list)
    {
        yield return new WaitForSeconds(0.3f);
        makeGroup(list);
    }

    /// <summary>
    /// Creates one face-up card per entry inside the template, stores the card's data on it, names
    /// it by cardNo and loads its sprite from "sm/" plus cardNo.
    /// </summary>
    private ArrayList makeCards(ISFSArray arr)
    {
        ArrayList list = new ArrayList();
        for (int i = 0; i < arr.Size(); i++)
        {
            GameObject card = null;
            card = UnityEngine.Object.Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation) as GameObject;
            card.transform.SetParent(unvisibleDestination.transform);
            // Each new card goes first in the template, so cards end up in reverse array order
            // until they are regrouped.
            card.transform.SetSiblingIndex(0);
            card.SetActive(true);
            card.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, 1, unvisibleDestination.transform.localScale.y);
            // DragOrderObject is added to every hand card, and showCardRequest later disables it
            // on the finishing card.
            card.AddComponent(typeof(DragOrderObject));
            CardProperty cp = card.GetComponent<CardProperty>();
            cp.setData(arr.GetSFSObject(i));
            card.name = cp.cardNo;
            Image img = card.GetComponent<Image>();
            Sprite imgSprite = Resources.Load(("sm/" + cp.cardNo), typeof(Sprite)) as Sprite;
            img.sprite = imgSprite;
            list.Add(card);
        }
        return list;
    }

    /// <summary>
    /// Rejoins through the table view with a PFC copy of the game record, so the record this view
    /// holds keeps its type.
    /// </summary>
    public void playForCash()
    {
        GameRecord gr = controller.getGameRecord().getClone();
        gr.gameType = "PFC";
        tableView.onItemJoinClickListener(gr);
    }

    /// <summary>
    /// Shows a message in the toast object's first child for the given seconds, 1.5 by default.
    /// </summary>
    public void toastShow(string msg,float seconds=1.5f)
    {
        Text messages = message.transform.GetChild(0).GetComponent<Text>();
        messages.text = msg;
        message.SetActive(true);
        // A toast still running is stopped, so its timer cannot hide the new message early.
        if(toastCoroutine!=null)
            Animations.Instance.StopCoroutine(toastCoroutine);
        toastCoroutine = Animations.Instance.StartCoroutine(toastTimer(msg, seconds));
    }

    /// <summary>
    /// Handle of the running toast timer. It is cleared when the timer finishes.
    /// </summary>
    Coroutine toastCoroutine;
    IEnumerator toastTimer(string msg,float seconds)
    {
        yield return new WaitForSeconds(seconds);
        message.SetActive(false);
        toastCoroutine = null;
    }

    /// <summary>
    /// The record's SFS form is stored in its param before the tournament detail window opens.
    /// </summary>
    public void openTurnamentWindow()
    {
        GameRecord gr = controller.getGameRecord();
        gr.param = gr.toSFSObject();
        GameWindowsController.openTableDetailWindow(gr.tournaId, gr, null);
    }

    
    /// <summary>
    /// Always hides the add buttons first. They reappear only when addGroupView exists, a card is
    /// given and enable is true.
    /// </summary>
    public void openAddButtons(GameObject cardSelected, bool enable)
    {
        addGroupButtons.SetActive(false);
        if (addGroupView == null || cardSelected==null)
            return;
        addGroupButtons.SetActive(enable);
        if(enable)
        {
            addGroupView.showAddButtons(cardSelected);
        }
    }
    
    /// <summary>
    /// These six buttons move the selected card into groups 1 to 6 by child index.
    /// </summary>
    public void addCardToGroup1()
    {
        addCardToGroup(controller.getSelectedCard(), 0);
    }
    public void addCardToGroup2()
    {
        addCardToGroup(controller.getSelectedCard(), 1);
    }
    public void addCardToGroup3()
    {
        addCardToGroup(controller.getSelectedCard(), 2);
    }
    public void addCardToGroup4()
    {
        addCardToGroup(controller.getSelectedCard(), 3);
    }
    public void addCardToGroup5()
    {
        addCardToGroup(controller.getSelectedCard(), 4);
    }
    public void addCardToGroup6()
    {
        addCardToGroup(controller.getSelectedCard(), 5);
    }

    /// <summary>
    /// The group index must exist in the hand panel, or GetChild throws.
    /// </summary>
    private void addCardToGroup(GameObject card,int group)
    {
        if (card == null)
            return;
        GameObject toGroup = parentUnvisible.GetChild(group).gameObject;
        card.transform.SetParent(toGroup.transform);
        Animations.Instance.StartCoroutine(callMakeGroup());
        sort();
    }

    /// <summary>
    /// For example, "12" parses to 12 and is not shown, so the text keeps its last value. "7" is
    /// shown.
    /// </summary>
    public void setDeckRemainingSize(string count)
    {
        // Only counts of 10 or less are shown. A leading "0" keeps an empty string parseable.
        if(deckRemainingSize!=null && int.Parse("0"+count)<=10)
        {
            deckRemainingSize.text = count;
        }
    }

    /// <summary>
    /// Counts every card in the hand panel, the same total as findCardsInHand.
    /// </summary>
    public int countHandsCards()
    {
        GameObject allUserGroupCards = unvisibleDestination.transform.parent.gameObject;
        int count = 0;
        for (int i = 0; i < allUserGroupCards.transform.childCount; i++)
        {
            GameObject l = allUserGroupCards.transform.GetChild(i).gameObject;
            count += l.transform.childCount;
        }
        return count;
    }
}
