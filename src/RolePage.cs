/*
 * Role selection page: roleIdList holds the shown role first, followed by the other ids from 1 to
 * 5, and each role button swaps a chosen entry into slot 0. SetData shows either the locked panel
 * or the level and effect rows for the role in slot 0. Refresh rebuilds the list around the
 * current role and slides the bottom panel up to a height set by its effect count. ReplaceRole
 * updates buttons, effects and that slide for the swapped-in role, and SelectOnClick makes slot 0
 * the current role before returning to the main page.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;


public class RolePage : BasePage
{
    public static RolePage Instance;

    public RectTransform rectTran;
    public RectTransform bgRectTran;
    public RectTransform itemRectTran;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI tipText;

    public GameObject btnUpgrade;
    public GameObject lockContent;
    public GameObject btnSelect;
    public GameObject btnLock;
    public GameObject btnDown;

    public TextMeshProUGUI lockDescTxt;
    private UITweenData bottomGoData;
    private List<float> heightList = new List<float>()
    {
        540f, 600f, 660f
    };

    private List<float> bgHeightList = new List<float>()
    {
        180, 240, 340
    };
    /// <summary>
    /// Target y for the bottom panel, indexed by effect count minus one: one effect gives -205, two
    /// give -110, three give -10.
    /// </summary>
    private List<int> bottomGoPosY = new List<int>()
    {
        -205, -110, -10
    };

    public List<RoleEffectItem> itemList = new List<RoleEffectItem>();
    private List<int> roleIdList = new List<int>();

    public override void Init()
    {
        base.Init();

        Instance = this;

        // Captures the panel's original anchored position before any animation moves it; Refresh
        // and ReplaceRole offset from it.
        bottomGoData = new UITweenData(rectTran.transform);

        // roleIdList is still empty here, so this only applies the lock state and level text;
        // effect rows are filled on the first Refresh.
        SetData();

        PlayerData.Instance.MaxCityIndexChange += MaxCityIndexChangeEvent;
        
        lockDescTxt.text = $"修复{CityInfoData.Instance.GetName(3)}解锁角色觉醒";
    }

    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Player);
        Refresh();
    }

    public void Refresh()
    {
        //索引为0的角色，为当前角色
        roleIdList.Clear();
        // The current role goes first, then every id 1..5 except it: with current role 3 the list
        // is [3, 1, 2, 4, 5].
        roleIdList.Add(PlayerData.Instance.CurRoleId);
        for (int i = 1; i < 6; i++)
        {
            if (PlayerData.Instance.CurRoleId != i)
            {
                roleIdList.Add(i);
            }
        }

        btnSelect.SetActive(false);
        btnLock.SetActive(false);
        btnDown.SetActive(true);
        SetData();
        
        // Drops the panel 600 below its original position so the tween below slides it up.
        rectTran.GetComponent<RectTransform>().anchoredPosition = new Vector2(bottomGoData.GetOriAnchorPos().x, bottomGoData.GetOriAnchorPos().y - 600); 
        List<int> effectArrNum = ModelData.Instance.GetRoleUpgradeType(roleIdList[0]);
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
            // Overrides the activation SetData just applied: row i stays visible only if i is in
            // the role's upgrade type list.
            itemList[i].gameObject.SetActive(effectArrNum.Contains(i));
        }
        

        // Until MaxCityIndex reaches 2 the panel settles at -140; after that its height follows
        // the effect count, which must be 1 to 3 to index bottomGoPosY.
        if (PlayerData.Instance.MaxCityIndex + 1 < 3)
        {
            rectTran.GetComponent<RectTransform>().DOAnchorPosY(-140, 0.4f).SetEase(Ease.InOutBack);
        }
        else
        {
            rectTran.GetComponent<RectTransform>().DOAnchorPosY(bottomGoPosY[effectArrNum.Count- 1], 0.4f).SetEase(Ease.InOutBack);
        }
    }

    void SetData()
    {
        //未解锁角色觉醒
        bool isUnlock = !PlayerData.Instance.IsRoleUpgradeUnLock();
        
        levelText.gameObject.SetActive(!isUnlock);
        btnUpgrade.SetActive(!isUnlock);
        lockContent.SetActive(isUnlock);
        itemRectTran.gameObject.SetActive(!isUnlock);
        
        if (isUnlock)
        {
            return;
        }

        levelText.text = "等级：" + PlayerData.Instance.RoleEffectLevel;
        
        // Skipped until Refresh has filled roleIdList.
        if (roleIdList.Count > 0)
        {
            var arr = ModelData.Instance.GetRoleEffectArr(roleIdList[0]);
            for (int i = 0; i < itemList.Count; i++)
            {
                if (i < arr.Length)
                {
                    itemList[i].gameObject.SetActive(true);
                    itemList[i].Init(arr[i]);
                }
                else
                {
                    itemList[i].gameObject.SetActive(false);
                }
                
                itemList[i].Refresh();
            }
        }
    }

    void MaxCityIndexChangeEvent(int index)
    {
        SetData();
    }

    public void SelectOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.RoleSelect);

        // Slot 0 becomes the current role, and raycasts stay blocked so no UI responds until
        // ShowMainPage restores them 0.467 s later.
        PlayerData.Instance.CurRoleId = roleIdList[0];
        UIManager.Instance.SetGraphicRaycasterState(false);
        CharacterShowManager.Instance.Select(); 
        Invoke("ShowMainPage", 0.467f);
    }

    void ShowMainPage()
    {
        UIManager.Instance.SetGraphicRaycasterState(true);
        BottomPage.Instance.ShowMainPage();
    }

    public void RefreshRoleEffect()
    {
        levelText.text = "等级：" + PlayerData.Instance.RoleEffectLevel;
        // Same effect loop as SetData but without the lock check or empty-list guard, so
        // roleIdList must already be filled by Refresh.
        var arr = ModelData.Instance.GetRoleEffectArr(roleIdList[0]);
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < arr.Length)
            {
                itemList[i].gameObject.SetActive(true);
                itemList[i].Init(arr[i]);
            }
            else
            {
                itemList[i].gameObject.SetActive(false);
            }

            itemList[i].Refresh();
        }
    }

    void ReplaceRole(int roleIndex)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        // Swaps rather than shifts, so the previously shown role takes the clicked slot: [3, 1, 2,
        // 4, 5] with index 2 becomes [2, 1, 3, 4, 5].
        int temp = roleIdList[0];
        roleIdList[0] = roleIdList[roleIndex];
        roleIdList[roleIndex] = temp;
        
        // Killing the previous sequence by its id stops a quick second click from running two
        // slides at once.
        DOTween.Kill("BottomGoMoveSeq");
        
        SetData();

        if (roleIdList[0] == PlayerData.Instance.CurRoleId)
        {
            btnSelect.SetActive(false);
            btnLock.SetActive(false);
            btnDown.SetActive(true);
        }
        else
        {
            // Role id r is locked while r - 1 exceeds MaxCityIndex, e.g. role 4 needs MaxCityIndex
            // 3 or more.
            bool isLock = roleIdList[0] - 1 > PlayerData.Instance.MaxCityIndex;
            btnSelect.SetActive(!isLock);
            btnLock.SetActive(isLock);
            btnDown.SetActive(false);

            tipText.text = $"修复{CityInfoData.Instance.GetName(roleIdList[0])}解锁{ModelData.Instance.GetName(roleIdList[0])}";
        }
        
        var arr = ModelData.Instance.GetRoleEffectArr(roleIdList[0]);
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < arr.Length)
            {
                itemList[i].gameObject.SetActive(true);
                itemList[i].Init(arr[i]);
            }
            else
            {
                itemList[i].gameObject.SetActive(false);
            }

            itemList[i].Refresh();
        }

        RectTransform rect = rectTran.transform.GetComponent<RectTransform>();
        // Below the unlock threshold the panel stays where it is and no slide plays.
        if(PlayerData.Instance.MaxCityIndex + 1 < 3)
        {
            return;
        }

        Sequence seq = DOTween.Sequence();
        seq.Append(rect.DOAnchorPosY(bottomGoData.GetOriAnchorPos().y - 600, 0.30f));
        // Sinks to the hidden position, then rises to the height for this role's effect count, so
        // arr must hold 1 to 3 entries.
        seq.Append(rect.DOAnchorPosY(bottomGoPosY[arr.Length - 1], 0.4f).SetEase(Ease.InOutBack));
        seq.SetId("BottomGoMoveSeq");
    }

    public void Role2OnClick()
    {
        // Role2OnClick to Role5OnClick pass list slots 1 to 4, not role ids, to both this page and
        // CharacterShowManager.
        ReplaceRole(1);
        CharacterShowManager.Instance.ReplaceRole(1);
    }

    public void Role3OnClick()
    {
        ReplaceRole(2);
        CharacterShowManager.Instance.ReplaceRole(2);
    }

    public void Role4OnClick()
    {
        ReplaceRole(3);
        CharacterShowManager.Instance.ReplaceRole(3);
    }

    public void Role5OnClick()
    {
        ReplaceRole(4);
        CharacterShowManager.Instance.ReplaceRole(4);
    }

    public void OnCityPageClick()
    {
        BottomPage.Instance.ShowCityPage(true);
    }

    public void UpgradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        UIManager.Instance.ShowPanel(PanelType.RoleUpgradePanel);
        HandPanel.Instance.Hide();
    }
}
