/*
 * Reads a finished web request's answer as JSON data.
 */
using UnityEngine;
using UnityEngine.Networking;

public static class UnityWebRequestExtensions
{
    public static T ReadData<T>(this UnityWebRequest request)
    {
        return JsonUtility.FromJson<T>(request.downloadHandler.text);
    }
}
