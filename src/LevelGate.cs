/*
 * Controls a level gate whose enter button (GetInsideButton) is active only while the gate is
 * visible and a character-layer collider is within 0.5 units. Show fades a non-finish gate in and
 * turns the proximity checks back on when the fade ends, while Hide turns them off at once. Finish
 * gates just toggle their GameObject, and finish and auto-transfer gates skip the button logic. In
 * zone 2 of normal mode, non-finish gates swap their sprite and shift their collider and button.
 */
using DG.Tweening;
using UnityEngine;

public class LevelGate : MonoBehaviour
{
    public GateType Type;
    public LevelGate _nextGate;
    public GameObject GetInsideButton;
    SpriteRenderer _rendeder;
    Collider2D _collider;

    RaycastHit2D hit;

    [SerializeField]
    private Sprite _gate2Sprite;
    private bool _isShowing = false;
    private bool _isShowed = true;

    void Awake()
    {
        _rendeder = GetComponent<SpriteRenderer>();
        _collider = GetComponent<BoxCollider2D>();
    }

    void Start()
    {
        // Only non-finish gates in zone 2 under normal mode get the alternate look, and a missing
        // GameManager leaves the default sprite in place.
        if (Type == GateType.Finish || GameManager.Instance == null || PrefData.CurrentZone != 2
            || GameManager.Instance.gameMode != GameMode.NormalMode) {
            return;
        }
        GetComponent<SpriteRenderer>().sprite = _gate2Sprite;
        GetComponent<BoxCollider2D>().offset = new Vector2(0, -1.49f);
        if (GetInsideButton) {
            GetInsideButton.transform.localPosition = new Vector3(0, 2.56f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Type == GateType.Finish || Type == GateType.AutoTranferArea)
        {
            return;
        }

        // _isShowed starts true, so gates check proximity from the start. After Hide, the button
        // stays off until Show's fade completes.
        if (!_isShowed)
        {
            if (GetInsideButton.activeSelf)
            {
                GetInsideButton.SetActive(false);
            }
            return;
        }

        // A zero cast distance turns this into a circle overlap test at the gate's position,
        // checked only against the character mask.
        hit = Physics2D.CircleCast(transform.position, 0.5f, Vector2.zero, 0,
            GameManager.Instance._characterMask);


        if (hit.collider != null)
        {
            if (!GetInsideButton.activeSelf)
            {
                GetInsideButton.SetActive(true);
            }
        }
        else if (GetInsideButton.activeSelf == true)
        {
            GetInsideButton.SetActive(false);
        }
    }

    public void Show()
    {
        if (Type == GateType.Finish)
        {
            gameObject.SetActive(true);
        } else {
            _rendeder.enabled = true;
            _rendeder.DOFade(1f, 1f).OnComplete(() =>
            {
                if (GetInsideButton)
                {
                    GetInsideButton.SetActive(true);
                }
                _isShowed = true;
            });
        }
    }

    public void Hide()
    {
        if (Type == GateType.Finish)
        {
            gameObject.SetActive(false);
        } else {
            _isShowed = false;
            _rendeder.enabled = false;
            _rendeder.DOKill();
            // Setting alpha to zero right away means a later Show always fades in from fully
            // transparent.
            _rendeder.DOFade(0f, 0f);
            if (GetInsideButton)
            {
                GetInsideButton.SetActive(false);
            }
        }
    }
}
