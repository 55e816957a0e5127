/*
 * Holds process-wide static user and session strings, plus a game board count and its limit.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Constants;
public class ApplicationModel
{
	public const int MAX_GAMEBOARD=3;
	public static string userId = string.Empty;
	public static string session = string.Empty;
	public static string sessionInit = string.Empty;
	public static int gameBoards=0;
}
