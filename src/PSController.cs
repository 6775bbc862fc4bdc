/*
 * Toggles the home screen's particle-effect objects. Show and Hide switch the whole controller
 * object on or off. ShowPage keeps only the chosen page's background and underline effects and
 * turns off both platform rings, while ShowPlatformPS turns the rings back on. Calling ShowPage
 * after ShowPlatformPS hides the rings again, so call order matters.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主页粒子特效控制器
/// 使用这个类中的方法对主页角色月台下方的光圈进行播放控制
/// </summary>
public class PSController : MonoSingletonBase<PSController>
{
    [Tooltip("月台外围光圈")]
    public GameObject platformPS;
    [Tooltip("月台底部光圈")]
    public GameObject platformBottomPS;
    [Tooltip("角色界面光圈")]
    public GameObject roleBgPS;
    [Tooltip("装备界面光圈")]
    public GameObject equipBgPS;
    [Tooltip("角色界面下滑线")]
    public GameObject roleSelectPS;
    [Tooltip("装备界面下滑线")]
    public GameObject equipSelectPS;

    public override void Init()
    {
    }


    /// <summary>
    /// 显示光影
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏光影
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 依据pageType显示光影
    /// </summary>
    /// <param name="pageType"></param>
    public void ShowPage(HomePageType pageType)
    {
        // Each pair is set from the same comparison, so at most one page's objects stay active,
        // and any other page type turns off both.
        roleSelectPS.SetActive(pageType == HomePageType.RolePage);
        equipSelectPS.SetActive(pageType == HomePageType.EquipPage);

        roleBgPS.SetActive(pageType == HomePageType.RolePage);
        equipBgPS.SetActive(pageType == HomePageType.EquipPage);
        platformPS.SetActive(false);
        platformBottomPS.SetActive(false);
    }

    /// <summary>
    /// 展示月台底部光圈
    /// </summary>
    public void ShowPlatformPS()
    {
        platformPS.SetActive(true);
        platformBottomPS.SetActive(true);
    }
}
