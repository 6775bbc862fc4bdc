/*
 * Lets the player choose a nickname. SureOnClick trims and checks the input, stores it on
 * PlayerData, and sends a create request over HTTP while a wait panel is shown. The callback hides
 * the wait panel, asks RankPanel to refresh on success, shows a maintenance toast on failure, and
 * then closes the panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using MiniJSON;

public class NickNamePanel : BasePanel
{
    public TextMeshProUGUI userId;
    public TextMeshProUGUI errorTip;
    public InputField nickName;
    private string nickNameStr;

    public override void Init()
    {
        base.Init();
        // Shows "u" followed by 12 characters starting at index 10 of the user password, so the
        // password needs at least 22 characters or Substring throws.
        userId.text = "u" + SingletonBase<DeviceTool>.Instance.GetUserPassword().Substring(10, 12);
        errorTip.text = string.Empty;
        errorTip.gameObject.SetActive(true);
    }

    public override void Show()
    {
       base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        errorTip.text = string.Empty;
        nickNameStr = nickName.text;
        nickNameStr = nickNameStr.Trim();
        if (string.IsNullOrEmpty(nickNameStr))
        {
            errorTip.text = "昵称不能为空！";
            return;
        }
        // Length counts UTF-16 characters after trimming, so at most 7 letters, digits or CJK
        // characters pass.
        if (nickNameStr.Length > 7)
        {
            errorTip.text = "亲，昵称太长了！";
            return;
        }
        // Only ASCII letters, digits and characters from U+4E00 to U+9FBB match, so inner spaces
        // and punctuation are rejected.
        string pattern = @"^[A-Za-z0-9\u4e00-\u9fbb]+$";
        Regex r = new Regex(pattern);
        if (!r.IsMatch(nickNameStr))
        {
            errorTip.text = "昵称包含非法字符！";
            return;
        }
        if (BleakWordData.GetInstance().IsIllegal(nickNameStr))
        {
            errorTip.text = "昵称包含敏感词！";
            return;
        }
        SingletonBase<PlayerData>.Instance.NickName = nickNameStr;
        SendCreateRequest();
    }

    private void SendCreateRequest()
    {
        MonoSingletonBase<WaitForPanel>.Instance.Show();
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("type", 1);
        param.Add("packageName", SingletonBase<DeviceTool>.Instance.GetPackageName());
        param.Add("userMark", SingletonBase<DeviceTool>.Instance.GetUserId());
        param.Add("nickName", SingletonBase<PlayerData>.Instance.NickName);
        param.Add("headImage", SingletonBase<PlayerData>.Instance.CurRoleId);
        MonoSingletonBase<HttpTool>.Instance.Get("info", param, OnCreateFinished);
    }

    private void OnCreateFinished(string result)
    {
        MonoSingletonBase<WaitForPanel>.Instance.Hide();
        // A null result means no response; the panel stays open in this case.
        if (result == null)
        {
            MonoSingletonBase<PlatformSetting>.Instance.ShowToast("亲，服务器正在维护哦！");
            return;
        }
        //正常读写
        var dic = Json.Deserialize(result) as Dictionary<string, object>;
        // The response's error field is read as an int, and 0 means success.
        int status = System.Convert.ToInt32(dic["error"]);
        if (status == 0)
        {
            RankPanel.Instance.SendUpdateRequest();
        }
        else
        {
            MonoSingletonBase<PlatformSetting>.Instance.ShowToast("亲，服务器正在维护哦！");
        }
        // The panel closes through UIManager on both success and error responses.
        base.OnCloseClick();
    }
}
