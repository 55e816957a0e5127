/*
 * Holds one game or table's settings as strings and converts them to a SmartFoxServer object for
 * requests. toSFSObject writes a fixed set of keys. getClone makes a field-by-field copy, so a
 * caller can change one record's scalar fields or users array without altering another's.
 */
using System;
using Sfs2X.Entities.Data;

public class GameRecord{
	
	public string gameId, counter = "0",gameSubType,gameType,status,regTable;
	public String gameUniqueId;
	public string bet,minBuyin,maxBuyin,minPlayer, maxPlayer, winPrize,totalPlayer,cashPrize, startDate,description;
	/// <summary>
	/// Six seats by default; getClone copies exactly six entries, so this array must hold at least
	/// six.
	/// </summary>
	public string[] users = new string[6];
	public string tournaId = string.Empty;
	public string roomName,createdByUser;
	public string gameStartTime;
    public string tableStatus;
    public string gameStartDelayTime;
    public string gameCategoryType=string.Empty;
    public string gameRegDate;
    public ISFSObject param;
    public string currentLevel=string.Empty;

	public GameRecord () {
		
	}
	
	public ISFSObject toSFSObject(){
		ISFSObject gObj = new SFSObject();
		// The user id comes from ApplicationModel rather than from this record, so the current
		// logged-in user is sent.
		gObj.PutUtfString("USER_ID", ApplicationModel.userId);
		gObj.PutUtfString("GAME_ID", gameId);
		gObj.PutUtfString("TOURNAMENT_ID", tournaId);
		gObj.PutUtfString("GAME_TYPE", gameType);
		gObj.PutUtfString("GAME_SUB_TYPE", gameSubType);
		gObj.PutUtfString("BET", bet);
		gObj.PutUtfString("MAX_PLAYERS", maxPlayer);
		gObj.PutUtfString("MIN_BUY_IN", minBuyin);
		gObj.PutUtfString("MAX_BUY_IN",  maxBuyin);
		gObj.PutUtfString("MIN_PLAYERS", minPlayer);
		gObj.PutUtfString("WIN_PRIZE", winPrize);
		gObj.PutUtfString("TOTAL_PLAYER_COUNT",  totalPlayer);
		gObj.PutUtfString("CASH_PRIZE", cashPrize);
		gObj.PutUtfString("TOURNAMENT_DATE_TIME", startDate);
		gObj.PutUtfString("TOURNAMENT_DESCRIPTION", description);
		gObj.PutUtfString("ROOM_NAME",roomName);
		gObj.PutUtfString("USER_NAME",createdByUser);
		// Always sent as "0". The gameStartDelayTime, gameUniqueId, counter, status, regTable,
		// users, gameRegDate and currentLevel fields are not written.
		gObj.PutUtfString("GAME_START_DELAY_TIME","0");
        gObj.PutUtfString("TABLE_STATUS", tableStatus);
        // CREATED_TIME carries gameStartTime.
        gObj.PutUtfString("CREATED_TIME", gameStartTime);
        gObj.PutUtfString("GAME_CATEGORY_TYPE", gameCategoryType);
        return gObj;
	}
	
	public ISFSObject ISFSObject{
		get { 
			return param; 
		}
		set { 
            param = value;
		}
	}

	
	public GameRecord getClone(){
        GameRecord gr = new GameRecord();
            gr.gameId = gameId;
            gr.gameSubType = gameSubType;
            gr.gameType = gameType;
            gr.status=status;
            gr.regTable = regTable;
            gr.gameUniqueId = gameUniqueId;
            gr.counter = counter;
            gr.bet=bet;
            gr.minBuyin=minBuyin;
       	    gr.maxBuyin=maxBuyin;
            gr.minPlayer = minPlayer;
            gr.maxPlayer = maxPlayer;
            gr.winPrize=winPrize;
            gr.totalPlayer = totalPlayer;
            gr.cashPrize = cashPrize;
            gr.startDate =startDate;
            gr.description = description;
            // A new array is made so the clone's seats can be reassigned independently.
            gr.users = new string[6];
            for(int i=0;i<6;i++){
                gr.users[i]=users[i];
            }
		    gr.roomName = roomName;
		    gr.createdByUser = createdByUser;
		    gr.gameStartTime = gameStartTime;
            gr.tableStatus = tableStatus;
            gr.gameStartDelayTime = gameStartDelayTime;
            gr.gameRegDate=gameRegDate;
            gr.tournaId=tournaId;
            gr.gameCategoryType=gameCategoryType;
            gr.currentLevel=currentLevel;
            // param is shared by reference, so a change to that SFS object shows through both
            // records.
            gr.param=param;
        return gr;
	}

	
}
