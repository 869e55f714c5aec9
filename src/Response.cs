/*
 * The data model for the dialogue. A Confrontation is one prompt with an ID and its Responses.
 * Each Response holds card text, the ID it leads to, inclusive trait ranges and a poll change,
 * which GameManager uses to filter and score cards.
 */
using System.Collections.Generic;
//Make sure we're serializable
[System.Serializable]
public class Confrontation
{
    public List<Response> Responses;
    public int ID;
    public bool timed;
    public float TimerSecs = 4;
    public string Title;
    public string Body;

    public Confrontation(List<Response> responses, int confrontationID, string title, string body)
    {
        Responses = responses;
        ID = confrontationID;
        Title = title;
        Body = body;
    }

    public void addResponse(Response response){
        Responses.Add(response);
    }
}

[System.Serializable]
public class Response
{
    public string Title;
    public string Body;
    /// <summary>
    /// GameManager treats 0 as the end of the sequence and moves to the next scene.
    /// </summary>
    public int NextConfrontation;
    public int Adaptability_Min;
    /// <summary>
    /// The 0–5 defaults admit every trait value InterviewManager can set unless a link modifier
    /// narrows them.
    /// </summary>
    public int Adaptability_Max = 5;
    public int Honesty_Min;
    public int Honest_Max = 5;
    public int Confidence_Min;
    public int Confidence_Max = 5;
    public int PollEffect;

    public Response(string title, string body, int nextConfID)
    {
        Title = title;
        Body = body;
        NextConfrontation = nextConfID;
    }
}
