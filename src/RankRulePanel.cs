/*
 * Fills each tier row in itemList once at Init. It passes i + 1, so the first row shows DanData
 * index 1 rather than 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankRulePanel : BasePanel
{
    public List<DanItem> itemList = new List<DanItem>();
    
    public override void Init()
    {
        base.Init();

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Init(i + 1);
        }
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        this.OnCloseClick();
    }
}
