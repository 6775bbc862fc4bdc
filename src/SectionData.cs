/// <summary>
/// 路段表。Row ids run 1..n. A row with a type string is skipped; start/end scene and speed are
/// SceneType and SpeedType names (both scenes Null makes a fly section); itemId is the sectionId,
/// the key of the section's group in GroupData.
/// </summary>
public class SectionData : ConfigTable<SectionData, SectionData.Row>
{
    public class Row : ConfigRow
    {
        public string type;
        public string startSceneType;
        public string endSceneType;
        public string speedType;
        public bool hasTurnDoor;
        public bool hasCheckPoint;
        public int itemId;
    }

    public string GetTypeStr(int id)
    {
        return Row(id).type;
    }

    public string GetStartSceneType(int id)
    {
        return Row(id).startSceneType;
    }

    public string GetEndSceneType(int id)
    {
        return Row(id).endSceneType;
    }

    public string GetSpeedType(int id)
    {
        return Row(id).speedType;
    }

    public bool GetHasTurnDoor(int id)
    {
        return Row(id).hasTurnDoor;
    }

    public bool GetHasCheckPoint(int id)
    {
        return Row(id).hasCheckPoint;
    }

    public int GetItemId(int id)
    {
        return Row(id).itemId;
    }
}
