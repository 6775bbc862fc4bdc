/*
 * Holds character display configurations for the home, equipment and city screens plus one per
 * role, as an editor-made asset; the static instance loads that asset from Resources the first
 * time it is read and reuses it afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "PlayerData/Create PlayerPosData")]
public class PlayerPosData : ScriptableObject
{
    /// <summary>
    /// 单例
    /// </summary>
    private static PlayerPosData _instance;

    /// <summary>
    /// 主页配置
    /// </summary>
    public ShowCharacterConfigure homeConfig;

    /// <summary>
    /// 装备配置
    /// </summary>
    public ShowCharacterConfigure equipConfig;

    /// <summary>
    /// 城市配置
    /// </summary>
    public ShowCharacterConfigure cityConfig;

    /// <summary>
    /// 角色配置
    /// </summary>
    public List<ShowCharacterConfigure> roleConfigList = new List<ShowCharacterConfigure>();

    /// <summary>
    /// 实例化
    /// </summary>
    public static PlayerPosData Instance
    {
        get {
            if (_instance == null)
            {
                // The path is relative to a Resources folder; if no asset is found, Load returns
                // null, so the next read tries again.
                _instance = Resources.Load<PlayerPosData>("Config/Player Pos Data");
            }
            return _instance;
        }
    }

    public ShowCharacterConfigure GetRoleConfig(int index)
    {
        // The index is zero-based; an index outside the list throws ArgumentOutOfRangeException.
        return roleConfigList[index];
    }
}
