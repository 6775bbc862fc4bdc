/*
 * Loads shop purchase records from JSON, then adds an empty ShopGiftData for each id in
 * ShopSettingData that has none, so configured ids return a record. Month card methods compare the
 * stored end date and last claim time with the local clock. Gift methods read purchase counts for
 * ids 2, 3 and 4. Changes persist only through SaveData.
 */
using Newtonsoft.Json;
using UnityEngine;
using System;

public class PlayerShopData : IJsonData<PlayerShopData>
{
    public PlayerShopDataParam playerShopDataParam;
    public PlayerShopData()
    {
        var data = InitData(nameof(PlayerShopData), true);
        playerShopDataParam = JsonConvert.DeserializeObject<PlayerShopDataParam>(data);
        InitData();
    }

    private void  InitData()
    {
        var list = ShopSettingData.Instance.shopSettingStructs;
        for (int i = 0; i < list.Count; i++)
        {
            if (!playerShopDataParam.dataDic.ContainsKey(list[i].id))
            {
                // Records added here keep id 0; only BuyHandle sets id.
                playerShopDataParam.dataDic.Add(list[i].id,new ShopGiftData());  
            }
        }
    }

    public ShopGiftData GetGiftDate(int id)
    {
        if (playerShopDataParam.dataDic.TryGetValue(id,out ShopGiftData shopGiftData))
        {
            return shopGiftData;
        }

        return null;
    }

    #region 月卡
    //月卡是否激活
    public bool IsMonthCardActive()
    {
        if (playerShopDataParam == null || playerShopDataParam.monthCardDate == null)
        {
            return false;
        }

        // An unset end date (default DateTime) counts as inactive, as does any time at or past the
        // end date.
        if (playerShopDataParam.monthCardDate.endDate != default(DateTime) && DateTime.Now <playerShopDataParam.monthCardDate.endDate)
        {
            return true;
        }
        return false;
    }

    //领取月卡奖励
    public bool GetMonthCardAward()
    {
        if (!IsMonthCardActive())
        {
            return false;
        }
        // Records the claim time without checking CanGetMonthCardAward, so a second claim on the
        // same day also returns true.
        playerShopDataParam.monthCardDate.lastGetAwardTime = DateTime.Now;
        return true;
    }

    public bool CanGetMonthCardAward()
    {
        if (!IsMonthCardActive())
        {
          return false;
        }
        DateTime lastGetTime = playerShopDataParam.monthCardDate.lastGetAwardTime.Date;
        DateTime nowTime = DateTime.Now;
        // A claim is blocked on the same calendar day as the last one; for example, a claim at
        // 23:59 yesterday allows another at 00:01 today.
        if (lastGetTime.Equals(nowTime.Date))
        {
          return  false;
        }
        
        // A last claim dated after today, as when the clock is moved back, also blocks the claim.
        if (DateTime.Now.Date <playerShopDataParam.monthCardDate.lastGetAwardTime.Date)
        {
            return false;
        }

        return true; 
    }
    
    public int GetFreeRebornTimes()
    {
        return playerShopDataParam.monthCardDate.freeRebornTime;
    }

    public bool FreeReborn()
    {
        // Below one free reborn the count is left unchanged and false is returned.
        if (playerShopDataParam.monthCardDate.freeRebornTime < 1)
        {
            return false;
        }

        playerShopDataParam.monthCardDate.freeRebornTime--;
        return true;
    }
    
    #endregion 月卡
    
    #region 礼包

    /// <summary>
    /// 2 自动飞行 是否购买
    /// </summary>
    public bool IsAutoFly()
    {
        var d= GetGiftDate(2);
        if (d!=null&&d.buyTims>0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 3 开宝物 次数
    /// </summary>
    public int TreasureOpenCount()
    {
        var d= GetGiftDate(3);
        if (d!=null)
        {
            // The count is capped at 3; for example, 5 purchases give 3.
            return Mathf.Clamp(d.buyTims,0,3) ;
        }
        return 0;
    }

    // 买买买
    public void BuyHandle(int id)
    {
        if (playerShopDataParam.dataDic.TryGetValue(id,out ShopGiftData shopGiftData))
        {
            // An existing record's count goes up by one; an unknown id gets a new record with
            // count 1.
            playerShopDataParam.dataDic[id].buyTims++;
        }
        else
        {
            var d=new ShopGiftData();
            d.id = id;
            d.buyTims = 1;
            playerShopDataParam.dataDic.Add(id, d);
        }
        
    }

    /// <summary>
    /// 4  开宝物  是否购买
    /// </summary>
    public int GetTreasureADReduceTime()
    {
        var d= GetGiftDate(4);
        if (d !=null&&d.buyTims>0)
        {
            return TreasureSetting.Instance.adReduceTime;
        }
        return 0;
    }

    #endregion 礼包

    public void SaveData()
    {
      SaveData(JsonConvert.SerializeObject(playerShopDataParam)); 
    }
}

public class ShopGiftData
{
    public int id ;
    public int buyTims;
}
