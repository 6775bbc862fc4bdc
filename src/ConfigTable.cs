using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 配置表基类。The rows come from the text asset Data/(table class name), a JSON array of row
/// objects, and are keyed by their id. JustInit loads them; the first getter loads them too when
/// JustInit was never called.
/// </summary>
public abstract class ConfigTable<T, TRow> : SingletonBase<T> where T : new() where TRow : ConfigRow
{
    private Dictionary<int, TRow> rows;

    public void JustInit()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
        List<TRow> list = JsonConvert.DeserializeObject<List<TRow>>(textAsset.text);
        rows = new Dictionary<int, TRow>();
        for (int i = 0; i < list.Count; i++)
        {
            rows.Add(list[i].id, list[i]);
        }
    }

    protected Dictionary<int, TRow> Rows
    {
        get
        {
            if (rows == null)
            {
                JustInit();
            }
            return rows;
        }
    }

    /// <summary>
    /// An id with no row throws KeyNotFoundException.
    /// </summary>
    protected TRow Row(int id)
    {
        return Rows[id];
    }

    /// <summary>
    /// 行数。Callers walk the ids 1..GetDataRow(), so those tables keep their ids contiguous.
    /// </summary>
    public int GetDataRow()
    {
        return Rows.Count;
    }
}
