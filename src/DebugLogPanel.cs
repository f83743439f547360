/*
 * Keeps one on-screen log panel alive across scene loads. The Instance getter spawns the panel
 * prefab on first access. Awake keeps the first copy and destroys any later one. ShowLog adds a
 * time-stamped entry at the top of the list and enables the canvas, and the close button disables
 * the canvas again.
 */
using Sydelio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugLogPanel : MonoBehaviour
{
    [SerializeField]
    private Canvas _canvas;
    [SerializeField]
    private GameObject _txtNotice;
    [SerializeField]
    private float _timeToHide;
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private Scrollbar _scrollBar;
    [SerializeField]
    private Button _buttonClose;

    private bool _show;
    private float _currentTime;
    private static DebugLogPanel instance;
    public static DebugLogPanel Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }
            // No panel exists yet, so one is spawned from the cached prefab, and that object must
            // carry a DebugLogPanel component.
            var panel = ObjectPoolExtensions.Spawn(Global.Instance.PrefabCache.DebugLogPanel);
            instance = panel.GetComponent<DebugLogPanel>();
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    void Start()
    {
        _buttonClose.onClick.AddListener(Hide);
        Hide();
    }

    public void ShowLog(string content)
    {
        var notice = _txtNotice.Spawn(_content);
        notice.GetComponent<TMP_Text>().text = Utilities.GetCurrentDateTime("HH:mm:ss") + " " + content;
        notice.transform.localScale = Vector3.one;
        // Moving the entry to the first sibling puts the newest line at the top of the content
        // list.
        notice.GetComponent<RectTransform>().SetAsFirstSibling();
        notice.SetActive(true);

        _scrollBar.size = 1f;

        _canvas.enabled = true;

        _show = true;
    }

    void Hide()
    {
        _canvas.enabled = false;
    }
}
