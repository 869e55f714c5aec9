/*
 * Converts loaded story objects into Confrontation lists. Each passage becomes one Confrontation
 * keyed by its pid, with its text cut before the first "[[". Each link becomes a Response: its
 * name is split on '|' into display text and key=value modifiers. Results from all objects are
 * concatenated in order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class TwisonTools
{
    public static List<Confrontation> ObjectsToConfrontations(List<TwisonObject> twisonObjects){
        List<Confrontation> retList = new List<Confrontation>();
        foreach(TwisonObject obj in twisonObjects){
            retList.AddRange(PassagesToConfrontations(obj.passages));
        }
        return retList;
    }

    public static List<Confrontation> PassagesToConfrontations(TwisonPassage[] passages){
        List<Confrontation> retList = new List<Confrontation>();
        foreach(TwisonPassage passage in passages){
            List<Response> res = new List<Response>();
            // A passage without links gets an empty response list, so GameManager spawns no cards
            // for it.
            if(passage.links != null){
                res = LinksToResponse(passage.links);
            }
            // For example, "Hello [[Yes]]" is stored as "Hello ".
            passage.text = passage.text.IndexOf("[[") >= 0 ?
                passage.text.Substring(0, passage.text.IndexOf("[[")) :
                passage.text;
            retList.Add(new Confrontation(res, passage.pid, passage.name, passage.text));
        }
        return retList;
    }

    public static List<Response> LinksToResponse(TwisonLink[] links)
    {
        List<Response> retRes = new List<Response>();
        foreach (TwisonLink link in links)
        {
            // "Agree|SupporterGain=5|HonestyMin=2" gives Body "Agree", an empty Title, PollEffect
            // 5, Honesty_Min 2 and NextConfrontation equal to the link's pid.
            string[] segments = link.name.Split('|');
            Response res = new Response("", segments[0], link.pid);
            // The first segment is also scanned, so display text that contains '=' is parsed as a
            // modifier as well.
            foreach(string mod in segments){
                if(mod.Contains("=")){
                    string[] attr = mod.Split('=');
                    string attrType = attr[0];
                    // Only the text between the first and second '=' is used, so "HonestyMin=2=3"
                    // reads 2.
                    string val = attr[1];
                    try
                    {
                        // Keys are matched case-insensitively because they are upper-cased first.
                        switch(attrType.ToUpper()){
                            case "SUPPORTERGAIN":
                                res.PollEffect = int.Parse(val); break;
                            case "ADAPTABILITYMIN":
                                res.Adaptability_Min = int.Parse(val); break;
                            case "ADAPTABILITYMAX":
                                res.Adaptability_Max = int.Parse(val); break;
                            case "HONESTYMIN":
                                res.Honesty_Min = int.Parse(val); break;
                            case "HONESTYMAX":
                                res.Honest_Max = int.Parse(val); break;
                            case "CONFIDENCEMIN":
                                res.Confidence_Min = int.Parse(val); break;
                            case "CONFIDENCEMAX":
                                res.Confidence_Max = int.Parse(val); break;
                            default: Debug.Log("Unknown attribute: " + attrType); break;
                        }
                    }
                    catch(Exception){
                        Debug.Log("Invalid value for " + attrType + ": " + val);
                    }
                }
            }
            retRes.Add(res);
        }
        return retRes;
    }
}
