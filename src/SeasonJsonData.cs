/*
 * Reads and writes a raw JSON string in a file named SeasonJsonData through FileTool, without
 * parsing it.
 */
using Newtonsoft.Json;
using UnityEngine;
 
/// <summary>
/// 临时数据 反正整个游戏中的数据
/// Game模块使用
/// </summary>
public class SeasonJsonData : IJsonData<SeasonJsonData>
{
    private string fileName = string.Empty;
    
    public SeasonJsonData()
    { 
        fileName = $"SeasonJsonData"; 
    }
    
    public string GetJsonData()
    {
        return FileTool.ReadFile(fileName);
    }

    public void SetJsonData(string data)
    {
        FileTool.createORwriteFile(fileName,data);
    }
}
