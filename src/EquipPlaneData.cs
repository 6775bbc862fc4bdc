/// <summary>
/// 飞机表。Row id is the plane id, 1-based like PlayerEquipData's plane list.
/// </summary>
public class EquipPlaneData : ConfigTable<EquipPlaneData, EquipPlaneData.Row>
{
    public class Row : ConfigRow
    {
        public string name;
        public string img;
        public string nameImg;
        public string desc;
        public string prefabName;
        public int maxLevel;
        public int maxClip;
        /// <summary>
        /// The note's rule worked through: a cost of 200 at level 2 gives 600.
        /// </summary>
        public int cost;  //升级花费，乘以(等级+1)
        public string[] propType;  //加时的道具，PropType的名字
        public int propValue;  //加时秒数
        public int propUp;  //每级增加的秒数
        public int wingId;  //联动的翅膀
        public string linkEffect;
        public int linkEffectValue;  //联动时增加的积分倍数
    }

    /// <summary>
    /// Every getter here reads one field of Row(id), so an unknown id behaves as Row does for it.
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

    public int GetWingId(int id)
    {
        return Row(id).wingId;
    }

    public int GetCost(int id)
    {
        return Row(id).cost;
    }

    public int GetLinkEffectValue(int id)
    {
        return Row(id).linkEffectValue;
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

    public string GetLinkEffect(int id)
    {
        return Row(id).linkEffect;
    }

    public string GetNameImg(int id)
    {
        return Row(id).nameImg;
    }

    public string GetPrefabName(int id)
    {
        return Row(id).prefabName;
    }

    /// <summary>
    /// This returns the row's own array, so editing it changes the table for every later caller.
    /// </summary>
    public string[] GetPropTypeArr(int id)
    {
        return Row(id).propType;
    }
}
