/*
 * Holds the UI text and image references for one chat entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatContent : MonoBehaviour
{
    public Text FirstLetter, ChatMessage, SenderName,time;
    public Image firstNameImg;
}
