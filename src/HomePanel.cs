using UnityEngine;

/// <summary>
/// 主页面：顶部资源栏、底部导航栏和按 HomePageType 切换的各个页面。
/// Every page is initialised in Init, because other code reaches CityPage.Instance,
/// MainLinePage.Instance, EquipPage.Instance and the rest before their page is first shown.
/// </summary>
public class HomePanel : BasePanel
{
    public static HomePanel Instance;

    public TopPage topPage;
    public BottomPage bottomPage;
    public TaskPage taskPage;
    public CityPage cityPage;
    public MainPage mainPage;
    public RolePage rolePage;
    public EquipPage equipPage;

    private HomePageType curPageType = HomePageType.MainPage;
    private BasePage curPage;

    public override void Init()
    {
        base.Init();
        Instance = this;

        topPage.Init();
        bottomPage.Init();
        // BasePage.Init leaves each page hidden; ShowPage shows one at a time.
        taskPage.Init();
        cityPage.Init();
        mainPage.Init();
        rolePage.Init();
        equipPage.Init();
    }

    /// <summary>
    /// Every time the panel opens (start of the game, back from a run) it opens on the main page.
    /// </summary>
    public override void Show()
    {
        base.Show();
        ShowTopBottom();
        ShowPage(HomePageType.MainPage);
    }

    public HomePageType GetCurHomePageType()
    {
        return curPageType;
    }

    /// <summary>
    /// Hides the page shown before and shows the new one. The current type is set before the city,
    /// the characters and the page effects follow, since CityPage.SetCityIndex reads it.
    /// </summary>
    public void ShowPage(HomePageType pageType)
    {
        BasePage page = GetPage(pageType);
        if (curPage != null && curPage != page)
        {
            curPage.Hide();
        }
        curPageType = pageType;
        curPage = page;
        page.Show();

        MonoSingletonBase<CityController>.Instance.ShowPage(pageType);
        MonoSingletonBase<CharacterShowManager>.Instance.ShowPage(pageType);
        MonoSingletonBase<PSController>.Instance.ShowPage(pageType);
    }

    private BasePage GetPage(HomePageType pageType)
    {
        switch (pageType)
        {
            case HomePageType.TaskPage:
                return taskPage;
            case HomePageType.CityPage:
                return cityPage;
            case HomePageType.RolePage:
                return rolePage;
            case HomePageType.EquipPage:
                return equipPage;
            default:
                return mainPage;
        }
    }

    /// <summary>
    /// 建筑升级演出时隐藏顶部和底部栏
    /// </summary>
    public void HideTopBottom()
    {
        topPage.Hide();
        bottomPage.Hide();
    }

    public void ShowTopBottom()
    {
        topPage.Show();
        bottomPage.Show();
    }
}
