/*
 * One skin card of the sword bag's skins tab: the skin's name, a lock while the skin is not owned,
 * and a highlight while it is the selected card.
 */
using TMPro;
using UnityEngine;

public class WeaponSkinsItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private GameObject imgLock;
    [SerializeField] private GameObject imgHighlight;

    public WeaponSkin Data { get; private set; }

    public void UpdateStateButton(WeaponSkin skin, bool owned, bool selected, string skinName)
    {
        Data = skin;
        txtName.text = skinName;
        imgLock.SetActive(!owned && !skin.IsDefaultSkin);
        SelectButton(selected);
    }

    public void SelectButton(bool selected)
    {
        imgHighlight.SetActive(selected);
    }
}
