/*
 * Loads the weekly sign-in record from JSON through InitData when the object is built. SaveData
 * writes signWeekDataParam back as JSON.
 */
using Newtonsoft.Json;

/// <summary>
/// 签到持久存储类
/// </summary>
public class PlayerSignWeekData : IJsonData<PlayerSignWeekData>
{
    public SignWeekDataParam signWeekDataParam;

    public PlayerSignWeekData()
    {
        string json = InitData("PlayerSignWeekData", true, false);
        signWeekDataParam = JsonConvert.DeserializeObject<SignWeekDataParam>(json);
    }

    public void SaveData()
    {
        SaveData(JsonConvert.SerializeObject(signWeekDataParam));
    }
}
