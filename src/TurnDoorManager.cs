/*
 * Chooses which scene a turn door leads to. Init builds the candidate city list from the player's
 * game count and highest unlocked city index. GetSceneType first decides whether to send the
 * player to SkyCity, setting the sky treasure type, and otherwise picks a random candidate for
 * single-lane doors or City for others.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurnDoorManager : SingletonBase<TurnDoorManager>
{
    private List<SceneType> sceneList = new List<SceneType>();

    public void Init()
    {
        // The list is rebuilt on each call, so it reflects the current counters; before Init runs
        // it stays empty.
        sceneList.Clear();
        int gc = SingletonBase<PlayerData>.Instance.GameCount;
        if (gc >= 2)
        {
            sceneList.Add(SceneType.City2);
        }
        if (gc >= 7)
        {
            sceneList.Add(SceneType.City3);
        }
        if (gc >= 10)
        {
            sceneList.Add(SceneType.City4);
        }
        if (gc >= 15)
        {
            sceneList.Add(SceneType.City5);
        }
        // Adds scene types with values 1 to 4 up to MaxCityIndex, skipping any already present.
        // For example, GameCount 8 gives [City2, City3], and MaxCityIndex 2 then appends the types
        // valued 1 and 2 that are not yet in the list.
        for (int i = 1; i < 5; i++)
        {
            SceneType t = (SceneType)i;
            if (i <= SingletonBase<PlayerData>.Instance.MaxCityIndex)
            {
                if (sceneList.Contains(t))
                {
                    continue;
                }
                sceneList.Add(t);
            }
        }
    }

    public SceneType GetSceneType(bool isSingleLane)
    {
        SceneType t = SceneType.City;

        bool isNotEquipUpgrade = !SingletonBase<PlayerGuideData>.Instance.IsEquipUpgrade;
        // First SkyCity visit: if the equipment-upgrade guide is not done and no sky game has been
        // played, SkyCity is chosen, always with an EquipBox.
        if (isNotEquipUpgrade && SingletonBase<PlayerData>.Instance.SkyGameCount == 0)
        {
            t = SceneType.SkyCity;
            SingletonBase<GameData>.Instance.SkyTreasureType = TreasureType.EquipBox;
            return t;
        }

        // The door threshold grows with sky visits but is capped: with SkyCount 5, c is 3, so
        // DoorCount must reach 5. The counters are read here and never updated.
        int c = Mathf.Min(SingletonBase<PlayerData>.Instance.SkyCount, 3);
        if (isNotEquipUpgrade && SingletonBase<PlayerData>.Instance.DoorCount >= c + 2)
        {
            t = SceneType.SkyCity;
            if (SingletonBase<PlayerData>.Instance.MaxCityIndex < 2)
            {
                SingletonBase<GameData>.Instance.SkyTreasureType = TreasureType.EquipBox;
            }
            else
            {
                // Random.Range with ints excludes 10, so values 0–4 out of 0–9 give a 50% chance
                // of EquipBox.
                if (Random.Range(0, 10) < 5)
                {
                    SingletonBase<GameData>.Instance.SkyTreasureType = TreasureType.EquipBox;
                }
                else
                {
                    SingletonBase<GameData>.Instance.SkyTreasureType = TreasureType.RoleEffectBox;
                }
                
            }            
        }
        else
        {
            if (isSingleLane)
            {
                t = GetRandomSceneType();
            }
            else
            {
                t = SceneType.City;
            }
        }

        return t;
    }

    private SceneType GetRandomSceneType()
    {
        int count = sceneList.Count;
        if (count > 0)
        {
            return sceneList[Random.Range(0, count)];
        }
        // With no candidates, Null is returned.
        return SceneType.Null;
    }
}
