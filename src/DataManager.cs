/*
 * Init resets three daily counters in PlayerData when the stored login time falls on an earlier
 * calendar day than now.
 */
using System;
using UnityEngine;





public class DataManager : SingletonBase<DataManager>
{
    public void Init()
    {
        var lastDate = SingletonBase<PlayerData>.Instance.LoginTime;


        //和本地上次登录时间不在同一天
        if (DateTime.Now.Year != lastDate.Year || DateTime.Now.Month != lastDate.Month || DateTime.Now.Day != lastDate.Day)
        {
            //在密码保险柜解一次
            SingletonBase<PlayerData>.Instance.DoorCount = 0;
            //在天空之上解一次
            SingletonBase<PlayerData>.Instance.SkyCount = 0;
            //在红包解一次
            SingletonBase<PlayerData>.Instance.PacketCount = 0;
            // The login time is stored only on a reset, so later calls on the same day leave the
            // counters untouched.
            SingletonBase<PlayerData>.Instance.LoginTime = DateTime.Now;
        }

    }
}
