using System.Collections.Generic;

/// <summary>
/// 角色表。Row id is the role id (PlayerData.CurRoleId); role n is unlocked by city n.
/// </summary>
public class ModelData : ConfigTable<ModelData, ModelData.Row>
{
    public class Row : ConfigRow
    {
        public string name;
        public string prefabName;  //模型池里的名字
        public string nameImg;
        public string[] roleEffect;  //觉醒加成，RoleEffectType的名字
        public List<int> roleUpgradeType;  //角色页显示的加成栏位
    }

    public string GetName(int id)
    {
        return Row(id).name;
    }

    public string GetPrefabName(int id)
    {
        return Row(id).prefabName;
    }

    public string GetNameImg(int id)
    {
        return Row(id).nameImg;
    }

    /// <summary>
    /// This returns the row's own array. Editing it changes the table.
    /// </summary>
    public string[] GetRoleEffectArr(int id)
    {
        return Row(id).roleEffect;
    }

    /// <summary>
    /// This returns the row's own list. Editing it changes the table.
    /// </summary>
    public List<int> GetRoleUpgradeType(int id)
    {
        return Row(id).roleUpgradeType;
    }
}
