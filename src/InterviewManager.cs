/*
 * Plays an interview. Loadtext types each Dialouge line letter by letter, pauses, clears it and
 * moves on. It then hides all question objects, shows the QuestionOne set and types its prompt.
 * Button handlers set traits to 5 or 0 and switch to the QuestionTwo set. LoadNextLevel saves the
 * three traits to PlayerPrefs for GameManager and loads the next scene. Both switching handlers
 * ignore clicks while the slider is dragging. CardType objects read the trait fields whenever they
 * are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InterviewManager : MonoBehaviour
{
    [SerializeField]
    public int playerAdaptability = 3;
    [SerializeField]
    public int playerHonesty = 3;
    [SerializeField]
    public int playerConfidence = 3;
    public string[] Dialouge;
    public GameObject[] QuestionOne;
    public GameObject[] QuestionTwo;
    public string questionOne;
    public string questionTwo;
    public Text DialougeText;
    private bool speechFinished = true;
    int currentDialouge;

    void Start()
    {
        StartCoroutine(Loadtext());
    }

    IEnumerator Loadtext()
    {
        // Each line takes 1.5 s + 0.02 s per character + 1 s. A 40-character line takes about 3.3
        // seconds.
        while (currentDialouge < Dialouge.Length)
        {
            int textLength = Dialouge[currentDialouge].Length;
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < textLength; i++)
            {
                DialougeText.text += Dialouge[currentDialouge][i];
                yield return new WaitForSeconds(0.02f);
            }
            yield return new WaitForSeconds(1f);
            DialougeText.text = "";
            currentDialouge++;
        }
        UnloadAllQuestions();
        loadQuestionOne();
    }

    IEnumerator LoadTextQuestionOne()
    {
        int textLength = questionOne.Length;
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < textLength; i++)
        {
            // Typing stops once the first QuestionOne object is hidden, for example after
            // startQuestiontwo.
            if (!QuestionOne[0].active)
                break;
            DialougeText.text += questionOne[i];
            yield return new WaitForSeconds(0.02f);
        }
    }
    IEnumerator LoadTextQuestionTwo()
    {
        // The text is cleared before the 1.5-second wait, so leftover question-one text disappears
        // at once.
        DialougeText.text = "";
        int textLength = questionTwo.Length;
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < textLength; i++)
        {
            DialougeText.text += questionTwo[i];
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void loadQuestionOne()
    {
        StartCoroutine(LoadTextQuestionOne());
        foreach (GameObject a_question in QuestionOne)
        {
            // Activating an object runs CardType.OnEnable, which may immediately hide it again.
            a_question.active = true;
        }

    }
    public void loadQuestionTwo()
    {
        StartCoroutine(LoadTextQuestionTwo());
        foreach (GameObject a_question in QuestionTwo)
        {
            a_question.active = true;
        }
    }

    public void UnloadAllQuestions()
    {
        foreach (GameObject a_question in QuestionOne)
        {
            a_question.active = false;
        }
        foreach (GameObject a_question in QuestionTwo)
        {
            a_question.active = false;
        }
    }

    public void startQuestiontwo()
    {
        // FindObjectOfType returns one active Canvas, and that Canvas must carry the CardSlider.
        Canvas canvas = FindObjectOfType<Canvas>();
        if (!canvas.GetComponent<CardSlider>().currentlyDragging)
        {
            UnloadAllQuestions();
            print("starting q 2");
            loadQuestionTwo();
        }
    }

    public void addHonesty()
    {
        // These handlers set a trait rather than adding to it, so each trait ends at 0, 3 or 5.
        playerHonesty = 5;
    }
    public void addConfidence()
    {
        playerConfidence = 5;
    }
    public void addAdaptability()
    {
        playerAdaptability = 5;
    }
    public void minusHonesty()
    {
        playerHonesty = 0;
    }
    public void minusConfidence()
    {
        playerConfidence = 0;
    }
    public void minusAdaptability()
    {
        playerAdaptability = 0;
    }

    public void LoadNextLevel()
    {
        Canvas canvas = FindObjectOfType<Canvas>();
        if (!canvas.GetComponent<CardSlider>().currentlyDragging)
        {
            PlayerPrefs.SetInt("Player Honesty", playerHonesty);
            PlayerPrefs.SetInt("Player Confidence", playerConfidence);
            PlayerPrefs.SetInt("Player Adaptability", playerAdaptability);
            BlindLoadNextLevel.loadNextLevel_Static();
        }
    }
}
