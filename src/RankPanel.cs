/*
 * Shows the ranking board, its status views and the player's own rank, fetched over HTTP in two
 * chained requests. Show first checks the network. If it is reachable, SendUpdateRequest posts the
 * player's score record, and only an error code of 0 in that reply leads to SendTopRequest.
 * OnTopFinished turns the "ranks" array into UserData objects for the dynamic list, swaps the
 * waiting view for the rank view, and fills the player's own row from "self". Until a successful
 * ranking reply arrives, the waiting container stays active, showing either its reconnect part or
 * its disconnect part.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;

public class RankPanel : BasePanel
{
    /// <summary>
    /// Assigned in Init, so it stays null until this panel has been initialised.
    /// </summary>
    public static RankPanel Instance;

    public GameObject RankContent;
    public GameObject NetContent;
    public GameObject ReconnectContent;
    public GameObject DisconnectContent;

    public TextMeshProUGUI rankText;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI nextScoreText;
    public TextMeshProUGUI descText;

    public Image myRankIcon;
    public Text nameText;
    public Image danImage;
    public Image nextDanImage;

    public DynamicList dynamicList;

    private UserData selfUserData;
    private List<UserData> userDataList = new List<UserData>();

    /// <summary>
    /// SetSelfRank replaces the letter N with the next tier's name; the run of spaces is left as it
    /// is.
    /// </summary>
    private string descStr = "积分达到                   分晋升为N段位";
    
    public override void Init()
    {
        base.Init();
        Instance = this;
        
        // The panel starts in the waiting view with the reconnect part shown, so no rank content
        // shows before data arrives.
        ShowNetContent();
        ShowReconnect();
        // The list gets its data later, through SetDataProvider in OnTopFinished.
        dynamicList.Init(null, null);
    }

    public override void Show()
    {
        base.Show();

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Rank);
        CheckNetworkReachabe();
    }
    
    //查看网络是否可用
    private void CheckNetworkReachabe()
    {
        // When the network is unreachable, no request is sent and the waiting view switches to its
        // disconnect part.
        if (SingletonBase<DeviceTool>.Instance.IsNetworkReachabe() == true)
        {
            ShowNetContent();
            ShowReconnect();
            SendUpdateRequest();
        }
        else
        {
            ShowNetContent();
            ShowDisconnect();
        }
    }

    //有网络界面
    private void ShowNetContent()
    {
        // ShowNetContent and HideNetContent set the two containers to opposite states, so one of
        // them is active at a time.
        RankContent.SetActive(false);
        NetContent.SetActive(true);
    }
    
    //关闭网络界面
    private void HideNetContent()
    { 
        RankContent.SetActive(true);
        NetContent.SetActive(false);
    }
    
    //显示重新连接界面
    private void ShowReconnect()
    {
        ReconnectContent.SetActive(true);
        DisconnectContent.SetActive(false);
    }
    
    //显示未联网界面
    private void ShowDisconnect()
    {
        ReconnectContent.SetActive(false);
        DisconnectContent.SetActive(true);
    }
    
    //设置自己的排名
    private void SetSelfRank()
    {
        nameText.text = selfUserData.nickName;
        scoreText.text = selfUserData.achievement.ToString();
        
        // A serial of -1 marks a player who is not on the board; the label then reads as unranked.
        if (selfUserData.serial == -1)
        {
            rankText.text = "未上榜";
        }
        else
        {
            rankText.text = selfUserData.serial.ToString();
        }

        // Both tier images come from the player's achievement score, not from the board position.
        int danIndex = SingletonBase<DanData>.Instance.GetDanIndex(selfUserData.achievement);
        string iconName = SingletonBase<DanData>.Instance.GetSpriteName(danIndex);
        danImage.sprite =  MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        danImage.SetNativeSize();

        // The next tier is capped at index 6, so a player at index 6 or higher sees their own tier
        // as the target. For example, index 3 gives 4, and index 6 gives 6.
        int nextDanIndex = danIndex >= 6 ? danIndex : danIndex + 1;
        string nexticonName = SingletonBase<DanData>.Instance.GetSpriteName(nextDanIndex);
        nextDanImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, nexticonName);
        nextDanImage.SetNativeSize();
        
        nextScoreText.text = SingletonBase<DanData>.Instance.GetScore(nextDanIndex).ToString();
        descText.text = descStr.Replace("N", SingletonBase<DanData>.Instance.GetName(nextDanIndex));

        // Only positions 1 to 3 get a medal sprite instead of the number text. Every other value,
        // including -1, hides the medal and shows rankText.
        if (selfUserData.serial > 3 || selfUserData.serial < 1)
        {
            myRankIcon.gameObject.SetActive(false);
            rankText.gameObject.SetActive(true);
        }
        else
        {
            // The starting value is always overwritten, because this branch is only reached for
            // serials 1, 2 and 3.
            string iconBgName = "icon-diyi";
            switch (selfUserData.serial)
            {
                case 1:
                    iconBgName = "icon-diyi";
                    break;
                case 2:
                    iconBgName = "icon-dier";
                    break;
                case 3:
                    iconBgName = "icon-disan";
                    break;
            }
            myRankIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconBgName);
            myRankIcon.SetNativeSize();
            myRankIcon.gameObject.SetActive(true);
            rankText.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// The board is requested only after this score request succeeds; see OnUpdateFinished.
    /// </summary>
    public void SendUpdateRequest()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("packageName", SingletonBase<DeviceTool>.Instance.GetPackageName());
        args.Add("userMark", SingletonBase<DeviceTool>.Instance.GetUserId());
        args.Add("score", SingletonBase<PlayerData>.Instance.ScoreRecord);
        MonoSingletonBase<HttpTool>.Instance.Get("score", args, OnUpdateFinished);
    }

    /// <summary>
    /// Asks for the first page of 30 entries with type 4.
    /// </summary>
    public void SendTopRequest()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("packageName", SingletonBase<DeviceTool>.Instance.GetPackageName());
        args.Add("userMark", SingletonBase<DeviceTool>.Instance.GetUserId());
        args.Add("type", 4);
        args.Add("page", 1);
        args.Add("pageSize", 30);
        MonoSingletonBase<HttpTool>.Instance.Get("rank", args, OnTopFinished);
    }

    private void OnUpdateFinished(string result)
    {
        // When the parsed reply is not a JSON object, the cast gives null, and reading "error"
        // inside the try then throws.
        Dictionary<string, object> jsonResult = MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
        try
        {
            // A missing key, or a value that is not a number, throws here. The exception is only
            // logged, and the panel stays in the waiting view.
            int byState = System.Convert.ToInt32(jsonResult["error"]);
            if (byState == 0)
            {
                SendTopRequest();
            }
            else if (byState == 10006)
            {
                // Code 10006 opens the nickname panel, and this panel stays in its waiting view.
                UIManager.Instance.ShowPanel(PanelType.NickNamePanel);
            }
            else
            {
                // Any other nonzero code shows the reconnect part so the player can retry.
                ShowReconnect();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
      
    }
    
    private void OnTopFinished(string result)
    {
        Dictionary<string, object> jsonResult = MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
        try
        {
            int byState = System.Convert.ToInt32(jsonResult["error"]);
            if (byState == 0)
            {
                // The view switches before the entries are parsed, so a failure later in this
                // block leaves the rank view showing.
                HideNetContent();
                
                List<object> tempList = jsonResult["ranks"] as List<object>;
                // The list is cleared so that repeated Show calls replace the entries instead of
                // adding to them.
                userDataList.Clear();
                for (int i = 0; i < tempList.Count; i++)
                {
                    // Each entry is written back to JSON by MiniJSON and read by Json.NET into
                    // UserData, matching fields by name.
                    UserData temp = JsonConvert.DeserializeObject<UserData>(MiniJSON.Json.Serialize(tempList[i]));
                    userDataList.Add(temp);
                }
                
                dynamicList.SetDataProvider(userDataList);
                dynamicList.BeforPlayShow();
                // Unity cannot start a coroutine on an inactive object, so the animation is
                // skipped when the panel is hidden.
                if (gameObject.activeSelf)
                {
                    StartCoroutine(PlayShowAnim());
                }

                // A missing "self" throws here after the list is already shown, which leads to the
                // maintenance toast.
                selfUserData = JsonConvert.DeserializeObject<UserData>(MiniJSON.Json.Serialize(jsonResult["self"]));
                SetSelfRank();
            }
            else
            {
                // A nonzero code leaves the panel in its waiting view and only shows a toast.
                MonoSingletonBase<PlatformSetting>.Instance.ShowToast("亲，服务器正在维护哦！");
            }
        }
        catch (System.Exception e)
        {
            MonoSingletonBase<PlatformSetting>.Instance.ShowToast("亲，服务器正在维护哦！");
            Debug.LogError(e.Message);
        }
    }

    private IEnumerator PlayShowAnim()
    {
        yield return new WaitForSeconds(0.1f);
        // Position updates are paused while the entries animate in and resumed 1.05 s later, about
        // 1.15 s after the coroutine starts.
        dynamicList.UpdatePos = false;
        dynamicList.PlayShowAnim(0.1f);
        yield return new WaitForSeconds(1.05f);
        dynamicList.UpdatePos = true;
    }
    
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        this.OnCloseClick();
    }

    public void RuleOnClick()
    {
        //弹出排行榜的规则
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.RankRulePanel);
    }

    public void ReconnectOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The reconnect part is shown first, then the same network check as Show runs again.
        ShowReconnect();
        CheckNetworkReachabe();
    }
}

/// <summary>
/// One board entry parsed from JSON. Serial is the position, with -1 for unranked, and achievement
/// is the score shown.
/// </summary>
public class UserData
{
    public int achievement;
    public int headImage;
    public string nickName;
    public int serial;
}
