/*
 * Tracks whether a CEO message has been found and when. The message's title and body are built by
 * replacing the {NUM_TEU} placeholder with the MissingTEU value set on this instance.
 */
using System;
using UnityEngine;
using UnityExtensions;

public class CEOMessageState
{
    public int MissingTEU;

    public CEOMessageState(CEOMessage ceoMessage)
    {
        CEOMessage = ceoMessage;
        IsRetrieved = false;
        // Until MarkAsRetrieved runs, the date is a default-constructed Date rather than null.
        RetrievalDate = new Date();
    }

    public CEOMessage CEOMessage { get; private set; }

    public bool IsRetrieved { get; private set; }
    public Date RetrievalDate { get; private set; }

    private string ConstructMessage(string format)
    {
        return format.Replace("{NUM_TEU}", MissingTEU.ToString());
    }

    public string GetMessageTitle()
    {
        return ConstructMessage(CEOMessage.title);
    }

    public string GetMessageBody()
    {
        return ConstructMessage(CEOMessage.message);
    }

    /// <summary>
    /// Display that a CEO message has been found
    /// </summary>
    public void MarkAsRetrieved(int week, Weekday day)
    {
        IsRetrieved = true;
        RetrievalDate = new Date(week, day);
    }
}
