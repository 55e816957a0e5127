/*
 * Shows a game table's header details (type, sub type, id, bet, prize) and two clocks: an
 * elapsed-time clock in Timer and a countdown for a tournament level in levelTime. Both clocks run
 * as coroutines started on Animations.Instance, not on this component, so their handles are kept
 * in fields and each restart first stops the previous run. prizeEnable swaps between the prize and
 * timer panels, and the tournament fields sit in tournaBox, which is shown or hidden separately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameInfoView : MonoBehaviour
{
	public Text GameType;
	public Text GameSubType;
	public Text GameId;
	public Text Bet;
	public Text Timer;
	public Text Prize;
	public GameObject timerGameObject;
	public GameObject prizeGameObject;

	//tournament change
	public GameObject tournaBox;
	public Text tournaId;
	public Text currentLevel;
	public Text levelTime;

	/// <summary>
	/// Handle of the elapsed-time coroutine; it runs on Animations.Instance, so it can only be
	/// stopped through that object.
	/// </summary>
	Coroutine coroutine;
	/// <summary>
	/// Handle of the level countdown, replaced on each startTimerLevel run.
	/// </summary>
	Coroutine coroutineLevelTimer;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnDestroy()
	{
		// The elapsed clock would keep running on Animations.Instance after this view is gone, so
		// it is stopped here.
		if (coroutine != null)
		{
			Animations.Instance.StopCoroutine(coroutine);
		}
	}

	public void setGameType(String gameType)
	{
		GameType.text = gameType;
	}

	public void setGameSubType(String gameSubType)
	{
		GameSubType.text = gameSubType;
	}

	public void setGameId(String gameId)
	{
		GameId.text = gameId;
	}

	public void setBet(String bet)
	{
		Bet.text = bet;
	}

	public void setTimer(String timer)
	{
		if (Timer != null)
			Timer.text = timer;
	}

	public void setPrize(String prize)
	{
		Debug.Log("prize=" + prize);
		Prize.text = prize;
	}

	public void prizeEnable(Boolean enable)
	{
		if (enable)
		{
			prizeGameObject.SetActive(true);
			timerGameObject.SetActive(false);
		}
		else
		{
			prizeGameObject.SetActive(false);
			timerGameObject.SetActive(true);
		}
	}

	public void startTimer()
	{
		// Stopping the earlier run first leaves only one clock writing to Timer; every call
		// restarts the count from 00:00.
		if (coroutine != null)
		{
			Animations.Instance.StopCoroutine(coroutine);
		}
		coroutine = Animations.Instance.StartCoroutine(timer());
	}

	IEnumerator timer()
	{
		int seconds = 0;
		for (; seconds >= 0; seconds++)
		{
			// Elapsed seconds become two-digit minutes and seconds, e.g. 75 gives min 1 and sec
			// 15, shown as "01:15".
			int min = seconds / 60;
			int sec = seconds % 60;
			Timer.text = (min > 9 ? string.Empty + min : "0" + min) + ":" + (sec > 9 ? string.Empty + sec : "0" + sec);
			yield return new WaitForSeconds(1f);
		}

	}

	public void setActiveTournaBox(Boolean enable)
	{
		tournaBox.SetActive(enable);
	}

	public void setTournaId(String str)
	{
		tournaId.text = str;
	}

	public void setCurrentLevel(String str)
	{
		currentLevel.text = str;
	}

	/// <summary>
	/// This is meant to be run as a coroutine itself. It waits half a second, then starts the
	/// countdown on Animations.Instance in place of any earlier one, also one started meanwhile.
	/// </summary>
	public IEnumerator startTimerLevel(int startValue)
	{
		yield return new WaitForSeconds(0.5f);
		if (coroutineLevelTimer != null)
		{
			Animations.Instance.StopCoroutine(coroutineLevelTimer);
		}
		coroutineLevelTimer = Animations.Instance.StartCoroutine(levelTimer(startValue));
	}

	IEnumerator levelTimer(int startValue)
	{
		int seconds = startValue;
		// Counts down one step per second and includes zero, e.g. startValue 125 shows 02:05 down
		// to 00:00, and the loop ends one second later; a negative start shows nothing.
		for (; seconds >= 0; seconds--)
		{
			int min = seconds / 60;
			int sec = seconds % 60;
			if (levelTime != null)
			{
				levelTime.text = (min > 9 ? string.Empty + min : "0" + min) + ":" + (sec > 9 ? string.Empty + sec : "0" + sec);
			}
			yield return new WaitForSeconds(1f);
		}

	}


}
