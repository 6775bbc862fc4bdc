using Newtonsoft.Json;

/// <summary>
/// 设置持久存储类
/// </summary>
public class PlayerSettingData : IJsonData<PlayerSettingData>
{
    public SettingDataParam settingData;

    public PlayerSettingData()
    {
        string json = InitData("PlayerSettingData", true, false);
        settingData = JsonConvert.DeserializeObject<SettingDataParam>(json);
    }

    //音乐开关
    public bool MusicState
    {
        get { return settingData.MusicOn; }
        set { settingData.MusicOn = value; }
    }

    //音效开关
    public bool SoundState
    {
        get { return settingData.SoundOn; }
        set { settingData.SoundOn = value; }
    }

    /// <summary>
    /// Null (the default) means no choice was made, and the device's own level is used.
    /// </summary>
    public DeviceQualityLevel QualityLevel
    {
        get { return settingData.QualityLevel; }
        set { settingData.QualityLevel = value; }
    }

    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(settingData));
    }
}
