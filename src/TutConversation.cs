/*
 * Serializable tutorial dialogue: Content holds its lines, starting as an empty list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TutConversation
{
    public List<string> Content = new List<string>();
}
