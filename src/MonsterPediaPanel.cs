/*
 * Shows a paged grid of monsters with their stats for a chosen difficulty. Awake counts pages of
 * 25 from monsterData, clones grid pages side by side inside a container and fills them with
 * cloned buttons, then wires each button to its enemy by index and selects the first one. Page
 * buttons slide the container one page width with a DOTween tween and select the first monster on
 * the new page. Mode buttons step through Easy, Hard and Hell and redraw the current monster. The
 * selected button, its enemy and the difficulty are kept in fields so every handler can redraw the
 * info panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MonsterPediaPanel : Sydelio.Common.MonoFrame
{
    [Header("Data")]
    [SerializeField]
    private GEnemyLevelData monsterData;
    [Header("Mode Buttons")]
    [SerializeField]
    private ButtonBase btnPreMode;
    [SerializeField]
    private ButtonBase btnNextMode;
    [SerializeField]
    private TextMeshProUGUI modeName;
    [SerializeField]
    private TextMeshProUGUI monsterName;


    [Header("Page Buttons")]
    [SerializeField]
    private ButtonBase btnPrePageMonster;
    [SerializeField]
    private ButtonBase btnNextPageMonster;
    [SerializeField]
    private TextMeshProUGUI pageName;

    [Header("Info Enemy")]
    [SerializeField]
    private TextMeshProUGUI txtMonsterName;
    [SerializeField]
    private TextMeshProUGUI txtMonsterZone;
    [SerializeField]
    private TextMeshProUGUI txtMonsterDesc;
    [SerializeField]
    private TextMeshProUGUI txtHealth;
    [SerializeField]
    private TextMeshProUGUI txtDamge;
    [SerializeField]
    private TextMeshProUGUI txtCoin;
    [SerializeField]
    private TextMeshProUGUI txtMoveSpeed;

    [Header("Group Layout")]
    [SerializeField]
    private RectTransform gridContainerTrans;
    [SerializeField]
    private RectTransform gridMonster;
    /// <summary>
    /// Page containers. AssignVariable adds the inspector's grid first, so index 0 is the original
    /// and later entries are clones.
    /// </summary>
    [SerializeField]
    private List<RectTransform> listRectMonsterContainer;
    [SerializeField]
    private ButtonBase monsterButton;
    [SerializeField]
    private Image selectCard;
    /// <summary>
    /// Buttons in enemy order: button i shows ListEnemyDatas[i], which relies on SpawnButton
    /// filling pages in order.
    /// </summary>
    private List<ButtonBase> listMonsterButton;
    int indexPage;

    public enum LevelOfDifficult { Easy, Hard, Hell }

    int numberPage;
    /// <summary>
    /// Zero-based page index. The setter rewrites the page/total label on every assignment, e.g.
    /// "2/3" for index 1 of 3 pages.
    /// </summary>
    int IndexPage
    {
        get
        {
            return indexPage;
        }
        set
        {
            if (value < numberPage && indexPage >= 0)
            { 
                indexPage = value;
            }
            pageName.text = indexPage + 1 + "/" + numberPage;
        }
    }

    LevelOfDifficult currentLOD;
    /// <summary>
    /// Setting the difficulty also writes its enum name into modeName.
    /// </summary>
    LevelOfDifficult CurrentLOD
    {
        get
        {
            return currentLOD;
        }
        set
        {
            currentLOD = value;
            modeName.text = currentLOD.ToString();
        }
    }

    float firstAnchorContainer;

    #region PRIVATE METHOD
    /// <summary>
    /// Grid pages are cloned until there is one per page, each shifted right by its list position
    /// times the page width, so the third page sits two widths from the first.
    /// </summary>
    private void SpawnButton()
    {
        while (numberPage > listRectMonsterContainer.Count)
        {
            RectTransform rect = Instantiate(gridMonster, gridContainerTrans);
            rect.anchoredPosition += Vector2.right * listRectMonsterContainer.Count * rect.sizeDelta.x;
            listRectMonsterContainer.Add(rect);
        }
        listMonsterButton = new List<ButtonBase>(gridContainerTrans.childCount);
        // Every page but the last gets exactly 25 buttons and the last page gets the rest; with 60
        // enemies that is 25 + 25 + 10.
        for (int i = 0; i < numberPage - 1; i++)
        {
            for (int j = 0; j < 25; j++)
            {
                ButtonBase lastButtonClone = Instantiate<ButtonBase>(monsterButton, listRectMonsterContainer[i]);
                listMonsterButton.Add(lastButtonClone);
            }
        }

        // When the count is an exact multiple of 25, the remainder is a full page: 50 enemies give
        // 2 pages, 25 from the loop above and a limit of 25 here.
        int limit = monsterData.ListEnemyDatas.Count - listMonsterButton.Count;
        for (int i = 0; i < limit; i++)
        {
            ButtonBase lastButtonClone = Instantiate<ButtonBase>(monsterButton, listRectMonsterContainer[numberPage - 1]);
            listMonsterButton.Add(lastButtonClone);
        }

        // Starts on the first page with the back button hidden. OnChangePage(0, 0) produces no
        // slide because the indices match.
        IndexPage = 0;
        btnPrePageMonster.gameObject.SetActive(false);

        OnChangePage(0, 0);
    }

    private void AssignVariable()
    {
        CurrentLOD = LevelOfDifficult.Easy;
        // Ceiling division: 60 / 25 is 2 with remainder 10, so numberPage becomes 3.
        numberPage = monsterData.ListEnemyDatas.Count / 25;
        if (monsterData.ListEnemyDatas.Count % 25 != 0)
            numberPage++;
        // Must come before SpawnButton, whose cloning loop counts this original grid as the first
        // page.
        listRectMonsterContainer.Add(gridMonster);
        SpawnButton();
    }
    private void AssignEventButton()
    {
        btnPreMode.onClick.AddListener(OnPreModeClicked);
        btnNextMode.onClick.AddListener(OnNextModeClicked);
        btnPrePageMonster.onClick.AddListener(OnPrePageMonsterClicked);
        btnNextPageMonster.onClick.AddListener(OnNextPageMonsterClicked);

        // index copies i so each closure keeps its own value; a for loop variable is shared across
        // iterations.
        for (int i = 0; i < listMonsterButton.Count; i++)
        {
            int index = i;
            listMonsterButton[index].onClick.AddListener(delegate ()
            {
                OnBtnMonsterClicked(listMonsterButton[index], monsterData.ListEnemyDatas[index], CurrentLOD);
            });
            // The icon is taken as the button's first child. This loop runs before the selection
            // on the next line, which re-parents selectCard into a button as its first sibling.
            listMonsterButton[index].transform.GetChild(0).GetComponent<Image>().sprite = Global.Instance.SpriteCache.GetEnemyIcon(monsterData.ListEnemyDatas[index].SID);
        }
        // Selects the first monster so the info panel is filled from the start; ListEnemyDatas
        // must not be empty.
        OnBtnMonsterClicked(listMonsterButton[0], monsterData.ListEnemyDatas[0], CurrentLOD);
    }
    /// <summary>
    /// Buttons are built and wired in Awake, so Start can resize their icons.
    /// </summary>
    private void Awake()
    {
        AssignVariable();
        AssignEventButton();
    }
    protected override void Start()
    {
        base.Start();
        for (int i = 0; i < listMonsterButton.Count; i++)
        {
            // Every cloned button must carry an MPediaItem component.
            listMonsterButton[i].GetComponent<MPediaItem>().OnNativesizeIcon();
        }
    }

    private void OnPreModeClicked()
    {
        // Easy has no case, so the difficulty stays but the current monster is still redrawn. The
        // back button hides on reaching Easy, and both buttons show at Hard.
        switch (CurrentLOD)
        {
            case LevelOfDifficult.Hard:
                CurrentLOD = LevelOfDifficult.Easy;
                btnPreMode.gameObject.SetActive(false);
                break;
            case LevelOfDifficult.Hell:
                CurrentLOD = LevelOfDifficult.Hard;
                btnPreMode.gameObject.SetActive(true);
                btnNextMode.gameObject.SetActive(true);
                break;
        }
        OnBtnMonsterClicked(currentMonsterButton, currentEnemy3Info, CurrentLOD);
    }

    private void OnNextModeClicked()
    {
        // Hell has no case, mirroring the previous-mode handler. The forward button hides on
        // reaching Hell.
        switch (CurrentLOD)
        {
            case LevelOfDifficult.Easy:
                CurrentLOD = LevelOfDifficult.Hard;
                btnPreMode.gameObject.SetActive(true);
                btnNextMode.gameObject.SetActive(true);
                break;
            case LevelOfDifficult.Hard:
                CurrentLOD = LevelOfDifficult.Hell;
                btnNextMode.gameObject.SetActive(false);
                break;
        }
        OnBtnMonsterClicked(currentMonsterButton, currentEnemy3Info, CurrentLOD);
    }

    private void OnPrePageMonsterClicked()
    {
        // The old index is captured before the change so OnChangePage can tell the slide
        // direction.
        int currentIndex = IndexPage;
        if (IndexPage > 0)
        {
            // Decrementing goes through the setter, which also refreshes the page label.
            IndexPage -= 1;
            OnChangePage(currentIndex, IndexPage);

            btnNextPageMonster.gameObject.SetActive(true);
            if (IndexPage == 0)
            {
                btnPrePageMonster.gameObject.SetActive(false);
            }
        }
    }

    private void OnNextPageMonsterClicked()
    {
        int currentIndex = IndexPage;
        if (IndexPage < numberPage - 1)
        {
            IndexPage += 1;
            OnChangePage(currentIndex, IndexPage);

            btnPrePageMonster.gameObject.SetActive(true);
            // The forward button hides on the last page, and the back button shows once the first
            // page is left.
            if (IndexPage == numberPage - 1)
            {
                btnNextPageMonster.gameObject.SetActive(false);
            }
        }

    }

    void OnChangePage(int currentIndex, int nextIndex)
    {
        Debug.LogFormat("CurrentIndex {0} NextIndex {1}", currentIndex, nextIndex);
        if (nextIndex != currentIndex)
        {
            // Moving forward slides the container left by one page width (-1); moving back slides
            // it right.
            int plusMinus = nextIndex > currentIndex ? -1 : 1;
            // DOKill(true) completes any running slide first, so the new tween starts from a
            // finished position and rapid clicks cannot leave the container between pages.
            gridContainerTrans.DOKill(true);
            firstAnchorContainer = gridContainerTrans.anchoredPosition.x + gridContainerTrans.sizeDelta.x;
            gridContainerTrans.DOAnchorPosX(gridContainerTrans.anchoredPosition.x + gridContainerTrans.sizeDelta.x * plusMinus, .383f);
            // Invokes the click of the new page's first child, its first monster button, so the
            // selection follows the page.
            listRectMonsterContainer[nextIndex].GetChild(0).GetComponent<ButtonBase>().onClick.Invoke();
        }
    }

    EnemyInfor3Level currentEnemy3Info;
    ButtonBase currentMonsterButton;
    void OnBtnMonsterClicked(ButtonBase monsterButton, EnemyInfor3Level enemy3Info, LevelOfDifficult lOD)
    {
        // selectCard is moved under the clicked button, placed behind its other children and reset
        // to the button's origin and unit scale.
        if (!selectCard.gameObject.activeInHierarchy)
        {
            selectCard.gameObject.SetActive(true);
        }
        selectCard.transform.SetParent(monsterButton.transform);
        selectCard.transform.SetAsFirstSibling();
        selectCard.transform.localPosition = Vector3.zero;
        selectCard.transform.localScale = Vector3.one;

        // Stored so the difficulty buttons can redraw the same monster at another level.
        currentEnemy3Info = enemy3Info;
        currentMonsterButton = monsterButton;

        monsterName.text = enemy3Info.Name;

        string zone = string.Empty;
        // KindZone is read as flags, and each set zone is appended with a leading space, so Forest
        // plus IcyCave gives " Forest IcyCave".
        if (enemy3Info.KindZone != KindZone.None)
        {
            if ((enemy3Info.KindZone & KindZone.Forest) == KindZone.Forest)
                zone += " " + KindZone.Forest;

            if ((enemy3Info.KindZone & KindZone.FrozenRiver) == KindZone.FrozenRiver)
                zone += " " + KindZone.FrozenRiver;

            if ((enemy3Info.KindZone & KindZone.IcyCave) == KindZone.IcyCave)
                zone += " " + KindZone.IcyCave;

            if ((enemy3Info.KindZone & KindZone.SandKingdom) == KindZone.SandKingdom)
                zone += " " + KindZone.SandKingdom;
        }
        txtMonsterZone.text = "Location:<color=#467D9DFF>" + zone + "</color>"; 
        txtMonsterDesc.text = "*Description ne ne";

        monsterButton.gameObject.SetActive(true);
        monsterButton.GetComponent<Image>().sprite = enemy3Info.Avatar;

        EnemyBaseInfor enemy = null;
        switch (lOD)
        {
            case LevelOfDifficult.Easy:
                enemy = enemy3Info.EasyMode;
                break;
            case LevelOfDifficult.Hard:
                enemy = enemy3Info.HardMode;
                break;
            case LevelOfDifficult.Hell:
                enemy = enemy3Info.HellMode;
                break;
        }

        // When the enemy has no data for the chosen difficulty, the stat texts keep the previous
        // values.
        if (enemy != null)
        {
            txtHealth.text = enemy.Hp.ToString();
            txtDamge.text = enemy.Damage.ToString();
            txtCoin.text = enemy.CoinValue.ToString();
            txtMoveSpeed.text = enemy.MoveSpeed.ToString();
        }
    }
    #endregion
}
