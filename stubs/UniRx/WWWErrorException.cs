// Stand-in for UniRx: WWWErrorException — a request that the game-server stand-in refused or could not answer.
using System;

namespace UniRx
{
    public class WWWErrorException : Exception
    {
        public WWWErrorException(string url, int status, string text)
            : base((status == 0 ? "Cannot resolve destination host" : status + " " + text) + " (" + url + ")")
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
