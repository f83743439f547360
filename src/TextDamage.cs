/*
 * Draws a damage number as one pooled sprite object per digit, laid out in a staggered pattern
 * around the center. DoAnimation animates each digit, tweens the whole number upward for one
 * second and recycles it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TextDamage : MonoBehaviour
{
    /// <summary>
    /// Indexed by digit value, so it needs a sprite for each digit from 0 to 9.
    /// </summary>
    public Sprite[] NumberSprites;
    public GameObject SingleNumberPrefab;
    public int number;
    public bool isCrit;
    public float delay;
        
    [SerializeField] private float _xDistance = 0.35f;
    [SerializeField] private float _yDistance = 0.08f;
    private List<SingleText> textList = new List<SingleText>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        var value = transform.localScale;
        // A negative x scale, for example from a flipped parent, is replaced by absolute values so
        // the digits never render mirrored.
        if (value.x < 0)
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y), Mathf.Abs(transform.localScale.z));
    }

    /// <summary>
    /// Truncates the damage to an int, builds the digits now and starts the animation after the
    /// given delay.
    /// </summary>
    public void init(float number, float delay, Vector3 scale, bool isTop = false)
    {
        SetUp((int) number, isTop);
        Invoke("DoAnimation", delay);
    }

    public void SetUp(int value, bool isTop)
    {
        // Restores full alpha before recycling, so pooled digits come back opaque the next time
        // they are spawned.
        foreach (var old in textList)
        {
            if (old != null)
            {
                var render = old.GetComponent<SpriteRenderer>();
                render.color = new Color(render.color.r, render.color.g, render.color.b, 1f);
                old.Recycle();
            }
        }
        textList.Clear();
        value = Mathf.Abs(value);
        // A single digit sits at the origin. It draws 10 sort orders higher when isTop is set.
        if (value < 10)
        {
            var go1 = SingleNumberPrefab.Spawn(transform, Vector3.zero);
            go1.transform.localScale = Vector3.one;
            go1.name = "Number " + value;
            go1.GetComponent<SpriteRenderer>().sprite = GetSpriteFrom(value);
            go1.GetComponent<SpriteRenderer>().sortingOrder = GameManager.Instance.TextSortLayer + (isTop ? 10 : 0);
            // Every spawned digit increments the shared sort counter, so later digits draw over
            // earlier ones.
            GameManager.Instance.TextSortLayer++;

            textList.Add(go1.GetComponent<SingleText>());
            go1 = null;
            return;
        }

        var chars = value.ToString().ToCharArray().ToList();
        var isSingle = chars.Count % 2 != 0;
        var centerPoints = chars.Count / 2;
        // For an odd digit count, the middle digit is placed at (0, _yDistance) first and skipped
        // in the loop. Example for 123: '2' goes to (0, 0.08), '1' to (-0.35, 0.18) with a 1.1
        // scale, and '3' to (0.35, 0.08).
        if (isSingle)
        {
            var go = SingleNumberPrefab.Spawn(transform, new Vector3(0, _yDistance, 0));
            go.transform.localScale = Vector3.one;
            go.name = "Number " + chars[chars.Count / 2];
            go.GetComponent<SpriteRenderer>().sprite = GetSpriteFrom(chars[chars.Count / 2]);
            go.GetComponent<SpriteRenderer>().sortingOrder = GameManager.Instance.TextSortLayer;
            GameManager.Instance.TextSortLayer++;
            textList.Add(go.GetComponent<SingleText>());
        }

        for (var i = 0; i < chars.Count; i++)
        {
            if (isSingle)
            {
                if (i == centerPoints)
                    continue;
                var pos = new Vector3(_xDistance * (i - centerPoints), i % 2 == 0 ? _yDistance + (i == 0 ? 0.1f : 0) : 0, 0);

                var go = SingleNumberPrefab.Spawn(transform, pos);
                if (i == 0)
                {
                    go.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                }
                else
                {
                    go.transform.localScale = Vector3.one;
                }
                go.name = "Number " + chars[i];
                go.GetComponent<SpriteRenderer>().sprite = GetSpriteFrom(chars[i]);
                go.GetComponent<SpriteRenderer>().sortingOrder = GameManager.Instance.TextSortLayer;
                GameManager.Instance.TextSortLayer++;
                textList.Add(go.GetComponent<SingleText>());
            }
            else
            {
                // For an even digit count, the two middle digits sit at x -0.2 and +0.2, and the
                // others step _xDistance outward. Even indices are raised by _yDistance. Example
                // for 1234 with centerPoints 2: '1' goes to (-0.55, 0.13), '2' to (-0.2, 0), '3'
                // to (0.2, 0.08) and '4' to (0.55, 0).
                var pos = new Vector3(_xDistance * (i - centerPoints) + (i >= centerPoints ? 0.2f : -0.2f), i % 2 == 0 ? _yDistance + (i == 0 ? 0.1f : 0) : 0, 0);
                var posLeft = new Vector3(-0.2f, i % 2 == 0 ? _yDistance + (i == 0 ? 0.1f : 0) : 0, 0);
                var posRight = new Vector3(0.2f, i % 2 == 0 ? _yDistance + (i == 0 ? 0.1f : 0) : 0, 0);
                if (i == centerPoints - 1)
                {
                    pos = posLeft;
                }
                else if (i == centerPoints)
                {
                    pos = posRight;
                }
                else if (i == 0)
                {
                    pos = new Vector3(-0.2f - _xDistance * (centerPoints - 1), i % 2 == 0 ? _yDistance + (i == 0 ? 0.05f : 0) : 0, 0);
                }
                else if (i < centerPoints)
                {
                    pos = new Vector3(-0.2f - _xDistance * (centerPoints - i - 1), i % 2 == 0 ? _yDistance + (i == 0 ? 0.1f : 0) : 0, 0);
                }
                var go = SingleNumberPrefab.Spawn(transform, pos);
                if (i == 0)
                {
                    go.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                }
                else
                {
                    go.transform.localScale = Vector3.one;
                }
                go.name = "Number " + chars[i];
                go.GetComponent<SpriteRenderer>().sprite = GetSpriteFrom(chars[i]);
                go.GetComponent<SpriteRenderer>().sortingOrder = GameManager.Instance.TextSortLayer;
                GameManager.Instance.TextSortLayer++;
                textList.Add(go.GetComponent<SingleText>());
            }
        }
    }

    public void DoAnimation()
    {
        foreach (var sing in textList)
        {
            sing.DoAnimation();
        }
        // Tweens the local y over one second to two units above transform.position.y, then returns
        // this object to the pool.
        transform.DOLocalMoveY(transform.position.y + 2, 1f).OnComplete(()=> 
        {
            this.Recycle();
        });
    }
    private Sprite GetSpriteFrom(int index)
    {
        // A negative index falls back to the first sprite.
        if (index < 0 || index > NumberSprites.Length)
            return NumberSprites[0];
        return NumberSprites[index];
    }

    private Sprite GetSpriteFrom(char c)
    {
        // Converts a digit character to its numeric value to pick the sprite.
        return NumberSprites[(int)char.GetNumericValue(c)];
    }
}
