/// <summary>
/// 配置表的一行。id is the row key, 1-based unless the table says otherwise.
/// </summary>
public class ConfigRow
{
    public int id;
}
