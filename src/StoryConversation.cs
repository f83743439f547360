/*
 * Serializable dialogue between two named characters, kept as a list of talks.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoryConversation
{
    public string Character1;
    public string Character2;
    public List<SingleATalk> Contents = new List<SingleATalk>();
}
