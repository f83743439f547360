/*
 * Types out a TextMesh Pro text, UI or world-space, by raising maxVisibleCharacters one step at a
 * time. The reveal restarts on enable and whenever this component's text string changes, which it
 * learns of through the global TMP text-changed event. Each restart first shows the whole text and
 * resets the counter before the coroutine begins again.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class TextVisibleAnim : MonoBehaviour
{
    [SerializeField] private float speed = 1;
    
    private int totalVisibleCharacters;
    private TextMeshProUGUI textUIInfo;
    private TextMeshPro textInfo;


    private int visibleCount;
    private string preContent;
    private bool hasStopAnim;
    private Action onStopAnim;
    private bool? isUI;
    private Coroutine visibleRoutine;
    void Awake()
    {
        textUIInfo = GetComponent<TextMeshProUGUI>();
        textInfo = GetComponent<TextMeshPro>();
        if (textUIInfo != null) isUI = true;
        else if (textInfo != null) isUI = false;


        // Without either TMP component, isUI stays null and neither the listener nor the stop
        // action is set up.
        if (isUI == null) return;
        
        TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        preContent = (bool) isUI ? textUIInfo.text : textInfo.text;
        
        onStopAnim = () =>
        {
            if ((bool) isUI) textUIInfo.maxVisibleCharacters = textUIInfo.textInfo.characterCount;
            else if (!(bool) isUI) textInfo.maxVisibleCharacters = textInfo.textInfo.characterCount;
            visibleCount = 0;
            hasStopAnim = true;
        };
    }

    private void OnEnable()
    {
        OnVisibleText();
    }

    void OnDestroy()
    {
        TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
    }

    private void ON_TEXT_CHANGED(UnityEngine.Object obj)
    {
        var a = obj as TextMeshProUGUI;
        // The event fires for every TMP object, so only this component's own text, and only when
        // the string has changed, restarts the reveal.
        if (a != null && a.Equals(textUIInfo) && preContent != a.text)
        {
            OnVisibleText();
        }

        var b = obj as TextMeshPro;
        if (b != null && b.Equals(textInfo) && preContent != b.text)
        {
            OnVisibleText();
        }
    }

    void OnVisibleText()
    {
        onStopAnim();
        if (visibleRoutine != null) StopCoroutine(visibleRoutine);
        visibleRoutine = StartCoroutine(onVisibleText());
    }

    IEnumerator onVisibleText()
    {
        // Waits 0.1 s before reading characterCount and starting the reveal.
        yield return Yielder.Get(0.1f);
        hasStopAnim = false;

        preContent = (bool) isUI ? textUIInfo.text : textInfo.text;

        if ((bool) isUI)
            totalVisibleCharacters = textUIInfo.textInfo.characterCount;
        else if (!(bool) isUI)
            totalVisibleCharacters = textInfo.textInfo.characterCount;

        while (visibleCount <= totalVisibleCharacters && !hasStopAnim)
        {
            if ((bool) isUI) textUIInfo.maxVisibleCharacters = visibleCount;
            else if (!(bool) isUI) textInfo.maxVisibleCharacters = visibleCount;

            visibleCount++;
            // Reveals one character per 0.02 × speed seconds, so a larger speed is slower: 50
            // characters at speed 1 take about 1 s.
            yield return Yielder.Get(0.02f*speed);
        }

        onStopAnim();
    }
}
