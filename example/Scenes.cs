/*
 * Builds the game's scenes in code. Register gives SceneManager one builder per build index, and
 * each builder creates the objects, components and button listeners that its scene needs. The
 * engine runs a builder while it is loading, so nothing built here is woken until the whole scene
 * exists. Make, Label and Button create every object with a RectTransform under an optional
 * parent. Carousel builds the card slider that Interview and Debate share, and Serialize fills
 * private fields by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's five scenes in build order, built in code with the objects, names and fields that
/// the scripts look up, as Unity's scene files would hold them.
/// </summary>
public static class Scenes
{
    public static readonly string DefaultStory = Path.Combine(AppContext.BaseDirectory, "Stories");

    public static void Register(string storyFolder)
    {
        // The array index is the build index: the host loads 0 first, and Tally's "Main menu"
        // button loads 1 to return to Menu. Debate is wrapped in a lambda, so the folder given to
        // Register is used each time scene 3 is built.
        SceneManager.sceneBuilders = new Action[] { Splash, Menu, Interview, () => Debate(storyFolder), Tally };
    }

    static void Splash()
    {
        Label(null, "Title", "The Debate");
        new GameObject("Splash", typeof(ChangeSceneTimed));
    }

    static void Menu()
    {
        Button(null, "Play", new GameObject("Level Loader").AddComponent<BlindLoadNextLevel>().loadNextLevel);
        Button(null, "Quit", new GameObject("Exit").AddComponent<ExitGame>().closeApp);
    }

    static void Interview()
    {
        CardSlider slider = Carousel();
        InterviewManager manager = new GameObject("Interview Manager").AddComponent<InterviewManager>();
        manager.Dialouge = new[] { "Welcome to the studio. The debate starts soon.", "First, the producers want to know you." };
        manager.questionOne = "What is your greatest strength?";
        manager.questionTwo = "And your greatest weakness?";
        manager.DialougeText = Label(null, "Dialogue", "");
        string[] traits = { "Honesty", "Adaptability", "Confidence" };
        UnityAction[] strengths = { manager.addHonesty, manager.addAdaptability, manager.addConfidence };
        UnityAction[] weaknesses = { manager.minusHonesty, manager.minusAdaptability, manager.minusConfidence };
        manager.QuestionOne = new GameObject[3];
        manager.QuestionTwo = new GameObject[3];
        // Only the first three holders get buttons, one per question for trait i. First-question
        // buttons get the add call and then startQuestiontwo. Second-question buttons get the
        // minus call and then LoadNextLevel, in that order.
        for (int i = 0; i < 3; i++)
        {
            Transform holder = slider.CardHolders[i].transform;
            manager.QuestionOne[i] = Button(holder, traits[i], strengths[i], manager.startQuestiontwo).gameObject;
            manager.QuestionTwo[i] = Button(holder, traits[i], weaknesses[i], manager.LoadNextLevel).gameObject;
            // Exactly one flag is true, the one matching trait i: holder 1, for example, gives
            // Adaptability only.
            CardType type = manager.QuestionTwo[i].AddComponent<CardType>();
            type.manager = manager;
            type.Honesty = i == 0;
            type.Adaptability = i == 1;
            type.Confidence = i == 2;
            // Both sets start inactive, so Host.Buttons lists none of them until something
            // activates them.
            manager.QuestionOne[i].SetActive(false);
            manager.QuestionTwo[i].SetActive(false);
        }
    }

    static void Debate(string storyFolder)
    {
        CardSlider slider = Carousel();
        GameObject prefabs = new GameObject("Prefabs");
        // The inactive parent keeps the card and speech frame templates out of FindObjectsOfType
        // and GameObject.Find, and keeps them unwoken. Instantiate copies the card's own
        // activeSelf, which is true, into a copy at the root, so the copies come out active.
        prefabs.SetActive(false);
        GameObject card = Make(prefabs.transform, "Card", typeof(Card), typeof(Button));
        card.GetComponent<Card>().Title = Label(card.transform, "Title", "");
        card.GetComponent<Card>().Body = Label(card.transform, "Body", "");
        GameObject speechFrame = Make(prefabs.transform, "Speech Frame");
        Label(speechFrame.transform, "Speech", "");
        GameObject bars = Make(slider.transform, "Bars");
        // Both bars start 50 high. Host.Screen prints the sizeDelta.y of the objects named Red and
        // Blue.
        Make(bars.transform, "Red").GetComponent<RectTransform>().sizeDelta = new Vector2(20, 50);
        Make(bars.transform, "Blue").GetComponent<RectTransform>().sizeDelta = new Vector2(20, 50);
        GameManager manager = new GameObject("Game Manager").AddComponent<GameManager>();
        manager.Canvas = slider.gameObject;
        manager.CardHolder = card;
        manager.ConfrontationSpeechFrame = speechFrame;
        manager.ConfrontationSpawnLocation = Make(slider.transform, "Speech Location").transform;
        // GameManager reads its stories from the private jsonDataFolder field, so Serialize sets
        // it the way a scene file would.
        Serialize(manager, "jsonDataFolder", storyFolder);
    }

    static void Tally()
    {
        foreach (string bar in new[] { "Red Bar", "Blue Bar" })
        {
            GameObject barObject = Make(null, bar);
            barObject.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 400);
            Make(barObject.transform, bar + " Marker");
        }
        FinalTally tally = new GameObject("Final Tally", typeof(AudioSource), typeof(FinalTally)).GetComponent<FinalTally>();
        Serialize(tally, "drumRoll", new AudioClip { name = "Drum Roll" });
        // Each event activates a hidden root text that carries the result message.
        tally.OnWin = Reveal("You won the debate!");
        tally.OnLose = Reveal("You lost the debate.");
        SceneLoader loader = new GameObject("Scene Loader").AddComponent<SceneLoader>();
        Button(null, "Main menu", () => loader.LoadScene(1));
        Button(null, "Quit", new GameObject("Exit").AddComponent<ExitGame>().closeApp);
    }

    /// <summary>
    /// A canvas whose slider holds 7 card holders, holder i at x = 200·i.
    /// </summary>
    static CardSlider Carousel()
    {
        CardSlider slider = Make(null, "Canvas", typeof(Canvas), typeof(CardSlider)).GetComponent<CardSlider>();
        for (int i = 0; i < slider.CardHolders.Length; i++)
        {
            GameObject holder = Make(slider.transform, "Card Holder " + i, typeof(ActiveCard));
            holder.transform.localPosition = new Vector3(200 * i, 0, 0);
            // Host.Screen prints this RectTransform's x and scale next to any button whose parent
            // is the holder.
            holder.GetComponent<ActiveCard>().location = (RectTransform)holder.transform;
            slider.CardHolders[i] = holder;
        }
        return slider;
    }

    static GameObject Make(Transform parent, string name, params Type[] components)
    {
        Type[] all = new Type[components.Length + 1];
        // RectTransform must be among the types, so the GameObject constructor makes it the
        // transform instead of a plain Transform.
        all[0] = typeof(RectTransform);
        components.CopyTo(all, 1);
        GameObject made = new GameObject(name, all);
        // The parent setter keeps world position, and a new object sits at the origin. A button
        // made under the holder at x 400 therefore gets local x −400 and world x 0.
        made.transform.parent = parent;
        return made;
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Make(parent, name, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(Transform parent, string label, params UnityAction[] calls)
    {
        Button button = Make(parent, label, typeof(Button)).GetComponent<Button>();
        // The visible text is a child named "Label", which Host.Screen reads as the button's label
        // rather than as loose text.
        Label(button.transform, "Label", label);
        foreach (UnityAction call in calls)
        {
            // Listeners are added in the order the calls are given.
            button.onClick.AddListener(call);
        }
        return button;
    }

    static UnityEvent Reveal(string message)
    {
        Text text = Label(null, message, message);
        // The text is made at the root and hidden. Invoking the returned event shows it.
        text.gameObject.SetActive(false);
        UnityEvent show = new UnityEvent();
        show.AddListener(() => text.gameObject.SetActive(true));
        return show;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as Unity's scene loader does.
    /// </summary>
    static void Serialize(object target, string field, object value)
    {
        // The flags find only instance fields declared on the target's own type, not private
        // fields of base classes. A name that matches nothing makes GetField return null, and
        // SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
