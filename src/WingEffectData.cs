/// <summary>
/// 翅膀特效绑点表。Row ids run 1..n; each binds one effect prefab to a bone of the role model.
/// </summary>
public class WingEffectData : ConfigTable<WingEffectData, WingEffectData.Row>
{
    public class Row : ConfigRow
    {
        public string boneName;  //相对角色根节点的路径
        public string effectPrefabName;
        public int wingId;
    }

    public string GetBoneName(int id)
    {
        return Row(id).boneName;
    }

    public string GetEffectPrefabName(int id)
    {
        return Row(id).effectPrefabName;
    }

    public int GetWingId(int id)
    {
        return Row(id).wingId;
    }
}
