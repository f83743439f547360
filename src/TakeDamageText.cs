/*
 * Shows a damage value as whole-number text and switches to CritFont on a critical hit. It then
 * tweens the text's anchored y position to StartAnchorPos.y over 0.2 seconds and sets Floated.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TakeDamageText : MonoBehaviour
{
    public Vector2 StartAnchorPos;
    private Text _text;
    public Font CritFont;
    public bool Floated;
    
    private void OnEnable()
    {
    }

    void Awake()
    {
        _text = GetComponent<Text>();
        
    }

    void Start()
    {
      
        
    }

    public void Show(float damage, bool crit = false)
    {
        if (!_text) _text = GetComponent<Text>();
        if(crit)_text.font = CritFont;
        // The cast drops the fraction, so 12.9 shows as 12.
        int number = (int)damage;
        _text.text =string.Empty+number;
        _text.enabled = true;

        floatUp(true);
    }

    public void floatUp(bool randomX= true, bool randomY = false)
    {
        Floated = true;
        _text.rectTransform.DOAnchorPosY(StartAnchorPos.y,0.2f).OnComplete(() =>
        {
            
        });
    }
    
}
