/// <summary>
/// 翅膀表。Row id is the wing id, 1-based like PlayerEquipData's wing list.
/// </summary>
public class EquipWingData : ConfigTable<EquipWingData, EquipWingData.Row>
{
    public class Row : ConfigRow
    {
        public string name;
        public string img;
        public string nameImg;
        public string desc;
        public int maxLevel;
        public int maxClip;
        public int cost;  //升级花费，乘以(等级+1)
        public string[] propType;  //加时的道具，PropType的名字
        public int propValue;  //加时秒数
        public int propUp;  //每级增加的秒数
        /// <summary>
        /// Callers must accept both lengths, one and two.
        /// </summary>
        public int[] planeId;  //联动的飞机，一个或两个
    }

    /// <summary>
    /// Every getter reads one field of Row(id), so an unknown id behaves as Row does for it.
    /// </summary>
    public int GetMaxLevel(int id)
    {
        return Row(id).maxLevel;
    }

    public int GetPropValue(int id)
    {
        return Row(id).propValue;
    }

    public int GetPropUp(int id)
    {
        return Row(id).propUp;
    }

    /// <summary>
    /// This returns the row's own array. Changes to it change the table.
    /// </summary>
    public int[] GetPlaneId(int id)
    {
        return Row(id).planeId;
    }

    public int GetCost(int id)
    {
        return Row(id).cost;
    }

    public int GetMaxClip(int id)
    {
        return Row(id).maxClip;
    }

    public string GetImg(int id)
    {
        return Row(id).img;
    }

    public string GetDesc(int id)
    {
        return Row(id).desc;
    }

    public string GetName(int id)
    {
        return Row(id).name;
    }

    public string GetNameImg(int id)
    {
        return Row(id).nameImg;
    }

    public string[] GetPropTypeArr(int id)
    {
        return Row(id).propType;
    }
}
