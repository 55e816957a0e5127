/*
 * Calls ResultManagement's scoring, SimpleJSON parsing and GameRecord's serialization and cloning
 * directly, outside any scene. Cards are SFSObjects with CARD_SUIT and CARD_VALUE. Card, Group and
 * Scorer are internal static so ScriptTests can reuse them through using static.
 */
using Sfs2X.Entities.Data;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The project's own rules, called as the program calls them: hand scoring, the site's JSON answer, a table's record.
public class RulesTests
{
	internal static ISFSObject Card(int suit, int value)
	{
		ISFSObject c = new SFSObject();
		c.PutInt("CARD_SUIT", suit);
		c.PutInt("CARD_VALUE", value);
		return c;
	}

	/// <summary>
	/// Reads the arguments as suit, value pairs, so Group(1, 7, 1, 5) holds the 7 and the 5 of suit
	/// 1. An odd count indexes past the end and throws.
	/// </summary>
	internal static ISFSArray Group(params int[] suitValue)
	{
		ISFSArray g = new SFSArray();
		for (int i = 0; i < suitValue.Length; i += 2)
			g.AddSFSObject(Card(suitValue[i], suitValue[i + 1]));
		return g;
	}

	/// <summary>
	/// The component is added to a new bare GameObject, so the scorer needs no loaded scene.
	/// </summary>
	internal static ResultManagement Scorer()
	{
		return new GameObject("Result").AddComponent<ResultManagement>();
	}

	[Fact]
	public void PureSequenceNeedsOneSuitAndNoGap()
	{
		ResultManagement r = Scorer();
		// Card order does not matter (7, 5, 6), and value 14 can lead into 2 and 3. A gap, a mixed
		// suit, or only two cards fails.
		Assert.True(r.isPureLife(Group(1, 7, 1, 5, 1, 6)));
		Assert.True(r.isPureLife(Group(2, 14, 2, 2, 2, 3)));
		Assert.False(r.isPureLife(Group(1, 5, 1, 6, 1, 8)));
		Assert.False(r.isPureLife(Group(1, 5, 2, 6, 1, 7)));
		Assert.False(r.isPureLife(Group(1, 5, 1, 6)));
	}

	[Fact]
	public void SetIsThreeOrFourSuitsOfOneValue()
	{
		ResultManagement r = Scorer();
		// A set needs three or four cards of one value in different suits: a repeated suit, a
		// different value, or five cards fails.
		Assert.True(r.isSet(Group(1, 9, 2, 9, 3, 9)));
		Assert.False(r.isSet(Group(1, 9, 1, 9, 3, 9)));
		Assert.False(r.isSet(Group(1, 9, 2, 9, 3, 10)));
		Assert.False(r.isSet(Group(1, 9, 2, 9, 3, 9, 4, 9, 1, 9)));
	}

	[Fact]
	public void JokerOrCutCardFillsAnImpureSequenceOrSet()
	{
		ResultManagement r = Scorer();
		// The cut card is the 9 of suit 4. In 408, the 9 of another suit fills the gap after 10
		// and 11. In 409, a run with no joker is not counted as impure. In 410, mixed suits fail
		// even with a joker.
		ISFSObject cut = Card(4, 9);
		Assert.True(r.isParseLife(Group(1, 4, 1, 6, 3, 15), cut));
		Assert.True(r.isParseLife(Group(2, 10, 2, 11, 3, 9), cut));
		Assert.False(r.isParseLife(Group(1, 4, 1, 5, 1, 6), cut));
		Assert.False(r.isParseLife(Group(1, 4, 2, 5, 3, 16), cut));
		Assert.True(r.isParseSet(Group(1, 12, 2, 12, 4, 9), cut));
		Assert.False(r.isParseSet(Group(1, 12, 1, 12, 4, 9), cut));
	}

	[Fact]
	public void FinalCountExcusesMeldsOnlyWithAPureAndASecondSequence()
	{
		ResultManagement r = Scorer();
		ISFSObject cut = Card(4, 9);
		ISFSArray declared = new SFSArray();
		declared.AddSFSArray(Group(1, 5, 1, 6, 1, 7));
		declared.AddSFSArray(Group(2, 10, 2, 11, 3, 9));
		declared.AddSFSArray(Group(3, 2, 4, 13));
		// Both runs are valid, so only the loose 2 and king count: 2 + 10 = 12.
		Assert.Equal(12, r.resultFinalCount(declared, cut));

		ISFSArray noPure = new SFSArray();
		noPure.AddSFSArray(Group(1, 5, 1, 6, 1, 8));
		noPure.AddSFSArray(Group(2, 10, 2, 11, 3, 9));
		noPure.AddSFSArray(Group(3, 2, 4, 13));
		// Without a pure run nothing is excused: 5 + 6 + 8 = 19, 10 + 10 + 0 = 20 with the 9 as
		// joker, and 12 for the loose cards.
		Assert.Equal(19 + 20 + 12, r.resultFinalCount(noPure, cut));
	}

	[Fact]
	public void ForgotPasswordAnswerIsReadAsTheViewReadsIt()
	{
		JSONObject jo = JSON.Parse("{\"error\":false,\"message\":\"A mail with the reset link is on its way \\\"now\\\"\"}").AsObject;
		Assert.False(jo["error"].AsBool);
		Assert.Equal("A mail with the reset link is on its way \"now\"", jo["message"].Value);
		Assert.True(JSON.Parse("{\"error\":true,\"message\":\"Unknown email\"}").AsObject["error"].AsBool);
	}

	[Fact]
	public void GameRecordTravelsAndClonesWithItsValues()
	{
		// toSFSObject copies the static userId into USER_ID, and an unset start delay goes out as
		// "0".
		ApplicationModel.userId = "u1";
		GameRecord gr = new GameRecord();
		gr.gameId = "12";
		gr.gameSubType = "PRJ";
		gr.bet = "5";
		gr.roomName = "room-12";
		gr.users[2] = "bob";
		ISFSObject o = gr.toSFSObject();
		Assert.Equal("u1", o.GetUtfString("USER_ID"));
		Assert.Equal("12", o.GetUtfString("GAME_ID"));
		Assert.Equal("PRJ", o.GetUtfString("GAME_SUB_TYPE"));
		Assert.Equal("room-12", o.GetUtfString("ROOM_NAME"));
		Assert.Equal("0", o.GetUtfString("GAME_START_DELAY_TIME"));

		GameRecord copy = gr.getClone();
		// Changing the original's users after getClone leaves the copy's array unchanged.
		gr.users[2] = "carol";
		Assert.Equal("bob", copy.users[2]);
		Assert.Equal("5", copy.bet);
		Assert.Equal("room-12", copy.roomName);
	}
}
