/*
 * Runs a branching dialogue. Start loads confrontations from the JSON files in jsonDataFolder,
 * shows the first one and restores the trait scores saved by InterviewManager. LoadConfrontation
 * replaces the speech frame, types the body letter by letter, and after 3.75 seconds spawns a card
 * for each response whose trait ranges admit the player's scores, passing the cards to CardSlider.
 * Clicking a card applies its poll effect to the bars and destroys the cards. It then either loads
 * the next confrontation or, when the response leads to 0, saves the poll and moves to the next
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
[System.Serializable]
public class GameManager : MonoBehaviour
{
    public List<Confrontation> confrontations;
    public GameObject SpeechBubble;
    [Header("The Card Holder Object to be filled by the manager")]
    public GameObject CardHolder;
    [Header("This is the UI Canvas to hold the cards")]
    public GameObject Canvas;
    private List<GameObject> visibleCards;
    public GameObject ConfrontationSpeechFrame;
    public Transform ConfrontationSpawnLocation;
    private GameObject CurrentConfObj;
    private Confrontation currentConfrontation;

    [SerializeField]
    public int playerAdaptability = 3;
    [SerializeField]
    public int playerHonesty = 3;
    [SerializeField]
    public int playerConfidence = 3;

    [SerializeField]
    private string jsonDataFolder;

    private int _pollPercent;
    /// <summary>
    /// Every change is clamped, so 95 plus a gain of 10 stores 100.
    /// </summary>
    public int pollPercent
    {
        get
        {
            return _pollPercent;
        }
        set
        {
            _pollPercent = Mathf.Clamp(value, 0, 100);
        }
    }
    void Awake()
    {
        visibleCards = new List<GameObject>();
    }
    // Start is called before the first frame update
    public void Start()
    {
        // The poll starts at 50 in every scene that runs this Start.
        _pollPercent = 50;
        LoadData(jsonDataFolder);
        if (confrontations != null)
            if (confrontations.Count > 0)
            {
                // The first list entry is shown, taken by position rather than by a chosen ID.
                LoadConfrontation(confrontations[0].ID);
            }
        // These loads run after LoadConfrontation starts, but cards are only filtered when the
        // delayed spawn fires, and by then the saved values are in place.
        playerHonesty = PlayerPrefs.GetInt("Player Honesty", 3);
        playerConfidence = PlayerPrefs.GetInt("Player Confidence", 3);
        playerAdaptability = PlayerPrefs.GetInt("Player Adaptability", 3);
    }

    public List<GameObject> SpawnCards()
    {
        List<GameObject> SpawnedCards = new List<GameObject>();
        foreach (var res in currentConfrontation.Responses)
        {
            // The ranges are inclusive and default to 0–5. For example, Honesty_Min 2 with the
            // player's honesty at 1 hides the card.
            if (playerAdaptability < res.Adaptability_Min || playerAdaptability > res.Adaptability_Max ||
                playerHonesty < res.Honesty_Min || playerHonesty > res.Honest_Max ||
                playerConfidence < res.Confidence_Min || playerConfidence > res.Confidence_Max)
            {
                continue;
            }
            GameObject card = Instantiate(CardHolder);
            card.GetComponent<Card>().setBodyandTitle(res.Body, res.Title);
            card.transform.parent = Canvas.transform;
            // Each listener captures its own res, because a foreach variable is fresh on every
            // pass.
            card.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!Canvas.GetComponent<CardSlider>().currentlyDragging)
                {
                    if (res.PollEffect != 0)
                    {
                        pollPercent += res.PollEffect;
                        int effect;
                        if (res.PollEffect > 0)
                            effect = Mathf.RoundToInt(Random.Range(pollPercent, pollPercent + 5));
                        else
                            effect = Mathf.RoundToInt(Random.Range(pollPercent - 10, pollPercent));
                        Transform PollHolder = Canvas.transform.Find("Bars");
                        RectTransform red = (RectTransform)PollHolder.Find("Red");
                        red.sizeDelta = new Vector2(red.sizeDelta.x, effect);
                        RectTransform blue = (RectTransform)PollHolder.Find("Blue");
                        blue.sizeDelta = new Vector2(blue.sizeDelta.x, 100 - red.sizeDelta.y);
                    }
                    // Every visible card is destroyed, including the one clicked, before the next
                    // set is spawned.
                    visibleCards.ForEach(c => Destroy(c));
                    visibleCards.Clear();
                    // A NextConfrontation of 0 ends the sequence.
                    if (res.NextConfrontation != 0)
                    {
                        LoadConfrontation(res.NextConfrontation);
                    }
                    else
                    {
                        // SceneManager.LoadScene finishes at a later frame, so the poll write on
                        // the next line still runs before the scene changes.
                        BlindLoadNextLevel.loadNextLevel_Static();
                        PlayerPrefs.SetInt("Final Poll Numbers", _pollPercent);
                    }
                }
            });
            SpawnedCards.Add(card);
        }
        return SpawnedCards;
    }
    public void LoadData(string folder)
    {
        confrontations = TwisonTools.ObjectsToConfrontations(TwisonLoader.Load(folder));
    }

    public void LoadConfrontation(int id)
    {
        if (CurrentConfObj)
        {
            Destroy(CurrentConfObj);
        }

        GameObject SpeechFrame = Instantiate(ConfrontationSpeechFrame, ConfrontationSpawnLocation.position, Quaternion.identity);
        SpeechFrame.transform.parent = ConfrontationSpawnLocation.transform;
        //Make sure its resized after instantiation
        SpeechFrame.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        SpeechFrame.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        CurrentConfObj = SpeechFrame;
        // If no confrontation has this ID, Find returns null.
        currentConfrontation = confrontations.Find(c => c.ID == id);
        // Typing and card spawning run in parallel, so the cards appear after 3.75 seconds whether
        // or not the text has finished.
        StartCoroutine(Loadtext(currentConfrontation.Body, SpeechFrame.GetComponentInChildren<Text>()));
        StartCoroutine(SpawnCardsWithDelay(3.75f));
    }

    IEnumerator Loadtext(string textToLoad, Text textFrame)
    {
        int textLength = textToLoad.Length;
        yield return new WaitForSeconds(1.5f);
        // The textFrame test stops typing once a later LoadConfrontation destroys this frame. A
        // 100-character body takes about 1.5 + 2.5 seconds.
        for (int i = 0; i < textLength && textFrame; i++)
        {
            textFrame.text += textToLoad[i];
            yield return new WaitForSeconds(0.025f);
        }
    }

    IEnumerator SpawnCardsWithDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // The new list replaces visibleCards, so the next click destroys these cards.
        visibleCards = SpawnCards();
        Canvas.GetComponent<CardSlider>().loadNewCards(visibleCards);
    }
}
