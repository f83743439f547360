/*
 * Confirmation panel for a stat reset. UpdateAndShowResetPanel shows it, swaps in the given yes
 * action and writes the cost line. Both buttons also hide the panel through listeners added in
 * Awake.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ResetStatsPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtCost;

    [SerializeField]
    private ButtonBase btnYes;

    [SerializeField]
    private ButtonBase btnNo;

    private UnityAction lastActionYes;

    public void UpdateAndShowResetPanel(UnityAction actionYes, string cost)
    {
        gameObject.SetActive(true);

        // Removing the previous action keeps only the latest one on btnYes, so repeated opens do
        // not stack callbacks; the hide listener from Awake stays in place.
        if (lastActionYes != null)
            btnYes.onClick.RemoveListener(lastActionYes);
        lastActionYes = actionYes;
        btnYes.onClick.AddListener(actionYes);

        // cost is inserted as-is into TextMeshPro rich text, after a coin sprite taken from the
        // text_icon asset.
        txtCost.text = $"<color=#BC9385FF>成本</color> <sprite=\"text_icon\" name=\"coin\"/> <color=#F2BF10FF>{cost}</color>";
    }

    public void HideResetPanel()
    {
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        btnYes.onClick.AddListener(HideResetPanel);
        btnNo.onClick.AddListener(HideResetPanel);
    }
}
