/*
 * Serves a fixed list of the numbers 1 to 10 as strings by index, through the instance that woke
 * last.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListBank : MonoBehaviour
{
    public static ListBank Instance;
    int[] contents = { 1, 2, 3, 4, 5, 6, 7, 8, 9,10};
    void Awake()
    {
        Instance = this;
    }
    public string getListContent(int index)
    {
        // Valid indexes are 0 to 9; anything else throws IndexOutOfRangeException.
        return contents[index].ToString();
    }
    public int getListLength()
    {
        return contents.Length;
    }
}
