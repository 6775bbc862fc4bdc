using UnityEngine;

/// <summary>
/// 持久化数据基类: a store keeps its data as one JSON text in PlayerPrefs under its key.
/// </summary>
public abstract class IJsonData<T> : SingletonBase<T> where T : new()
{
    private string saveKey;
    private bool isEncrypt;

    /// <summary>
    /// Returns the JSON saved under key, or "{}" when nothing is saved yet, so that the store
    /// deserializes its default object. With isEncrypt the text is kept DES-encoded with
    /// DeviceTool, keyed by the device's user password. The last flag is false at every caller and
    /// changes nothing here.
    /// </summary>
    protected string InitData(string key, bool isEncrypt, bool flag = false)
    {
        saveKey = key;
        this.isEncrypt = isEncrypt;
        string data = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(data))
        {
            return "{}";
        }
        return isEncrypt ? DeviceTool.Instance.DecryptDES(data, DeviceTool.Instance.GetUserPassword()) : data;
    }

    /// <summary>
    /// Keeps json under the key given to InitData, encoded the same way.
    /// </summary>
    public void SaveData(string json)
    {
        PlayerPrefs.SetString(saveKey, isEncrypt ? DeviceTool.Instance.EncryptDES(json, DeviceTool.Instance.GetUserPassword()) : json);
        PlayerPrefs.Save();
    }
}
