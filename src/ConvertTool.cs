using System;

/// <summary>
/// 转换工具
/// </summary>
public static class ConvertTool
{
    /// <summary>
    /// Splits str at separator and converts each part to T: "3|5" with '|' gives {3, 5}, and a
    /// string without the separator gives one element.
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string str, char separator)
    {
        string[] parts = str.Split(separator);
        T[] result = new T[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            result[i] = (T)Convert.ChangeType(parts[i], typeof(T));
        }
        return result;
    }
}
