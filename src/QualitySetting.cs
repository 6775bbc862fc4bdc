/*
 * Chooses a quality tier. Init rates the device by its system memory. CurDeviceQualityLevel uses
 * the level saved in settings and falls back to that device tier only when the setting is Null. If
 * Init has not run, the fallback is still Null.
 */
using UnityEngine;

/// <summary>
/// 画质：设置里选过画质就用设置的，否则按机器内存判断的档位
/// </summary>
public class QualitySetting : SingletonBase<QualitySetting>
{
    private DeviceQualityLevel deviceQualityLevel = DeviceQualityLevel.Null;

    public void Init()
    {
        int memorySize = SystemInfo.systemMemorySize;
        // systemMemorySize is in megabytes. For example, 4096 gives High, 3000 gives Middle and
        // 1500 gives Low.
        if (memorySize >= 4096)
        {
            deviceQualityLevel = DeviceQualityLevel.High;
        }
        else if (memorySize >= 2048)
        {
            deviceQualityLevel = DeviceQualityLevel.Middle;
        }
        else
        {
            deviceQualityLevel = DeviceQualityLevel.Low;
        }
    }

    public DeviceQualityLevel CurDeviceQualityLevel
    {
        get
        {
            DeviceQualityLevel level = SingletonBase<PlayerSettingData>.Instance.QualityLevel;
            return level != DeviceQualityLevel.Null ? level : deviceQualityLevel;
        }
    }

    public bool IsHighQuality
    {
        get { return CurDeviceQualityLevel == DeviceQualityLevel.High; }
    }

    public bool IsLowQuality
    {
        get { return CurDeviceQualityLevel == DeviceQualityLevel.Low; }
    }
}
