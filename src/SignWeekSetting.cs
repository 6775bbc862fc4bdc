/*
 * Sign-in configuration asset, loaded from Resources the first time Instance is read and cached
 * after that. Each entry pairs a week id with its list of daily rewards. GetSignWeekSettings
 * returns the list of the first entry whose id matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 周签到配置
/// </summary>
[CreateAssetMenu(fileName = "SignWeekSetting", menuName = "PlayerData/Create SignWeekSetting", order = 1)]
public class SignWeekSetting : ScriptableObject
{
    private static SignWeekSetting _instance;

    public static SignWeekSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                // Stays null if no asset is at Config/SignWeekSetting, and each later read tries
                // to load it again.
                _instance = Resources.Load<SignWeekSetting>("Config/SignWeekSetting");
            }

            return _instance;
        }
    }

    [Header("周列表 - Week周id | 七天的奖励")]
    public List<SignWeekSettingStructList> signWeekSettingStructLists = new List<SignWeekSettingStructList>();

    /// <summary>
    /// 某周七天的奖励；null when no entry has the week id.
    /// </summary>
    public List<SignWeekSettingStruct> GetSignWeekSettings(int weekId)
    {
        // The search returns the first match, so a later entry with the same week id is never
        // used. Entries can be in any order.
        for (int i = 0; i < signWeekSettingStructLists.Count; i++)
        {
            if (signWeekSettingStructLists[i].week == weekId)
            {
                return signWeekSettingStructLists[i].signWeekSettingStructs;
            }
        }

        return null;
    }
}
