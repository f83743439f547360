/*
 * One skin card of the hero bag's skins tab: the skin's name, a lock while the skin is not owned,
 * and a highlight while it is the selected card.
 */
using TMPro;
using UnityEngine;

public class CharacterSkinsItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private GameObject imgLock;
    [SerializeField] private GameObject imgHighlight;

    public CharacterSkin Data { get; private set; }

    public void UpdateStateButton(CharacterSkin skin, bool owned, bool selected, string skinName)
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
