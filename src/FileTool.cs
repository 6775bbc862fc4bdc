using System.IO;
using UnityEngine;

/// <summary>
/// 文件工具: a bare file name lives under Application.persistentDataPath; a rooted path is used as
/// given.
/// </summary>
public static class FileTool
{
    static string GetPath(string fileName)
    {
        return Path.IsPathRooted(fileName) ? fileName : Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// Returns an empty string when the file does not exist.
    /// </summary>
    public static string ReadFile(string fileName)
    {
        string path = GetPath(fileName);
        return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }

    public static void createORwriteFile(string fileName, string data)
    {
        string path = GetPath(fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data);
    }
}
