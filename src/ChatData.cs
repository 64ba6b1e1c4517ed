/*
 * Holds one chat line with a local file-time stamp, sender name and message; Value formats it as
 * rich text with a 12-hour [hh:mm] time, the sender colored by whether it matches
 * GameManager.Instance.Me.UserName, then the message.
 */
using System;
using UnityEngine;

public class ChatData
{
    public long ft;
    public string n;
    public string m;

    public ChatData(string userName, string message)
    {
        ft = DateTime.UtcNow.ToFileTime();
        n = userName;
        m = message;
    }

    public string Value
    {
        get
        {
            string chat = string.Empty;
            chat += "<color=#f27751ff>";
            chat += DateTime.FromFileTime(ft).ToString("[hh:mm]");
            chat += "</color>";
            chat += " ";
            chat += "<color=" + ((GameManager.Instance.Me.UserName == n)? "#69beebff" : "#eb6272ff") + ">" + n + "</color>";
            chat += " : ";
            chat += "<color=white>" + m + "</color>";

            return chat;
        }
    }
}
