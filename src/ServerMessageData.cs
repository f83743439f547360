/*
 * Serializable message list; Claim flags the stored message whose ID matches and ignores unknown
 * IDs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ServerMessageData
{
    public List<MessageInfo> Data;

    public void Claim(MessageInfo message)
    {
        var mail = Data.Find(x => x.ID == message.ID);
        if (mail != null)
        {
            mail.IsClaim = true;
        }
    }
}
