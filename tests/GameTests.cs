/*
 * Checks the game's scenes end to end through xUnit: reading Twison passages, typing the
 * interview, dealing and swiping debate cards, moving the poll and growing the tally bars. Every
 * scene test starts with Open, which registers a story folder, wipes saved preferences and
 * touches, loads a build index and runs one frame. Any trait or poll value a test needs must
 * therefore be written after Open. Helpers read each shown button's label and find a button by it.
 * Parallel runs are turned off because the tests share static scene, input and preference state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene with the example host's scene builders and plays it with simulated
/// frames, clicks and drags.
/// </summary>
public class GameTests
{
    /// <summary>
    /// A three-passage story: its first link mixes key case, an unknown key and a non-numeric
    /// value, the second points at a name no passage has, and the third passage has no links.
    /// </summary>
    const string TinyStory = @"{""passages"": [
        {""text"": ""Who pays?\n[[Agree->B]]"", ""name"": ""A"", ""pid"": ""1"", ""position"": {""x"": ""1"", ""y"": ""2""}, ""links"": [
            {""name"": ""Agree|supportergain=80|HonestyMin=3|Colour=red|ConfidenceMax=x"", ""link"": ""B"", ""pid"": ""2""}]},
        {""text"": ""Bye"", ""name"": ""B"", ""pid"": ""2"", ""links"": [{""name"": ""Leave|SupporterGain=-200"", ""link"": ""End""}]},
        {""text"": ""Nothing to say"", ""name"": ""C"", ""pid"": ""3""}]}";

    static int Scene
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    /// <summary>
    /// Preferences are wiped before the scene loads, and the single frame step lets the new scene's
    /// start-up code run before the test looks at it.
    /// </summary>
    static void Open(int scene, string storyFolder = null)
    {
        Scenes.Register(storyFolder ?? Scenes.DefaultStory);
        PlayerPrefs.DeleteAll();
        Input.touches = new Touch[0];
        SceneManager.LoadScene(scene);
        Engine.Step(Host.FrameTime);
    }

    static string Story()
    {
        // Each call writes into a new temporary folder, so stories from different tests never mix.
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, "tiny.json"), TinyStory);
        return folder;
    }

    /// <summary>
    /// Must be called after Open, which deletes all preferences.
    /// </summary>
    static void SetTraits(int honesty, int adaptability, int confidence)
    {
        PlayerPrefs.SetInt("Player Honesty", honesty);
        PlayerPrefs.SetInt("Player Adaptability", adaptability);
        PlayerPrefs.SetInt("Player Confidence", confidence);
    }

    static string[] Labels()
    {
        // The last Text under each button is taken as its label, so a button with several Text
        // children is read by its final one.
        return Host.Buttons().Select(b => b.GetComponentsInChildren<Text>().Last().text).ToArray();
    }

    static Button Find(string label)
    {
        return Host.Buttons()[System.Array.IndexOf(Labels(), label)];
    }

    static float[] Holders(System.Func<Transform, float> value)
    {
        // Maps each card holder of the scene's slider to one number, such as its x position or
        // scale.
        return Object.FindObjectOfType<CardSlider>().CardHolders.Select(h => value(h.transform)).ToArray();
    }

    [Fact]
    public void LoadDataMakesConfrontationsFromTwisonPassages()
    {
        GameManager manager = new GameObject("Manager").AddComponent<GameManager>();
        manager.LoadData(Story());
        Confrontation first = manager.confrontations[0];
        // The passage pid becomes the ID, and the body keeps only the text before the link markup,
        // here "Who pays?\n".
        Assert.Equal((1, "A", "Who pays?\n"), (first.ID, first.Title, first.Body));
        Response agree = first.Responses.Single();
        // Keys are expected to match whatever their case: supportergain=80 gives PollEffect 80,
        // HonestyMin=3 gives Honesty_Min 3, and the link's pid 2 gives NextConfrontation 2.
        Assert.Equal(("Agree", 2, 80, 3), (agree.Body, agree.NextConfrontation, agree.PollEffect, agree.Honesty_Min));
        // A link to "End", which names no passage, is expected to give 0.
        Assert.Equal(0, manager.confrontations[1].Responses[0].NextConfrontation);
        Assert.Empty(manager.confrontations[2].Responses);
    }

    [Fact]
    public void LoadDataSkipsUnknownKeysBadNumbersAndMissingFolders()
    {
        GameManager manager = new GameObject("Manager").AddComponent<GameManager>();
        manager.LoadData(Story());
        Response agree = manager.confrontations[0].Responses[0];
        // Colour=red is ignored and ConfidenceMax=x is not a number, so Confidence_Max is expected
        // to read 5.
        Assert.Equal((80, 5), (agree.PollEffect, agree.Confidence_Max));
        // Loading a folder that does not exist is expected to leave the list empty rather than
        // throw.
        manager.LoadData(Path.Combine(Path.GetTempPath(), "no such story folder"));
        Assert.Empty(manager.confrontations);
    }

    [Fact]
    public void InterviewTypesItsLinesThenSavesTheChosenTraits()
    {
        Open(2);
        // After two seconds the first line is only partly typed: the shown text is a shorter
        // prefix of it.
        Host.Run(2);
        InterviewManager manager = Object.FindObjectOfType<InterviewManager>();
        Assert.StartsWith(manager.DialougeText.text, manager.Dialouge[0]);
        Assert.NotEqual(manager.Dialouge[0], manager.DialougeText.text);
        Host.Settle();
        Assert.Equal(manager.questionOne, manager.DialougeText.text);
        Assert.Equal(new[] { "Honesty", "Adaptability", "Confidence" }, Labels());
        Host.Click(Find("Honesty"));
        Host.Settle();
        Assert.Equal(manager.questionTwo, manager.DialougeText.text);
        Assert.Equal(new[] { "Adaptability", "Confidence" }, Labels());
        Host.Click(Find("Confidence"));
        // The first pick, Honesty, is saved as 5, the second pick, Confidence, as 0, and
        // Adaptability, never picked, as 3.
        Assert.Equal((5, 3, 0), (PlayerPrefs.GetInt("Player Honesty", -1), PlayerPrefs.GetInt("Player Adaptability", -1), PlayerPrefs.GetInt("Player Confidence", -1)));
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void DebateDealsTheCardsWhoseInclusiveRangesHoldTheTraits()
    {
        Open(3);
        SetTraits(5, 3, 0);
        // At 3.7 seconds no card is shown yet; the cards are expected only after Settle.
        Host.Run(3.7f);
        Assert.Empty(Host.Buttons());
        Host.Settle();
        Assert.Equal("Moderator: Welcome, candidates. Your opening statement, please.", GameObject.Find("Speech").GetComponent<Text>().text.Trim());
        // With traits 5, 3, 0 only these two cards are expected to be dealt.
        Assert.Equal(new[] { "I will always tell you the truth, even when it hurts.", "Um... thank you for having me." }, Labels());
        Assert.Equal(Object.FindObjectOfType<CardSlider>().CardHolders[1].transform, Host.Buttons()[1].transform.parent);
    }

    [Fact]
    public void PickingCardsMovesThePollUntilACardEndsTheDebate()
    {
        Open(3);
        SetTraits(5, 3, 0);
        Host.Settle();
        GameManager manager = Object.FindObjectOfType<GameManager>();
        Host.Click(Find("Um... thank you for having me."));
        // The starting poll of 50 is expected at 46 after this card.
        Assert.Equal(46, manager.pollPercent);
        Host.Settle();
        Assert.Equal("Opponent: Prices keep rising, and my rival has no plan for it.", GameObject.Find("Speech").GetComponent<Text>().text.Trim());
        Host.Click(Host.Buttons().Single());
        Host.Settle();
        Host.Click(Find("I... I need a moment. (You walk off the stage.)"));
        // The saved final poll is 40 once the walk-off card ends the debate and scene 4 loads.
        Assert.Equal(40, PlayerPrefs.GetInt("Final Poll Numbers"));
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void ThePollStaysWithin0And100()
    {
        Open(3, Story());
        Host.Settle();
        Host.Click(Find("Agree"));
        // Agree adds 80 to 50, and 130 is held at 100; Leave then takes 200 away and the result is
        // held at 0.
        Assert.Equal(100, Object.FindObjectOfType<GameManager>().pollPercent);
        Host.Settle();
        Host.Click(Find("Leave"));
        Assert.Equal(0, PlayerPrefs.GetInt("Final Poll Numbers", -1));
    }

    [Fact]
    public void DraggingMovesEveryHolderAndTheClickEndingItIsIgnored()
    {
        Open(3);
        SetTraits(5, 3, 0);
        Host.Settle();
        Button card = Host.Buttons()[0];
        Input.mousePosition = new Vector3(Input.mousePosition.x + 300, 0, 0);
        Host.Drag(-100, card);
        // Holders sit 200 apart, and all seven are expected to move together by the drag's -100.
        Assert.Equal(new float[] { -100, 100, 300, 500, 700, 900, 1100 }, Holders(h => h.localPosition.x));
        Assert.Equal(new[] { 0.9f, 0.9f, 0.8f, 0.75f }, Holders(h => h.localScale.x).Take(4));
        // The click that ends the drag picks nothing: the card remains and the poll stays at 50.
        Assert.True(card);
        Assert.Equal(50, Object.FindObjectOfType<GameManager>().pollPercent);
    }

    [Fact]
    public void ACardExactlyOnABandEdgeKeepsItsScale()
    {
        Open(2);
        Engine.Step(Host.FrameTime);
        Transform holder = Object.FindObjectOfType<CardSlider>().CardHolders[0].transform;
        // Both -81 and -80 are expected to keep scale 0.9.
        holder.localPosition = new Vector3(-81, 0, 0);
        Engine.Step(Host.FrameTime);
        Assert.Equal(0.9f, holder.localScale.x);
        holder.localPosition = new Vector3(-80, 0, 0);
        Engine.Step(Host.FrameTime);
        Assert.Equal(0.9f, holder.localScale.x);
    }

    [Fact]
    public void TheFirstTouchDrivesTheSwipe()
    {
        Open(2);
        CardSlider slider = Object.FindObjectOfType<CardSlider>();
        Touch second = new Touch { position = new Vector2(500, 0), phase = TouchPhase.Moved };
        foreach ((TouchPhase phase, float x) in new[] { (TouchPhase.Began, 10f), (TouchPhase.Moved, 70f) })
        {
            Input.touches = new[] { new Touch { position = new Vector2(x, 0), phase = phase }, second };
            Engine.Step(Host.FrameTime);
        }
        // The first touch moves from 10 to 70, so the holders shift by 60 to 60 and 260; the
        // second touch at 500 is expected to have no effect.
        Assert.Equal(new float[] { 60, 260 }, Holders(h => h.localPosition.x).Take(2));
        Assert.True(slider.currentlyDragging);
        // An Ended phase on the first touch is expected to stop the drag.
        Input.touches = new[] { new Touch { position = new Vector2(70, 0), phase = TouchPhase.Ended } };
        Engine.Step(Host.FrameTime);
        Assert.False(slider.currentlyDragging);
    }

    [Theory]
    [InlineData(60, "You won the debate!")]
    [InlineData(50, "You lost the debate.")]
    public void TallyGrowsTheBarsToThePollAndWinsOnlyAbove50(int poll, string result)
    {
        Open(4);
        PlayerPrefs.SetInt("Final Poll Numbers", poll);
        Host.Settle();
        Assert.True(GameObject.Find(result));
        Assert.True(Object.FindObjectOfType<AudioSource>().isPlaying);
        RectTransform red = (RectTransform)GameObject.Find("Red Bar").transform;
        // The red bar's height is expected between 4 units per poll point and 20 units more, with
        // its marker at that same height.
        Assert.InRange(red.sizeDelta.y, poll * 4, poll * 4 + 20);
        Assert.Equal(red.sizeDelta.y, red.Find("Red Bar Marker").localPosition.y);
    }

    [Fact]
    public void SplashMovesOnAfterThreeSecondsAndButtonsChangeScenes()
    {
        Open(0);
        // The splash keeps scene 0 at 2.9 seconds and is expected in scene 1 once 3 seconds have
        // passed.
        Host.Run(2.9f);
        Assert.Equal(0, Scene);
        Host.Run(0.2f);
        Assert.Equal(1, Scene);
        Host.Click(Find("Play"));
        Assert.Equal(2, Scene);
        Open(4);
        Host.Click(Find("Main menu"));
        Assert.Equal(1, Scene);
        bool quit = false;
        // Quitting is observed through the Application.quitting event.
        Application.quitting += () => quit = true;
        Host.Click(Find("Quit"));
        Assert.True(quit);
    }
}
