/*
 * Shows a text label when an object on the Character layer enters the trigger and fades it out
 * when that object leaves.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class NoticeBoard : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _textMain;

    [SerializeField]
    private string _textToShowContent = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        // The label text comes from the serialized content and is set once at start.
        _textMain.text = _textToShowContent;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Character"))
        {
            return;
        }

        _textMain.gameObject.SetActive(true);
        _textMain.DOFade(1f, 0.3f);
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Character"))
        {
            return;
        }

        // Fading out over 0.3 seconds leaves the label active at zero alpha, ready for the next
        // fade in.
        _textMain.DOFade(0f, 0.3f).OnComplete(() =>
        {
            return;
        });
    }
}
