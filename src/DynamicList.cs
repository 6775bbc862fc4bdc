using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertical list of DynamicItems made from itemPrefab, one row per entry of the data provider and
/// reused between data sets. While UpdatePos is on, rows are put back on their slots every frame;
/// it is turned off while the rows play their entry animation.
/// </summary>
public class DynamicList : MonoBehaviour
{
    public DynamicItem itemPrefab;
    public RectTransform content;
    public float itemHeight = 130;
    public bool UpdatePos = true;

    private IList dataProvider;
    private List<DynamicItem> itemList = new List<DynamicItem>();

    /// <summary>
    /// null keeps the prefab or content set on the component.
    /// </summary>
    public void Init(DynamicItem itemPrefab, RectTransform content)
    {
        if (itemPrefab != null) { this.itemPrefab = itemPrefab; }
        if (content != null) { this.content = content; }
        this.itemPrefab.gameObject.SetActive(false);
    }

    public void SetDataProvider(IList dataProvider)
    {
        this.dataProvider = dataProvider;
        while (itemList.Count < dataProvider.Count)
        {
            itemList.Add(Instantiate(itemPrefab, content));
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            bool isShow = i < dataProvider.Count;
            itemList[i].gameObject.SetActive(isShow);
            if (isShow)
            {
                itemList[i].mData = dataProvider[i];
            }
        }
        content.sizeDelta = new Vector2(content.sizeDelta.x, itemHeight * dataProvider.Count);
        SetItemPos();
    }

    public void BeforPlayShow()
    {
        for (int i = 0; i < dataProvider.Count; i++)
        {
            itemList[i].BeforePlayShow();
        }
    }

    /// <summary>
    /// Rows start one after another, interval seconds apart.
    /// </summary>
    public void PlayShowAnim(float interval)
    {
        for (int i = 0; i < dataProvider.Count; i++)
        {
            itemList[i].PlayShowAnim(i * interval);
        }
    }

    private void LateUpdate()
    {
        if (UpdatePos && dataProvider != null)
        {
            SetItemPos();
        }
    }

    private void SetItemPos()
    {
        for (int i = 0; i < dataProvider.Count; i++)
        {
            itemList[i].transform.localPosition = new Vector3(0, -itemHeight * (i + 0.5f), 0);
        }
    }
}
