/*
 * Static helpers for layers, id encoding, screen shape, time and count formatting, and JSON
 * cloning.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public class Util
{
    /// <summary>
    /// 修改节点和子节点的层级
    /// </summary>
    public static void ChangeLayer(Transform parentTran, int layer, bool isChild = true)
    {
        parentTran.gameObject.layer = layer;
        if (!isChild)
        {
            return;
        }

        for (int i = 0; i < parentTran.childCount; i++)
        {
            // Recursive calls use the default isChild, so isChild false skips all descendants, and
            // true reaches every level.
            ChangeLayer(parentTran.GetChild(i), layer);
        }
    }
    /// <summary>
    /// 根据模型下标获取模型ID
    /// </summary>
    /// <param name="modelIndex"></param>
    /// <returns></returns>
    public static int GetModelId(int modelIndex)
    {
        // Index 3 gives 301. GetModelIndex(301) gives back 3, and GetModelLevel takes the last
        // digit, so 305 gives 5.
        return modelIndex * 100 + 1;
    }
    /// <summary>
    /// 根据模型ID获取模型下标
    /// </summary>
    /// <param name="modelId"></param>
    /// <returns></returns>
    public static int GetModelIndex(int modelId)
    {
        return modelId / 100;
    }
    public static int GetModelLevel(int modelId)
    {
        return modelId % 10;
    }

    /// <summary>
    /// 根据城市索引，建筑索引，建筑等级，获得建筑ID
    /// </summary>
    /// <param name="cityIndex"></param>
    /// <param name="buildingIndex"></param>
    /// <param name="buildingLevel"></param>
    /// <returns></returns>
    public static int GetBuildingId(int cityIndex, int buildingIndex, int buildingLevel)
    {
        // City 0, building 2, level 1 gives 100 + 20 + 2 = 122.
        return (cityIndex + 1) * 100 + buildingIndex * 10 + buildingLevel+1;
    }

    /// <summary>
    /// 判断是否是全面屏
    /// </summary>
    /// <returns></returns>
    public static bool GetIsLongScreen()
    {
        // For example, 1080x2340 gives about 2.17, which is true. 1080x1920 gives about 1.778,
        // which is false.
        if(Screen.height * 1f / Screen.width > 1.78f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取当前刘海的高度
    /// </summary>
    /// <returns></returns>
    public static float GetScreenNotch()
    {
        float maxRate = 16 / 9f;
        float rate = Screen.height * 1f / Screen.width * 1f;

        // Returns a fixed 80 for any screen taller than 16:9 that is at least 720 wide. Any other
        // screen gets 0.
        if (rate>maxRate && Screen.width >= 720) //不支持横屏
        {
            return  80f  ;      
        }
        return 0 ;
    }
    
    /// <summary>
    /// 时间转时分秒格式
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string TimeFormatString(int second)
    {
        // For example, 3725 gives 01:02:05. Hours are not wrapped, so 360000 seconds gives
        // "100:00:00".
        int h = second / 3600;
        int m = (second % 3600) / 60;
        int s = (second % 3600) % 60;
        string hour = h.ToString().PadLeft(2,'0');
        string min = m.ToString().PadLeft(2, '0');
        string sec = s.ToString().PadLeft(2, '0');
        return string.Format("{0}:{1}:{2}",hour,min,sec);
    }


    public static void DebugObject(object obj)
    {
    }


    public static string GetGameCountFormat(int gameCount)
    {
        // Counts 0 to 5 are returned as-is. 6 to 10 and 11 or more fall into fixed buckets.
        if (gameCount<6)
        {
            return gameCount.ToString();
        }
        if (gameCount<11)
        {
            return "6-10";
        }
        return "11+";
    }

    public static T DeepCloneObject<T>(object obj)
    {
        // The copy is a Json.NET round trip, so only what Json.NET serializes carries over.
        string str = JsonConvert.SerializeObject(obj);
        return JsonConvert.DeserializeObject<T>(str);
    }
}
