/*
 * Moves the city container between city positions with DOTween tweens, for both home-page switches
 * and next/previous paging. The shared index, kept within 0 to 3, decides which city position
 * CityPosData returns and is passed on to CityPage. Each paged move also swings the clouds apart
 * and back. Every tween finishing on a city position calls MoveEndCallback, which hands control to
 * CityPage and BuildingManager.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class CityController : MonoSingletonBase<CityController>
{
    public Transform cityContainer;
    public Transform tvTran;
    public Transform cloudTran;
    public Transform roleTran;
    public Transform equipTran;
    public Transform leftTran;
    public Transform rightTran;
    private Sequence sequence;
    /// <summary>
    /// X offset applied to every container position; ShowPage sets it and SetToCur reuses it, so it
    /// persists across calls.
    /// </summary>
    private float posX;
    private int index = 0;
    private Vector3 pos;
    /// <summary>
    /// Set through ShowMaxCity; ShowPage reads it to target the highest unlocked city instead of
    /// the current one.
    /// </summary>
    private bool isShowMaxCity = false;
    public override void Init()
    {      
        if(cloudTran != null)
        {
            leftTran = cloudTran.Find("Left");
            rightTran = cloudTran.Find("Right");
        }
        SetToCur();
    }
    /// <summary>
    /// 显示城市
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        BuildingManager.Instance.RefreshMonster();
    }
    /// <summary>
    /// 隐藏城市
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void ShowMaxCity(bool isShow)
    {
        isShowMaxCity = isShow;
    }
    public void ShowPage(HomePageType pageType)
    {
        // Role and equip pages push the container to x -1000 and hide the TV; every other page
        // uses x 0 and shows it.
        if (pageType == HomePageType.RolePage || pageType == HomePageType.EquipPage)
        {
            posX = -1000;
            tvTran.gameObject.SetActive(false);
            roleTran.gameObject.SetActive(pageType == HomePageType.RolePage);
            equipTran.gameObject.SetActive(pageType == HomePageType.EquipPage);
        }
        else
        {
            posX = 0f;
            tvTran.gameObject.SetActive(true);
            roleTran.gameObject.SetActive(false);
            equipTran.gameObject.SetActive(false);
        }
        if (pageType == HomePageType.CityPage)
        {
            pos = cityContainer.localPosition;
            pos.x = posX;
            cityContainer.localPosition = pos;
            if (isShowMaxCity)
            {
                index = SingletonBase<PlayerData>.Instance.MaxCityIndex;
                // Capped to the last pageable city, so a MaxCityIndex of 5 still lands on index 3,
                // matching MoveToNext's bound.
                if (index > 3)
                {
                    index = 3;
                }
            }
            else
            {
                index = SingletonBase<PlayerData>.Instance.CurCityIndex;
            }
            pos = CityPosData.Instance.GetCityPagePos(index);
            pos.x = posX;
            // Killing first stops an earlier move from still running against the new one.
            cityContainer.DOKill();
            cityContainer.DOLocalMove(pos, 0.8f).SetEase(Ease.InOutQuad).OnComplete(MoveEndCallback);
            CityPage.Instance.SetCityIndex(index);

            tvTran.DOKill();
            // Pushes the TV 20 units along its forward axis; SetToCur later snaps it back to a
            // fixed local position.
            tvTran.DOMove(tvTran.position + tvTran.forward * 20f, 0.5f).SetEase(Ease.InOutQuad);
        }
        else
        {
            SetToCur();
        }    
    }
    /// <summary>
    /// Snaps, without animation, to the current city's main-page position and resets the TV, clouds
    /// and cloud halves, cancelling any running tweens on them.
    /// </summary>
    private void SetToCur()
    {
        index = SingletonBase<PlayerData>.Instance.CurCityIndex;
        cityContainer.DOKill();
        pos = CityPosData.Instance.GetMainPagePos(index);
        pos.x = posX;
        cityContainer.localPosition = pos;

        tvTran.DOKill();
        tvTran.localPosition = new Vector3(0f, 44.60f, 59f);

        cloudTran.DOKill();
        cloudTran.localPosition = CityPosData.Instance.GetCloudPos(index);
        sequence.Kill();
        leftTran.localPosition = Vector3.zero; 
        rightTran.localPosition = Vector3.zero;
    }
    public void MoveToNext(bool drag = true)
    {
        // Index 3 is the last city, so paging stops there; MoveToPre stops at 0.
        if(index >= 3)
        {
            return;
        }
        index++;
        cityContainer.DOKill();

        // Dragging uses the city-page layout positions; otherwise the main-page positions are
        // used.
        if (drag)
        {
            pos = CityPosData.Instance.GetCityPagePos(index);
        }
        else
        {
            pos = CityPosData.Instance.GetMainPagePos(index);
        }
       
        cityContainer.DOLocalMove(pos, 1f).OnComplete(MoveEndCallback);
        CityPage.Instance.SetCityIndex(index);

        CloudMove(index);
    }
    public void MoveToPre(bool drag = true)
    {
        if(index <= 0)
        {
            return;
        }
        index--;
        cityContainer.DOKill();
        if (drag)
        {
            pos = CityPosData.Instance.GetCityPagePos(index);
        }
        else
        {
            pos = CityPosData.Instance.GetMainPagePos(index);
        }
      
        cityContainer.DOLocalMove(pos, 1f).OnComplete(MoveEndCallback);
        CityPage.Instance.SetCityIndex(index);

        CloudMove(index);
    } 
    private void MoveEndCallback()
    {
        CityPage.Instance.ScaleShow(true);
        BuildingManager.Instance.CityMoveEndCallBack();
    }
    /// <summary>
    /// 云朵左右摆动
    /// </summary>
    /// <param name="cityIndex"></param>
    private void CloudMove(int cityIndex)
    {
        cloudTran.DOKill();
        cloudTran.DOLocalMove(CityPosData.Instance.GetCloudPos(cityIndex), 1f);

        sequence.Kill();
        sequence = DOTween.Sequence();
        sequence.AppendCallback(CloudMoveOut);
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(CloudMoveIn);
    }
    private void CloudMoveOut()
    {
        leftTran.DOLocalMoveX(20f, 0.5f);
        rightTran.DOLocalMoveX(-20f, 0.5f);
    }
    private void CloudMoveIn()
    {
        leftTran.DOLocalMoveX(0f, 0.5f);
        rightTran.DOLocalMoveX(0f, 0.5f);
    }
    
}
