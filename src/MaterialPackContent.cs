/*
 * Shows up to three crafting materials as buttons, each with an owned/required count, and sends
 * particles from the visible buttons to a target along random Bezier paths. Update3Materials is
 * the entry point: it looks up the material ids, decides how many buttons stay visible, places the
 * pipe graphic, fills each button and rewires its click. A click opens one shared detail panel
 * under that button, and clicking the same button again closes it; Update also closes it after a
 * click outside it. Spawned particle movers are kept in a list that Update prunes every frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

public class MaterialPackContent : MonoBehaviour
{
    [Header("Rich text")]
    [SerializeField] Transform effectCraftTarget;
    /// <summary>
    /// Hex color wrapped around the material name as a TextMeshPro rich-text color tag in the
    /// detail panel.
    /// </summary>
    [SerializeField] string colorMaterial = "#ff3300";

    [SerializeField] RectTransform extendPanelMaterial;

    /// <summary>
    /// Update3Materials indexes slots 0 to 2 directly, so this array needs at least three entries.
    /// </summary>
    [SerializeField] InventoryMaterialItem[] listBtnMaterial;
    [SerializeField] RectTransform iPipeLine;

    /// <summary>
    /// Materials looked up by the last Update3Materials call, in first, second, third order, with
    /// null for an empty id; click listeners read it when the click happens, so they see the latest
    /// data.
    /// </summary>
    private List<MaterialInfor> materialInfors = new List<MaterialInfor>();

    [Header("Extend Content Panel")]
    [SerializeField] InventoryCollectMaterial collectMaterial;
    /// <summary>
    /// Index of the button whose detail panel is open, or -1 when none is; OnMaterialClicked uses
    /// it to toggle.
    /// </summary>
    int preIndexMaterialClicked = -1;
    /// <summary>
    /// Zero means the panel's scale has not been captured yet; the first open stores its x scale
    /// and applies it again on every later open.
    /// </summary>
    float originScaleExtend = 0f;

    /// <summary>
    /// Mover components of spawned particles, removed by RemoveAllBezierLine once their objects go
    /// inactive.
    /// </summary>
    List<BezierLines> berLineses = new List<BezierLines>();
    
    /// <summary>
    /// Spawns one particle per active button and sends it along a four-point Bezier path that ends
    /// at effectCraftTarget.
    /// </summary>
    public void DoEffectRiseToTarget()
    {
        if (effectCraftTarget == null)
            return;

        GameObject particle = Global.Instance.PrefabCache.CraftParticle;
        for (int i = 0; i< listBtnMaterial.Length; i++)
        {
            if (listBtnMaterial[i].gameObject.activeInHierarchy)
            {
                // The particle is spawned as a child of the button and reset to the local origin,
                // so it starts at the button's center at unit scale.
                GameObject effect = particle.Spawn(listBtnMaterial[i].transform, listBtnMaterial[i].transform.position, Quaternion.identity);
                effect.transform.localScale = Vector3.one;
                effect.transform.localPosition = Vector3.zero;

                Vector3[] points = new Vector3[4];
                points[0] = effect.transform.position;
                points[3] = effectCraftTarget.transform.position;

                // Both control points are random: x within 4 units either side of the start, y
                // between 2 and 10 above it, so each particle arcs upward on its own curve; a
                // start at (0, 0) gives control points with x in [-4, 4] and y in [2, 10].
                points[1] = new Vector3(
                    UnityEngine.Random.Range(points[0].x - 4, points[0].x + 4),
                    UnityEngine.Random.Range(points[0].y + 2, points[0].y + 10),
                    effect.transform.position.z);

                points[2] = new Vector3(
                    UnityEngine.Random.Range(points[0].x - 4, points[0].x + 4),
                    UnityEngine.Random.Range(points[0].y + 2, points[0].y + 10),
                    effect.transform.position.z);

                var bezierLines = effect.AddComponent<BezierLines>();
                bezierLines.DoMoveWithBezier(points, 0.125f, 10);

                // Tracked so that Update can destroy the particle's object once it has gone
                // inactive.
                berLineses.Add(effect.GetComponent<BezierLines>());
            }
        }
    }

    private void Update()
    {
        // Pruning runs before the input check on every frame, even when the panel is closed.
        RemoveAllBezierLine();

        if (Input.GetMouseButtonDown(0))
        {
            if (extendPanelMaterial.gameObject.activeInHierarchy)
            {
                // The panel closes only on a left click outside its rectangle as seen by
                // Camera.main; resetting the index means the next button click opens the panel
                // instead of toggling it shut.
                if (!RectTransformUtility.RectangleContainsScreenPoint(extendPanelMaterial, Input.mousePosition, Camera.main))
                {
                    extendPanelMaterial.gameObject.SetActive(false);
                    preIndexMaterialClicked = -1;
                }
            }
        }
    }

    /// <summary>
    /// Destroys the object of a tracked mover whose object is inactive and removes the mover from
    /// the list; null entries left by objects destroyed elsewhere are removed too.
    /// </summary>
    private void RemoveAllBezierLine()
    {
        for (int i = 0; i< berLineses.Count; i++)
        {
            var obj = berLineses[i];
            if (obj == null)
                berLineses.Remove(null);
            else if (obj.gameObject.activeInHierarchy == false)
            {
                Destroy(obj.gameObject);
                berLineses.Remove(obj);
            }
        }
    }

    /// <summary>
    /// Rebuilds the buttons for a recipe; a null recipe hides every button and clears its
    /// listeners. allowShowDetailMaterial is passed on to each button, and allowShowPar starts the
    /// particle effect first.
    /// </summary>
    public void Update3Materials(MaterialCraftInfo materialInfo, bool allowShowDetailMaterial = true, bool allowShowPar = false)
    {
        if (this.gameObject.activeInHierarchy == false)
            this.gameObject.SetActive(true);

        // Disable - Free Material
        if (materialInfo == null)
        {
            for (int i = 0; i < listBtnMaterial.Length; i++)
            {
                listBtnMaterial[i].GetComponent<ButtonBase>().onClick.RemoveAllListeners();
                listBtnMaterial[i].gameObject.SetActive(false);
            }
            return;
        }

        if (allowShowPar)
            DoEffectRiseToTarget();

        // An empty id gives null instead of a lookup, which marks that slot as unused.
        MaterialInfor firstMaterialInfo = materialInfo.FirstMatId == string.Empty ? null : DataManager.instance.GetMaterial(materialInfo.FirstMatId);
        MaterialInfor secondMaterialInfo = materialInfo.SecondMatId == string.Empty ? null : DataManager.instance.GetMaterial(materialInfo.SecondMatId);
        MaterialInfor thirdMaterialInfo = materialInfo.ThirdMatId == string.Empty ? null : DataManager.instance.GetMaterial(materialInfo.ThirdMatId);

        materialInfors.Clear();
        materialInfors.Add(firstMaterialInfo);
        materialInfors.Add(secondMaterialInfo);
        materialInfors.Add(thirdMaterialInfo);

        // Counts the materials actually found, despite its name.
        int matInforIsNull = 0;
        if (firstMaterialInfo != null)
            matInforIsNull += 1;
        if (secondMaterialInfo != null)
            matInforIsNull += 1;
        if (thirdMaterialInfo != null)
            matInforIsNull += 1;

        // All buttons are shown first, then the surplus ones are hidden below.
        for (int i = 0; i < listBtnMaterial.Length; i++)
            listBtnMaterial[i].gameObject.SetActive(true);

        // Number of buttons with no material. With three buttons: two materials give 1 and hide
        // the third; one material gives 2 and hides the second and third; three materials give 0
        // and keep all; none found gives 3 and keeps all visible.
        int freeMatCount = listBtnMaterial.Length - matInforIsNull;
        if (freeMatCount == 1)
            listBtnMaterial[2].gameObject.SetActive(false);
        else if (freeMatCount == 2)
        {
            listBtnMaterial[1].gameObject.SetActive(false);
            listBtnMaterial[2].gameObject.SetActive(false);

            // With only the first material left, the pipe graphic goes under button 1; the block
            // below leaves it there because it handles only counts of 0 and 1.
            if (iPipeLine)
            {
                iPipeLine.SetParent(listBtnMaterial[1].transform);
                iPipeLine.localPosition = Vector2.zero;
                iPipeLine.SetAsFirstSibling();
            }
        }

        if (iPipeLine)
        {
            if (freeMatCount == 1 || freeMatCount == 0)
            {
                // SetAsFirstSibling draws the pipe behind the button's other children, centered at
                // the button's local origin.
                iPipeLine.SetParent(listBtnMaterial[0].transform);
                iPipeLine.localPosition = Vector2.zero;
                iPipeLine.SetAsFirstSibling();
            }
        }

        // Hidden buttons are skipped, so only slots with a material get data; the count text reads
        // owned/required, such as "3/5".
        if (listBtnMaterial.Length >= 1 && listBtnMaterial[0].gameObject.activeInHierarchy)
        {
            listBtnMaterial[0].UpdateInfo(
                materialInfors[0],
                materialInfors[0] == null ? string.Empty : materialInfors[0].Type,
                $"{DataManager.instance.GetOwnedMaterialCount(materialInfo.FirstMatId)}/{materialInfo.FirstMatQuantity}",
                Global.Instance.SpriteCache.GetDropItemIcon(materialInfo.FirstMatId),
                allowShowDetailMaterial);
        }
        if (listBtnMaterial.Length >= 2 && listBtnMaterial[1].gameObject.activeInHierarchy)
        {
            listBtnMaterial[1].UpdateInfo(
                materialInfors[1],
                materialInfors[1] == null ? string.Empty : materialInfors[1].Type,
                $"{DataManager.instance.GetOwnedMaterialCount(freeMatCount == 2 ? materialInfo.FirstMatId : materialInfo.SecondMatId)}/{(freeMatCount == 2 ? materialInfo.FirstMatQuantity : materialInfo.SecondMatQuantity)}",
                Global.Instance.SpriteCache.GetDropItemIcon(freeMatCount == 2 ? materialInfo.FirstMatId : materialInfo.SecondMatId),
                allowShowDetailMaterial);
        }
        if (listBtnMaterial.Length >= 3 && listBtnMaterial[2].gameObject.activeInHierarchy)
        {
            listBtnMaterial[2].UpdateInfo(
                materialInfors[2],
                materialInfors[2] == null ? string.Empty : materialInfors[2].Type,
                $"{DataManager.instance.GetOwnedMaterialCount(materialInfo.ThirdMatId)}/{materialInfo.ThirdMatQuantity}",
                Global.Instance.SpriteCache.GetDropItemIcon(materialInfo.ThirdMatId),
                allowShowDetailMaterial);
        }

        // Copying i into index gives each listener its own slot; old listeners are removed first
        // so repeated calls don't stack handlers.
        for (int i = 0; i< listBtnMaterial.Length; i++)
        {
            int index = i;
            listBtnMaterial[index].GetComponent<ButtonBase>().onClick.RemoveAllListeners();
            listBtnMaterial[index].GetComponent<ButtonBase>().onClick.AddListener(() =>
            {
                OnMaterialClicked(index, materialInfors[index]);
            });
        }
    }

    /// <summary>
    /// Toggles the detail panel: a different button moves and fills it, and the same button closes
    /// it.
    /// </summary>
    void OnMaterialClicked(int index, MaterialInfor materialInfo)
    {
        if (index != preIndexMaterialClicked)
        {
            extendPanelMaterial.gameObject.SetActive(true);

            if (originScaleExtend == 0f)
            {
                originScaleExtend = extendPanelMaterial.transform.localScale.x;
            }

            // Direction
            extendPanelMaterial.transform.SetParent(listBtnMaterial[index].transform);
            // Re-parenting under the button makes the panel follow it, and first sibling draws it
            // behind the button's own children.
            extendPanelMaterial.transform.SetAsFirstSibling();

            // Position
            extendPanelMaterial.anchorMax = Vector2.one * 0.5f;
            // Center anchors with a zero offset place the panel at the button's center, whatever
            // anchors it had before.
            extendPanelMaterial.anchorMin = Vector2.one * 0.5f;
            extendPanelMaterial.anchoredPosition = Vector2.zero;

            // Scale
            extendPanelMaterial.localScale = Vector2.one * originScaleExtend;

            // Relies on a fixed child layout: the first child of child 0 is the name text, and
            // child 1 holds the info text and the enemy image. With a null material these fields
            // keep what the last open showed.
            TextMeshProUGUI txtMatName = extendPanelMaterial.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI txtInfo = extendPanelMaterial.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
            Image iEnemyMaterial = extendPanelMaterial.GetChild(1).GetChild(1).GetComponent<Image>();

            // Material Infor
            if (materialInfo != null)
            {
                // Name
                txtMatName.text = $"<color={colorMaterial}>{materialInfo.Name}</color>";

                // Enemy Material
                string enemyID = $"e{materialInfo.EnemyID}";
                // The sprite key is the material's EnemyID with "e" in front; the image and info
                // text are shown only when a sprite is found, otherwise both are hidden.
                Sprite enemyIcon = Global.Instance.SpriteCache.GetEnemyIcon(enemyID);
                iEnemyMaterial.enabled = enemyIcon != null ? true : false;
                txtInfo.enabled = enemyIcon != null ? true : false;
                if (enemyIcon)
                    iEnemyMaterial.sprite = enemyIcon;
            }

            preIndexMaterialClicked = index;

            // Update Collect Material Content
            OnAddMaterialClicked(listBtnMaterial[index].Data);
        }
        else
        {
            extendPanelMaterial.gameObject.SetActive(false);
            preIndexMaterialClicked = -1;
        }
    }

 
    /// <summary>
    /// Opens the collect panel for the button's stored Data, which OnMaterialClicked passes here
    /// rather than its materialInfo argument.
    /// </summary>
    void OnAddMaterialClicked(MaterialInfor infor)
    {
       collectMaterial.OnOpenAndUpdateCollectPanel(infor);
    }

}
