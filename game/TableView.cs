/*
 * Builds the lobby's table lists in Unity UI. Cash, fun and tournament tables come from
 * TableController's stored lists. They are filtered by game subtype, seat count and a bet band,
 * and each match becomes a prefab row under its container with click handlers wired to it. Private
 * tables are filtered by who created them instead. A row click stores the record in
 * selectedGameRecord, which the info panels and the join, watch and detail calls then read, and
 * onServerConnected fills the controller's lists that the draw methods read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class TableView : MonoBehaviour
{
	/// <summary>
	/// Found with GetComponent in Start, so a TableController must sit on this same GameObject; it
	/// fetches the lists and performs the joins.
	/// </summary>
	private TableController controller;
    /// <summary>
    /// DashboardView on the same GameObject; used to redraw tabs, open dialogs and read the
    /// logged-in user through its controller.
    /// </summary>
    private DashboardView dashView;

    /// <summary>
    /// Row prefab for tables without a minimum buy-in; the next one is used when minBuyin is set
    /// and not "0".
    /// </summary>
    public GameObject listItemPlayPref;
    public GameObject listItemPlayMinPref;
    public GameObject listItemTournamentPref;
    public GameObject listItemPrivatePref;

    /// <summary>
    /// Lobby totals written by setPlayerNTables whenever ServerManager raises TablePlayerCounter.
    /// </summary>
    public Text tables;
    public Text players;

    public GameObject cashListContainer;
    public GameObject funListContainer;
    public GameObject tournaListContainer;
    public GameObject privateListContainer;

    public InputField searchTableInput;

    /// <summary>
    /// Info panel filled by updateTableUsers from the selected record, with five user slots.
    /// </summary>
    public Text user1;
    public Text user2;
    public Text user3;
    public Text user4;
    public Text user5;
    public Text bet;
    public Text playerCount;
    /// <summary>
    /// Tournament info panel; a tournament row click shows it, and cash, fun and private clicks
    /// hide it.
    /// </summary>
    public GameObject tournaGameInfo;
    public Text entry;
    public Text cashPrize;
    public Text startTime;

    /// <summary>
    /// Receives one levelPref row per tournament level on each tournament row click, after being
    /// cleared.
    /// </summary>
    public GameObject levelContainer;
    public GameObject levelPref;

    /// <summary>
    /// Its first child holds a Text that mirrors the selected tournament's status label.
    /// </summary>
    public GameObject gameInfoRegister;

    /// <summary>
    /// Normal color given to every second row in the cash, fun, tournament and private lists.
    /// </summary>
    public Color listOddColor;

   /// <summary>
   /// Records drawn by the last drawList or drawTournaList call, in display order; both clear and
   /// refill this one list, so it reflects whichever ran last.
   /// </summary>
   public List<GameRecord> currentElemets =new List<GameRecord>();
   /// <summary>
   /// Records drawn by the last drawPrivateList call, kept apart from the other tabs.
   /// </summary>
   public List<GameRecord> currentElemetsPrivate =new List<GameRecord>();
    /// <summary>
    /// Record of the last clicked row or button; the join, watch and detail methods pass it to the
    /// controller.
    /// </summary>
    public GameRecord selectedGameRecord;

    public static TableView Instance;
    /// <summary>
    /// Scratch field overwritten by setItemDataList for each row.
    /// </summary>
    string gameTypeName;


    #region Event Handlers

    void Start(){
		controller = GetComponent<TableController> ();
        dashView=GetComponent<DashboardView>();

        // Subscribed here and removed in OnDestroy so ServerManager keeps no handler on a
        // destroyed view.
        ServerManager.TablePlayerCounter += setPlayerNTables;
   }

     public void OnDestroy()
    {
        ServerManager.TablePlayerCounter -= setPlayerNTables;
    }

     /// <summary>
     /// Keeps one TableView: a second instance destroys its whole GameObject, not just this
     /// component.
     /// </summary>
     void Awake(){
        if(Instance!=null && Instance!= this){
            Destroy(this.gameObject);
            return;
        }
        Instance=this;
     }

	void Update(){
	}

    #endregion

    #region Public Methods

    /// <summary>
    /// Each callback ignores its list and error arguments and asks the dashboard to redraw that
    /// tab, which then reads the controller's stored list; the redraw runs even when a request
    /// reports an error.
    /// </summary>
    public void onServerConnected(){
        controller.listPlayForCash(delegate(ArrayList list , string error){
           
            dashView.refreshCashList();
        }); 

        controller.listPlayForFun(delegate(ArrayList list, string error){
             dashView.refreshFunList();
        }); 
        controller.listPlayForTourna(delegate(ArrayList list, string error){
             dashView.refreshTournaList();
        }); 
    }

    /// <summary>
    /// The first argument is the player count and the second the table count.
    /// </summary>
    public void setPlayerNTables(string playerCount ,string tableCount){
        tables.text = tableCount;
        players.text = playerCount;
    }

    /// <summary>
    /// gameTypeFilter here is a creator filter: 1 keeps the user's own tables, 2 everyone else's.
    /// </summary>
    public void drawListForPrivate(ArrayList talbeArrayList ,int gameTypeFilter){
        drawPrivateList(talbeArrayList , privateListContainer ,gameTypeFilter);
    }

    /// <summary>
    /// Each tab pulls the controller's current list and redraws into its own container; fun and
    /// cash share drawList.
    /// </summary>
    public void drawListForTourna(string gameTypeFilter,string maxPlayerFilter, string betFilter,bool viewAll){
        ArrayList talbeArrayList = controller.getListOfTourna();
        drawTournaList(talbeArrayList , tournaListContainer ,gameTypeFilter, maxPlayerFilter,betFilter,viewAll);
    }
    public void drawListForFun(string gameTypeFilter,string maxPlayerFilter, string betFilter,bool viewAll){
        ArrayList talbeArrayList = controller.getListOfFun();
        drawList(talbeArrayList , funListContainer ,gameTypeFilter, maxPlayerFilter,betFilter,viewAll);
    }
    public void drawListForCash(string gameTypeFilter,string maxPlayerFilter, string betFilter,bool viewAll){
        ArrayList talbeArrayList = controller.getListOfCash();
        drawList(talbeArrayList , cashListContainer ,gameTypeFilter, maxPlayerFilter,betFilter,viewAll);
    }
    /// <summary>
    /// A null filter turns that filter off; viewAll skips the seat and bet filters but never the
    /// game type filter.
    /// </summary>
    public void drawList(ArrayList tableArrayList ,GameObject container,string gameTypeFilter,string maxPlayerFilter, string betFilter,bool viewAll){

        if(container == null) return;

        // Width of one bet band: a third of the highest bet among records of the filtered game
        // type, truncated; stays 0 without a bet filter.
        int divisionOfDifaultRangeFilter = 0;
         float  betGr= 0 ;

        if(tableArrayList==null){
            return;
        }

        if(betFilter!=null){
            divisionOfDifaultRangeFilter = findDivideRangeOfBetIn3(gameTypeFilter ,tableArrayList);
        }
            // Destroys the old rows and empties currentElemets first, so repeated calls never
            // stack rows.
            GameUtil.Clear(container.transform);

            bool odd = false ;
            currentElemets.Clear();
            for(int i=0;i<tableArrayList.Count;i++){
                GameRecord gr = (GameRecord)tableArrayList[i];

                // Substring match, so a filter matches any subtype that contains it.
                if (gameTypeFilter != null && (!gr.gameSubType.Contains(gameTypeFilter))) {
                    continue;
                }


                if(!viewAll){
                    // "BT" records skip the seat check.
                    if(maxPlayerFilter!=null && !gr.gameSubType.Contains("BT") && gr.maxPlayer != maxPlayerFilter ){
                        continue;
                    }

                    // With a highest bet of 900 the band is 300: "1" keeps 0 to 300, "3" keeps 300
                    // to 600, "4" keeps 0 to 600, "5" keeps above 600, "6" drops above 300 up to
                    // 600, "8" keeps 300 and up. Any other value filters nothing.
                    if(betFilter!=null && betFilter=="1"){
                        // float.Parse throws when bet is not a number, while the tournament list
                        // uses TryParse, which yields 0.
                        betGr=float.Parse(gr.bet);
                        if(betGr<0 || betGr > divisionOfDifaultRangeFilter){
                            continue;
                        }
                    }
                    else if(betFilter!=null && betFilter=="3"){
                        betGr=float.Parse(gr.bet);
                        if(betGr < divisionOfDifaultRangeFilter || betGr > divisionOfDifaultRangeFilter*2){
                            continue;
                        }
                    }
                    else if(betFilter!=null && betFilter=="5"){
                        betGr=float.Parse(gr.bet);
                        if(betGr <= divisionOfDifaultRangeFilter*2){
                            continue;
                        }
                    }
                    else if(betFilter!=null && betFilter=="4"){
                        betGr=float.Parse(gr.bet);
                        if(betGr <0 || betGr > divisionOfDifaultRangeFilter*2){
                            continue;
                        }
                    }
                    else if(betFilter!=null && betFilter=="6"){
                        betGr=float.Parse(gr.bet);
                        if(betGr > divisionOfDifaultRangeFilter && betGr <= divisionOfDifaultRangeFilter*2){
                            continue;
                        }
                    }
                    else if(betFilter!=null && betFilter=="8"){
                        betGr=float.Parse(gr.bet);
                        if(betGr < divisionOfDifaultRangeFilter){
                            continue;
                        }
                        
                    }
                }


                GameObject row = null;
                // Prefab choice must match setItemDataList, which only writes MinBuyIn when
                // minBuyin is set and not "0".
                if(gr.minBuyin==null || gr.minBuyin=="0"){ 
                     row = Instantiate(listItemPlayPref,container.transform.position,container.transform.rotation);
                }else{
                     row = Instantiate(listItemPlayMinPref,container.transform.position,container.transform.rotation);
                }
                row.transform.SetParent(container.transform);
                row.SetActive(true);
                // The x scale is copied from the container's x and z from its y, with y fixed at
                // 1.
                row.transform.localScale=new Vector3(container.transform.localScale.x,1,container.transform.localScale.y);
                setItemDataList(row,gr);
                currentElemets.Add(gr);

                // Alternates from the first row, so rows 2, 4, 6 and so on get listOddColor.
                if(odd){
                    ColorBlock cb = row.GetComponent<Button>().colors;
                    cb.normalColor= listOddColor;
                    row.GetComponent<Button>().colors = cb;
                }
                odd = !odd;


                Button btnRow = row.GetComponent<Button>();
                // gr is declared inside the loop, so each lambda captures its own record rather
                // than the last one.
                btnRow.onClick.AddListener(()=>onItemClickListener(gr));
                
                // Each row prefab needs a child named Join carrying a Button.
                Button btnRowItem = GameUtil.findGameObject(row,"Join").GetComponent<Button>();
                btnRowItem.onClick.AddListener(()=>onItemJoinClickListener(gr));
            }

            print(currentElemets);
    }


    /// <summary>
    /// Same filtering as drawList with entryFilter choosing the band. Records are first reordered
    /// by sortArray, and bets go through TryParse, so an entry fee that does not parse counts as 0.
    /// </summary>
    public void drawTournaList(ArrayList tournaArrayList ,GameObject container,string gameTypeFilter,string maxPlayerFilter, string entryFilter,bool viewAll){

        if(container == null) return;

        int divisionOfDifaultRangeFilter = 0;
        float betGr = 0 ;

        if(tournaArrayList==null){
            return;
        }
        // From here on only statuses 1, 0, 2, 5, 6 and 7 remain, in that order.
        tournaArrayList= sortArray(tournaArrayList);


        // The band is computed on the sorted list, so records with other statuses do not affect
        // it.
        if(entryFilter!=null){
            divisionOfDifaultRangeFilter = findDivideRangeOfEntryIn3(gameTypeFilter ,tournaArrayList);
        }


        GameUtil.Clear(container.transform);
        currentElemets.Clear();

        bool odd = false ;
        for(int i=0 ;i< tournaArrayList.Count;i++){
            GameRecord gr = (GameRecord)tournaArrayList[i];

            if (gameTypeFilter != null && (!gr.gameSubType.Contains(gameTypeFilter))) {
                continue;
            }

            if(!viewAll){
                float.TryParse(gr.bet, out betGr);
                if(entryFilter!=null && entryFilter=="1"){
                    
                    if(betGr < 0 || betGr > divisionOfDifaultRangeFilter){
                        continue;
                    }
                }
                else if(entryFilter!=null && entryFilter=="3"){
                    if(betGr < divisionOfDifaultRangeFilter || betGr > divisionOfDifaultRangeFilter*2){
                        continue;
                    }
                }
                else if(entryFilter!=null && entryFilter=="5"){
                    
                    if(betGr <= divisionOfDifaultRangeFilter*2){
                        continue;
                    }
                }
                else if(entryFilter!=null && entryFilter=="4"){
                    if(betGr < 0 || betGr > divisionOfDifaultRangeFilter*2){
                        continue;
                    }
                }
                else if(entryFilter!=null && entryFilter=="6"){
                    if(betGr > divisionOfDifaultRangeFilter && betGr <= divisionOfDifaultRangeFilter*2){
                        continue;
                    }
                }
                else if(entryFilter!=null && entryFilter=="8"){
                  if(betGr < divisionOfDifaultRangeFilter){
                    continue;
                    }
                }
            }

            GameObject row = null;
            row = Instantiate(listItemTournamentPref,container.transform.position,container.transform.rotation);
               
            row.transform.SetParent(container.transform);
            row.SetActive(true);
            row.transform.localScale=new Vector3(container.transform.localScale.x,1,container.transform.localScale.y);
            // setItemDataTournaList writes a status label first; the switch below overwrites it
            // for each status it lists.
            setItemDataTournaList(row,gr);
            currentElemets.Add(gr);

            if(odd){
                ColorBlock cb = row.GetComponent<Button>().colors;
                cb.normalColor= listOddColor;
                row.GetComponent<Button>().colors = cb;
            }
            odd = !odd;


            Button btnRow = row.GetComponent<Button>();
            // row is captured too, so the click handler can update that row's Details label.
            btnRow.onClick.AddListener(()=>onTournaItemClickListener(row,gr));
                
            Button btnRowItem = GameUtil.findGameObject(row,"Details").GetComponent<Button>();
            btnRowItem.onClick.AddListener(()=>onTournaItemJoinClickListener(row,gr));

            Text statusDesc= GameUtil.findGameObject(row,"Details").transform.GetChild(0).GetComponent<Text>();

            switch(gr.status){
            case "0":
                    statusDesc.text = "Announce";
                break;
                case "1":
                   statusDesc.text = "Register";
                break;
                case "2":
                    statusDesc.text = "Full";
                break;
                case "3":
                    statusDesc.text = "Stop Reg.";
                break;
                case "4":
                    statusDesc.text = "Stop Reg.";
                break;
                case "5":
                    statusDesc.text = "Running";
                break;
                case "6":
                    statusDesc.text = "Complete";
                break;
                case "7":
                    statusDesc.text = "Reject";
                break;
            }
        }
        print(currentElemets);
    }

    /// <summary>
    /// Scans the input once per status in the order 1, 0, 2, 5, 6, 7, keeping input order within
    /// each status. Records with any other status, including 3 and 4, are left out. The input list
    /// is not changed. Example: statuses [6,1,3,0,1] come out as [1,1,0,6].
    /// </summary>
    ArrayList sortArray(ArrayList tournaArrayList){
        ArrayList arrayList = new ArrayList();

        for(int i =0;i<tournaArrayList.Count;i++){
            GameRecord gr = (GameRecord)tournaArrayList[i];

            if(gr.status =="1"){
                arrayList.Add(gr);
            }
        }

        for(int i =0;i<tournaArrayList.Count;i++){
            GameRecord gr = (GameRecord)tournaArrayList[i];

            if(gr.status =="0"){
                arrayList.Add(gr);
            }
        }

        for(int i =0;i<tournaArrayList.Count;i++){
            GameRecord gr = (GameRecord)tournaArrayList[i];

             if(gr.status =="2"){
                arrayList.Add(gr);
            }
        }

        for(int i =0;i<tournaArrayList.Count;i++){
            GameRecord gr = (GameRecord)tournaArrayList[i];

            if(gr.status =="5"){
                arrayList.Add(gr);
            }
        }

        for(int i =0;i<tournaArrayList.Count;i++){
            GameRecord gr = (GameRecord)tournaArrayList[i];

            if(gr.status =="6"){
                arrayList.Add(gr);
            }
        }

        for(int i =0;i<tournaArrayList.Count;i++){
            GameRecord gr = (GameRecord)tournaArrayList[i];

            if(gr.status =="7"){
                arrayList.Add(gr);
            }
        }


      


        return arrayList;
    }

     public void drawPrivateList(ArrayList tableArrayList, GameObject container,int gameTypeFilter){
         // With no logged-in user this empties the caller's own ArrayList and the container, then
         // draws nothing.
         if(dashView.controller.getUser()==null){
            
            if(tableArrayList!=null)
                tableArrayList.Clear();

            if(container!=null)
                GameUtil.Clear(container.transform);

            return;
        }
        if(container == null) return;

        int divisionOfDifaultRangeFilter = 0;
        float  betValue= 0 ;

        if(tableArrayList==null){
            return;
        }
            GameUtil.Clear(container.transform);
             // A separate record list, so private draws do not replace the cash, fun or tournament
             // list.
             currentElemetsPrivate.Clear();

            bool odd = false ;
            for(int i=0;i<tableArrayList.Count;i++){
                GameRecord gr = (GameRecord)tableArrayList[i];

                // Filter 1 keeps only tables whose creator matches the user's nickname, and 2
                // keeps only other users' tables. Any other value keeps all.
                if(gameTypeFilter==1 && dashView.controller.getUser().nickName!=gr.createdByUser)
                {
                    continue;
                }
                else if(gameTypeFilter==2 && dashView.controller.getUser().nickName==gr.createdByUser){
                    
                    continue;
                    
                }

                float.TryParse(gr.bet,out betValue);

                GameObject row = null;
                     row = Instantiate(listItemPrivatePref,container.transform.position,container.transform.rotation);
                row.transform.SetParent(container.transform);

                row.SetActive(true);
                row.transform.localScale=new Vector3(container.transform.localScale.x,1,container.transform.localScale.y);
                setItemDataPrivateList(row,gr);
                currentElemetsPrivate.Add(gr);
                
                if(odd){
                    ColorBlock cb = row.GetComponent<Button>().colors;
                    cb.normalColor= new Color(232/255f, 1, 212/255f, 1); ;
                    cb.normalColor= listOddColor;
                    row.GetComponent<Button>().colors = cb;
                }
                odd = !odd;


                Button btnRow = row.GetComponent<Button>();
                // Row clicks share onItemClickListener with cash and fun rows; the Action button
                // takes the time-based private path.
                btnRow.onClick.AddListener(()=>onItemClickListener(gr));
                
                Button btnRowItem = GameUtil.findGameObject(row,"Action").GetComponent<Button>();
                btnRowItem.onClick.AddListener(()=>onPrivateJoinClickListener(gr));
            }

            print(currentElemetsPrivate);
    }

    #endregion

    #region Private

    /// <summary>
    /// The display name comes from Constants.KeyValue, falling back to the raw subtype on null.
    /// Status OPN, REG and STG get labels, and anything else reads Open.
    /// </summary>
    void setItemDataList(GameObject go,GameRecord gr){
        gameTypeName = Constants.KeyValue.value(gr.gameSubType);
        GameUtil.findGameObject(go,"GameType").GetComponent<Text>().text= gameTypeName==null?gr.gameSubType   :gameTypeName ;
        GameUtil.findGameObject(go,"Bet").GetComponent<Text>().text= gr.bet;
        GameUtil.findGameObject(go,"MaxPlayers").GetComponent<Text>().text= gr.maxPlayer;
        GameUtil.findGameObject(go,"TotalPlayers").GetComponent<Text>().text= gr.totalPlayer;
        GameUtil.findGameObject(go,"Status").GetComponent<Text>().text= gr.status=="OPN"?"Open":gr.status=="REG"?"Registering":gr.status=="STG"?"Seating":"Open";
        
        GameUtil.findGameObject(go,"Reg Table").GetComponent<Text>().text= gr.regTable+"/"+gr.maxPlayer;
        if(gr.minBuyin!=null && gr.minBuyin!="0"){
        GameUtil.findGameObject(go,"MinBuyIn").GetComponent<Text>().text= gr.minBuyin;
        }
      }

    /// <summary>
    /// TrnyId joins subtype and game id with no separator. The start date is a millisecond
    /// timestamp shown in local time. drawTournaList's switch then replaces this status label for
    /// the statuses it lists.
    /// </summary>
    void setItemDataTournaList(GameObject go,GameRecord gr){
        DateTime startDate= GameUtil.dateTimeFromMilliSeconds(gr.startDate);
        GameUtil.findGameObject(go,"TrnyId").GetComponent<Text>().text= gr.gameSubType+gr.gameId;
        GameUtil.findGameObject(go,"Entry").GetComponent<Text>().text= gr.bet;
        GameUtil.findGameObject(go,"CashPrize").GetComponent<Text>().text= gr.cashPrize;
        GameUtil.findGameObject(go,"StartDate").GetComponent<Text>().text= startDate.ToLocalTime().ToString("dd-MMM-yy HH:mm");
        GameUtil.findGameObject(go,"Description").GetComponent<Text>().text= gr.description;
        GameUtil.findGameObject(go,"Player").GetComponent<Text>().text= gr.regTable+"/"+gr.maxPlayer; ;

        Text statusDesc= GameUtil.findGameObject(go,"Details").transform.GetChild(0).GetComponent<Text>();
        statusDesc.text = gr.status =="0"?"Announced":gr.status=="1"?"Register":"Complete";
    }

      /// <summary>
      /// Needs a logged-in user, since the creator check reads getUser().nickName; drawPrivateList
      /// returns early otherwise.
      /// </summary>
      void setItemDataPrivateList(GameObject go,GameRecord gr){

        GameUtil.findGameObject(go,"TableId").GetComponent<Text>().text= gr.roomName;

        GameUtil.findGameObject(go,"CreatedBy").GetComponent<Text>().text= gr.createdByUser;
        GameUtil.findGameObject(go,"GameType").GetComponent<Text>().text= gr.gameSubType;
        GameUtil.findGameObject(go,"Bet").GetComponent<Text>().text= gr.bet;
        GameUtil.findGameObject(go,"Players").GetComponent<Text>().text= gr.totalPlayer;
        GameUtil.findGameObject(go,"StartTime").GetComponent<Text>().text= GameUtil.dateTimeFromMilliSeconds(gr.gameStartTime).ToLocalTime().ToString("dd-MMM-yy HH:mm");
        GameUtil.findGameObject(go,"Status").GetComponent<Text>().text= gr.status;

        string txtValue= string.Empty;
        long currentTime= GameUtil.milliSecond();
        // Before start the label is Invite for the creator and Join for others. Up to 21600000 ms
        // (6 hours) after start it is Join, and later it is Running. A time exactly equal to the
        // start also reads Running.
        long beforeGameStart= long.Parse(gr.gameStartTime) ;

        if(currentTime<beforeGameStart ){
            txtValue= gr.createdByUser == dashView.controller.getUser().nickName?"Invite":"Join";
        }else if(currentTime>beforeGameStart && currentTime< beforeGameStart+ 21600000L){
            txtValue="Join";
        }else{
            txtValue="Running";
        }

        Text action= GameUtil.findGameObject(go,"Action").transform.GetChild(0).GetComponent<Text>();
        action.text = txtValue;

    }
    /// <summary>
    /// Returns a third of the highest bet among matching records, truncated: a highest bet of 100
    /// gives 33. An empty or fully filtered list, or one with no positive bet, gives 0, collapsing
    /// every band bound to 0.
    /// </summary>
    int  findDivideRangeOfBetIn3(string gameTypeFilter,ArrayList tableArrayList){
         float  rangeMax= 0 ;
         if(tableArrayList==null){
            return 0;
        }
        float  betValue= 0 ;
         for(int i=0;i<tableArrayList.Count;i++){
                GameRecord gr = (GameRecord)tableArrayList[i];
                if (gameTypeFilter != null && (!gr.gameSubType.Contains(gameTypeFilter))) {
                    continue;
                }

                betValue= float.Parse(gr.bet);
                if(betValue> rangeMax){
                    rangeMax=betValue;
                }
         }
         return (int)(rangeMax/3);
    }

     /// <summary>
     /// Same as findDivideRangeOfBetIn3 but with TryParse, so entries that do not parse count as 0.
     /// </summary>
     int  findDivideRangeOfEntryIn3(string gameTypeFilter,ArrayList turnaArrayList){
         float  rangeMax= 0 ;
         if(turnaArrayList==null){
            return 0;
        }
        float  betValue= 0 ;
         for(int i=0;i<turnaArrayList.Count;i++){
                GameRecord gr = (GameRecord)turnaArrayList[i];
                if (gameTypeFilter != null && (!gr.gameSubType.Contains(gameTypeFilter))) {
                    continue;
                }

                float.TryParse(gr.bet,out betValue);
                if(betValue> rangeMax){
                    rangeMax=betValue;
                }
         }
         return (int)(rangeMax/3);
    }

    /// <summary>
    /// Selects a cash, fun or private record, fills the user panel and hides the tournament panel.
    /// </summary>
    void onItemClickListener(GameRecord gr){
        selectedGameRecord =gr;
        updateTableUsers();

        if(tournaGameInfo!=null){
            tournaGameInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Only when the info panel exists does it show it and write the status into the row, the
    /// register button and the start time field.
    /// </summary>
    void onTournaItemClickListener(GameObject row,GameRecord gr){
        selectedGameRecord =gr;
        if(tournaGameInfo == null){
            return;
        }
        tournaGameInfo.SetActive(true);

        Text statusDesc= GameUtil.findGameObject(row,"Details").transform.GetChild(0).GetComponent<Text>();

        Text statusDescription= gameInfoRegister.transform.GetChild(0).GetComponent<Text>();

        switch(gr.status){
        // Only an announced tournament shows a time: when registration opens, in local time.
        case "0":
            DateTime gameRegDate= GameUtil.dateTimeFromMilliSeconds(gr.gameRegDate);
            startTime.text = "Registration opens at "   + gameRegDate.ToLocalTime().ToString( "dd-MMM-yy HH:mm");
                statusDesc.text = "Announce";
                statusDescription.text = "Announce";
                break;
                case "1":
                   startTime.text = "Register";
                   statusDesc.text = "Register";
                   statusDescription.text = "Register";
                break;
                case "2":
                   startTime.text = "Full";
                   statusDesc.text = "Full";
                   statusDescription.text = "Full";
                break;
                case "5":
                   startTime.text = "Running";
                   statusDesc.text = "Running";
                   statusDescription.text = "Running";
                break;
                case "6":
                   startTime.text = "Complete";
                   startTime.text = "Complete";
                   statusDescription.text = "Complete";
                break;
                case "3":
                   startTime.text = "Stop Reg.";
                   startTime.text = "Stop Reg.";
                   statusDescription.text = "Stop Reg.";
                break;
                case "7":
                   startTime.text = "Reject";
                   startTime.text = "Reject";
                    statusDescription.text = "Reject";
                break;
                // Any status not listed, such as 4, reads Complete.
                default:
                   startTime.text = "Complete";
                   startTime.text = "Complete";
                   statusDescription.text = "Complete";
                break;
        }

        entry.text = gr.bet ;
         cashPrize.text = gr.cashPrize;
        

        GameUtil.Clear(levelContainer.transform);
        
        bool odd=false;

         // Each level entry supplies title, start time and duration as strings.
         ISFSArray arr =gr.ISFSObject.GetSFSArray("TOURNAMENT_LEVEL_INFO");
             for(int i=0;i<arr.Size();i++){
                

            GameObject levelRow = null;
            levelRow = Instantiate(levelPref,levelContainer.transform.position,levelContainer.transform.rotation);
            levelRow.transform.SetParent(levelContainer.transform);
            levelRow.SetActive(true);
            levelRow.transform.localScale=new Vector3(levelContainer.transform.localScale.x,1,levelContainer.transform.localScale.y);

             if(odd){
                ColorBlock cb = levelRow.GetComponent<Button>().colors;
                 // Alternate level rows use a fixed light green instead of listOddColor.
                 cb.normalColor= new Color(232/255f, 1, 212/255f, 1); ;
                levelRow.GetComponent<Button>().colors = cb;
            }
            odd = !odd;


            ISFSObject data = arr.GetSFSObject(i);
            
            GameUtil.findGameObject(levelRow,"Level").GetComponent<Text>().text= data.GetUtfString("TOURNAMENT_LEVEL_TITLE");
            // Duration is added to the millisecond start before conversion: a start of 0 with
            // duration 1800000 ends 30 minutes later.
            long  tEndTime= long.Parse(data.GetUtfString("TOURNAMENT_LEVEL_START_TIME"))+long.Parse(data.GetUtfString("TOURNAMENT_LEVEL_DURATION"));

            DateTime levelStart= GameUtil.dateTimeFromMilliSeconds(data.GetUtfString("TOURNAMENT_LEVEL_START_TIME"));
            DateTime endTime= GameUtil.dateTimeFromMilliSeconds(tEndTime);
            
            GameUtil.findGameObject(levelRow,"Schedule").GetComponent<Text>().text= string.Empty+levelStart.ToLocalTime().ToString( "HH:mm")+"-"+endTime.ToLocalTime().ToString("HH:mm");
        }
    }
    
    /// <summary>
    /// Details button on tournament rows: selects the record and asks the controller for its
    /// details.
    /// </summary>
    public void onTournaItemJoinClickListener(GameObject go ,GameRecord gr){
        selectedGameRecord = gr;
        openTournaTableDetail();
    }
     public void onItemJoinClickListener(GameRecord gr){
        selectedGameRecord =gr;
        joinTable();
        if(tournaGameInfo!=null){
            tournaGameInfo.SetActive(false);
        }
    }
    /// <summary>
    /// Before start the creator gets the invite dialog loaded with the table's SFS object, and
    /// others get the opening time. Within six hours after start it reuses an open game window for
    /// the room or joins. Later, or at the exact start millisecond, it reports the table as
    /// expired.
    /// </summary>
    public void onPrivateJoinClickListener(GameRecord gr){
        if(tournaGameInfo!=null){
            tournaGameInfo.SetActive(false);
        }

        selectedGameRecord =gr;
        UnityEngine.Debug.Log("private table="+gr.roomName);
        long currentTime= GameUtil.milliSecond();
        long startTime= long.Parse(gr.gameStartTime);

        if(currentTime<startTime ){
            if(gr.createdByUser == dashView.controller.getUser().nickName){

                GameObject invitePlayer= dashView.openInvitePlayerDialog();
                InviteDialogView inviteView= invitePlayer.GetComponent<InviteDialogView>();
                 inviteView.setData(gr.toSFSObject());
            }else{
                UnityEngine.Debug.Log("gr.startDate="+gr.gameStartTime);
                dashView.openSimpleMessageDialog("Table open for join at  " + GameUtil.dateTimeFromMilliSeconds(gr.gameStartTime).ToLocalTime().ToString( "dd-MMM-yy HH:mm"),true,false);
            }
        }
        else if(currentTime> startTime && currentTime< startTime+21600000L ){
            // GameWindowsController must sit on this same GameObject.
            GameWindowsController windowsController = GetComponent<GameWindowsController>();
            GameObject  gwObj= windowsController.getGameWindow(gr.roomName);
            if(gwObj ==null){
                joinPrivateTable();
            }else{
                GameWindowsController.openGameWindow(gr.roomName,null, null);
            }
        }
        else{
            dashView.openSimpleMessageDialog("Table is expired.\nPlease create new table.",true,false);
        }
        
    }


    /// <summary>
    /// users needs at least five entries. The count shows "0" for a null or blank regTable:
    /// regTable null with maxPlayer 6 gives 0/6.
    /// </summary>
    public void updateTableUsers(){
        if(selectedGameRecord == null){
            return;
        }

        user1.text=string.Empty +selectedGameRecord.users[0];
        user2.text=string.Empty +selectedGameRecord.users[1];
        user3.text=string.Empty +selectedGameRecord.users[2];
        user4.text=string.Empty +selectedGameRecord.users[3];
        user5.text=string.Empty +selectedGameRecord.users[4];
        bet.text=string.Empty +  selectedGameRecord.bet;
        playerCount.text= string.Empty + (selectedGameRecord.regTable==null? "0" : selectedGameRecord.regTable.Trim()==string.Empty? "0" :  selectedGameRecord.regTable)+"/"+selectedGameRecord.maxPlayer;

    }

    /// <summary>
    /// Like joinTable, joinPrivateTable and watchTable below: when the controller returns false,
    /// the login dialog opens instead.
    /// </summary>
    public void openTournaTableDetail(){
        if(!controller.joinTournaTableDetail(selectedGameRecord)){
            dashView.openLoginDialog();
        }
    }

    public void joinTable(){
        if(!controller.joinTable(selectedGameRecord)){
            dashView.openLoginDialog();
        }
    }

    public void joinPrivateTable(){
        if(!controller.joinPrivateTable(selectedGameRecord)){
            dashView.openLoginDialog();
        }
    }

     public void watchTable(){
        if(!controller.watchTable(selectedGameRecord)){
            dashView.openLoginDialog();
        }
    }

    public void joinResponse(bool loginRequired){
   }

   /// <summary>
   /// An empty or blank search reopens the private tab. Otherwise a login is required before the
   /// search is sent.
   /// </summary>
   public void findPrivateTable(){
        if(searchTableInput.text.Trim()==string.Empty){
          dashView.privateOpen();
          return;
        }

        if( dashView.controller.getUser()== null){
          dashView.openLoginDialog();
          return;
        }

        // The input is cleared only after the search request is sent.
        controller.findPrivateTable(searchTableInput.text);
        searchTableInput.text=string.Empty;
   }

    public void tournamentInfo(){
     }

	#endregion
}
