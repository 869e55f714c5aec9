/*
 * Holds a card's title and body Text fields and sets their text. GameManager fills both when it
 * spawns response cards.
 */
using UnityEngine;
using UnityEngine.UI;
public class Card : MonoBehaviour
{
    public Text Title;
    public Text Body;

    public void setTitle(string title)
    {
        Title.text = title;
    }
    public void setBody(string body)
    {
        Body.text = body;
    }
    public void setBodyandTitle(string body, string title)
    {
        Body.text = body;
        Title.text = title;
    }
}
