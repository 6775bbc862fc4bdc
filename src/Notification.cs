/*
 * A singleton that, once Init is called, keeps its GameObject alive across scene loads under a
 * fixed name.
 */
using UnityEngine;

public class Notification : MonoSingletonBase<Notification>
{
    string[] noti_Keys = { "Notification1", "Notification2", "Notification3" };
    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.name = "Notification";

        if (!BuildSetting.Instance.isOpenPushNotificationIOS)
            return;
    }

    void OnApplicationPause(bool paused)
    {
    }
}
