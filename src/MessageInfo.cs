/*
 * Serializable mail record: id, title, time text, body, claimed flag, mail kind and gift reward.
 */
using System;

[Serializable]
public class MessageInfo
{
    public string ID;
    public string Title;
    public string Time;
    public string Description;
    public bool IsClaim;
    public MailType Type;
    public GiftReward Data;
}
