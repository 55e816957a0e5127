using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wires the plus and minus buttons of a private-table panel to the lobby controller's handlers
/// when Start runs.
/// </summary>
public class privateTableAttributes : MonoBehaviour
{

    public Text betAmount;
    public string name;
    public Button plus;
    public Button minus;
    public GameObject backButton;
    public Button createTable;
    public Button JoinOrInvite;

    // Use this for initialization
    void Start()
    {
        // Listeners are added in Start, which Unity runs once per component, so each click calls
        // its handler once.
        plus.onClick.AddListener(() =>
        {
            LobbyContoller.ins.onPlusButton();
        });
        minus.onClick.AddListener(() =>
        {
            LobbyContoller.ins.onMinusButton();
        });
        createTable.onClick.AddListener(() =>
        {
        });
        createTable.onClick.AddListener(() =>
        {
        });
    }
}
