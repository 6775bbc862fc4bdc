/*
 * Player settings serialized as JSON; the quality level is stored as its enum name rather than a
 * number.
 */
using UnityEngine; 
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


public class SettingDataParam
{
    [JsonConverter(typeof(StringEnumConverter))]
    public DeviceQualityLevel QualityLevel; //图像质量
    public bool SoundOn=true; //开关音效
    public bool MusicOn=true; //开关音乐
    public float SoundVolume = 100;//音效大小 
    public float MusicVolume  =100;//音效大小 
}
