/*
 * Shows the in-game collected-item counter. SetupUI picks the icon from the game mode and the
 * mini-mode type. SetValue writes the count: a plain number in normal and special modes, or
 * count/target in mini mode. The target is the current season's target number for the mode
 * selected in the Menu's MinimodePanel, and it is refreshed on enable and before each mini-mode
 * value.
 */
using System;
using Sydelio;
using UnityEngine;
using UnityEngine.UI;

public class IngameCollectUI : MonoBehaviour
{
    [SerializeField]
    private Image _imgIcon;
    [SerializeField]
    private Text _txtValue;
    [SerializeField]
    private Sprite _b1Icon;
    [SerializeField]
    private Sprite _b2Icon;
    [SerializeField]
    private Sprite _b3Icon;

    /// <summary>
    /// Zero outside mini mode; otherwise one of the season's three target numbers.
    /// </summary>
    private int _currentTarget;

    public void OnEnable()
    {
        UpdateTargetNo();
    }

    /// <summary>
    /// SpecialMode changes no icon here. In mini mode the sprite follows the minimodeType argument,
    /// not the panel's current mode that UpdateTargetNo reads.
    /// </summary>
    public void SetupUI(GameMode mode, MiniModeType minimodeType = MiniModeType.DEFEND)
    {
        switch (mode)
        {
            case GameMode.NormalMode:
                _imgIcon.sprite = Global.Instance.SpriteCache.GetCommonSprite("icon_coin");
                _imgIcon.rectTransform.sizeDelta = new Vector2(53, 53);
                break;
            case GameMode.MiniMode:
                switch (minimodeType)
                {
                    case MiniModeType.DEFEND:
                        _imgIcon.SetImage(_b1Icon);
                        break;
                    case MiniModeType.MATRIX:
                        _imgIcon.SetImage(_b2Icon);
                        break;
                    case MiniModeType.JUMPQUEST:
                        _imgIcon.SetImage(_b3Icon);
                        break;
                }
                break;
        }
    }

    public void SetValue(int value)
    {
        switch (GameManager.Instance.gameMode)
        {
            case GameMode.NormalMode:
            case GameMode.SpecialMode:
                _txtValue.text = value.ToString();
                break;
            case GameMode.MiniMode:
                UpdateTargetNo();
                // Example: a value of 12 with a target of 30 shows 12/30.
                _txtValue.text = $"{value}/{_currentTarget}";
                break;
        }
    }

    void UpdateTargetNo()
    {
        if (GameManager.Instance.gameMode == GameMode.MiniMode)
        {
            switch (Menu.Instance.MinimodePanel.currentMode)
            {
                case MiniModeType.DEFEND:
                    _currentTarget = DataManager.instance.CurrentSeason.Target1No;
                    break;
                case MiniModeType.MATRIX:
                    _currentTarget = DataManager.instance.CurrentSeason.Target2No;
                    break;
                case MiniModeType.JUMPQUEST:
                    _currentTarget = DataManager.instance.CurrentSeason.Target3No;
                    break;
                default:
                    // Any mini-mode type other than the three handled ones throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
        else
        {
            _currentTarget = 0;
        }
    }
}
