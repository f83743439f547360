/*
 * The popup after a sword is crafted (or upgraded): the sword's picture and name, its level and
 * its stars. Its data is a Params. In the tutorial, its close button is the guide's next step.
 */
using System.Collections.Generic;
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SuccessCraftingPanel : MonoFrame
{
    public class Params
    {
        public Sprite Icon;
        public string Name;
        public bool IsUpgrade;
        public int Level;
        public int Stars;

        public Params(Sprite icon, string name, bool isUpgrade, int level, int stars)
        {
            Icon = icon;
            Name = name;
            IsUpgrade = isUpgrade;
            Level = level;
            Stars = stars;
        }
    }

    [SerializeField] private Image imgIcon;
    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtLevel;
    [SerializeField] private List<GameObject> listStar;

    public override void Show(object data = null, bool animated = true)
    {
        base.Show(data, animated);
        var param = data as Params;
        imgIcon.sprite = param.Icon;
        imgIcon.SetNativeSize();
        txtTitle.text = param.IsUpgrade ? "升级成功" : "制作成功";
        txtName.text = param.Name;
        txtLevel.text = "Lv." + param.Level;
        for (var i = 0; i < listStar.Count; i++)
        {
            listStar[i].SetActive(i < param.Stars);
        }

        if (Global.Instance.GameMode == GameMode.Tutorial)
        {
            // The tutorial's craft: the guide waits for a tap on this popup's close button.
            Singleton<TutorialControlUI>.Instance.SetOtherCanvas(closeButton.gameObject, TutorialControlUI.otherCanvas.craftSuccess);
            closeButton.gameObject.AddComponent<ButtonTutorial>();
        }
    }
}
