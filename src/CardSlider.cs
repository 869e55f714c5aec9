/*
 * Turns horizontal touch or mouse drags into whole-unit x shifts, which it applies to every card
 * holder through ActiveCard.hardMove. When no mouse button is held, it eases the row back toward
 * the first holder sitting at x = 0. currentlyDragging is true while a drag moves the cards, and
 * click handlers in GameManager and InterviewManager read it to ignore the release that ends a
 * drag. loadNewCards parents spawned cards onto the holders.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardSlider : MonoBehaviour
{
    public RectTransform activeCard;
    /// <summary>
    /// loadNewCards puts card i on holder i, so the card list must be no longer than this array.
    /// </summary>
    public GameObject[] CardHolders = new GameObject[7];
    private Vector3 position;
    private float width;
    private float height;
    private float lastXPos;
    public bool currentlyDragging { get; private set; }

    void Awake()
    {
        currentlyDragging = false;
    }

    void Update()
    {
        // Touch input takes priority over the mouse, and only the first touch is followed.
        if (Input.touchCount > 0)
        {
            Touch theTouch = Input.GetTouch(0);
            Debug.Log("Touches: " + Input.touchCount);
            if(theTouch.phase == TouchPhase.Moved)
            {
                Vector2 currPos = theTouch.position;
                // The delta is rounded to whole units, so a move of 0.4 shifts nothing, but
                // lastXPos still advances.
                if (Mathf.Abs(currPos.x - lastXPos) > 0.05f)
                {
                    moveCards(Mathf.RoundToInt(currPos.x - lastXPos));
                    currentlyDragging = true;
                }
                lastXPos = currPos.x;
            }
            // Resetting lastXPos on touch-down makes the first Moved delta measure from where the
            // finger landed.
            if (theTouch.phase == TouchPhase.Began)
            {
                lastXPos = theTouch.position.x;
            }


            if (theTouch.phase == TouchPhase.Canceled || theTouch.phase == TouchPhase.Ended)
            {
                currentlyDragging = false;
                return;
            }
                
        }
        else
        {
            // The press frame is skipped, so the first drag delta measures from lastXPos as it was
            // set during the idle frames below.
            if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
            {
                if (Mathf.Abs(Input.mousePosition.x - lastXPos) > 0.1f)
                {
                    moveCards(Mathf.RoundToInt(Input.mousePosition.x - lastXPos));
                    currentlyDragging = true;
                }
                lastXPos = Input.mousePosition.x;

            }
            else
            {
                lastXPos = Input.mousePosition.x;
                currentlyDragging = false;
                // The step works out to -x·|x| / (2,500,000 · deltaTime). At x = 500 and deltaTime
                // 0.02 that is -5. At x = 100 it is -0.2, which rounds to no movement.
                if (CardHolders[0].transform.localPosition.x != 0)
                {
                    moveCards(
                    Mathf.RoundToInt(
                        -CardHolders[0].transform.localPosition.x / (Time.deltaTime * (1000000 / Mathf.Abs(CardHolders[0].transform.localPosition.x / 2.5f))))
                    );
                }
            }
        }
    }

    private void moveCards(int dir)
    {
        foreach (var card in CardHolders)
        {
            card.GetComponent<ActiveCard>().hardMove(dir);
        }
    }

    public void loadNewCards(List<GameObject> cards)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.parent = CardHolders[i].transform;
            cards[i].transform.localPosition = Vector3.zero;
            cards[i].transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
