/*
 * Fills the pre-battle mission panel with a zone and level title and one MonsterItemEquipment row
 * per mission of the level for the chosen enemy mode, and hides the rows left over.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeftEquipmentPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private MonsterItemEquipment[] monsters;
    private string formatLabel = "地图 {0} : {1}\n<size=80%>关卡 {2}</size>";

    public void SetUpDisplayPreBattle(SMLevelMission levelMission, EnemyMode eMode)
    {
        var zone = PrefData.GetZoneName(levelMission.zone).ToString();
        var level = levelMission.level.ToString();
        // The placeholders take the zone number, the zone name from PrefData and the level number.
        label.text = string.Format(formatLabel, levelMission.zone, zone, level);
        // Each mission needs its own row, so a level may list at most monsters.Length missions;
        // rows are re-activated because an earlier call may have hidden them.
        for (int i = 0; i < levelMission.ListMission.Count; i++)
        {
            monsters[i].gameObject.SetActive(true);
            SMMission mission = levelMission.ListMission[i];
            monsters[i].SetInfor(mission.GetDescription(eMode), mission.GetQuantity(eMode), mission.GetTargetIcon(), mission.GetStar(eMode));
        }
        int numEmpty = monsters.Length - levelMission.ListMission.Count;
        // Hides the last numEmpty rows, counting from the end: with 5 rows and 3 missions,
        // numEmpty is 2 and rows 4 and 3 are hidden.
        for (int i = monsters.Length - 1; i > monsters.Length - 1 - numEmpty; i--)
        {
            monsters[i].gameObject.SetActive(false);
        }
    }
}

public class MonsterItemEquipment : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI content;
    [SerializeField] private TextMeshProUGUI quantity;
    [SerializeField] private Image monsterIcon;
    [SerializeField] private Image star;

    public void SetInfor(string content, string quantity, Sprite monsterIcon, Sprite star = null)
    {
        this.content.text = content;
        this.quantity.text = quantity;
        this.monsterIcon.sprite = monsterIcon;
        // Without a star sprite, the row keeps the one it already had.
        if (star != null) this.star.sprite  = star;
        this.monsterIcon.GetComponent<FitSizeTool>().OnFitSize();
    }

    /// <summary>
    /// Editor menu action that fills the fields by looking up child objects by name.
    /// </summary>
    [ContextMenu("Get Reference")]
    void GetReference()
    {
        content = transform.Find("Content").GetComponent<TextMeshProUGUI>();
        quantity = transform.Find("Quantity").GetComponent<TextMeshProUGUI>();
        monsterIcon = transform.Find("Icon").Find("Border").Find("Icon").GetComponent<Image>();
        star = transform.Find("Icon").Find("Star").GetComponent<Image>();
    }
}
