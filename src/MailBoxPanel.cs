/*
 * A frame that only exposes its mail content panel through a public field.
 */
using Sydelio.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MailBoxPanel : MonoFrame
{
    [SerializeField] public MailContentPanel mailContent;
}
