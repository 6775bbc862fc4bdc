using System.Collections.Generic;

/// <summary>
/// 段位表。Row ids run 1..n from the lowest tier up; score is the least score of the tier.
/// </summary>
public class DanData : ConfigTable<DanData, DanData.Row>
{
    public class Row : ConfigRow
    {
        public string name;
        public string spriteName;
        public int score;
    }

    /// <summary>
    /// The highest tier whose score is reached. The first tier starts at 0, so every score has one.
    /// </summary>
    public int GetDanIndex(int score)
    {
        int index = 1;
        for (int id = 1; id <= GetDataRow(); id++)
        {
            if (score >= Row(id).score)
            {
                index = id;
            }
        }
        return index;
    }

    public string GetSpriteName(int id)
    {
        return Row(id).spriteName;
    }

    public string GetName(int id)
    {
        return Row(id).name;
    }

    public int GetScore(int id)
    {
        return Row(id).score;
    }

    public List<int> GetIDList()
    {
        return new List<int>(Rows.Keys);
    }
}
