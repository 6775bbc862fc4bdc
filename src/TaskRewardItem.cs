/*
 * Draws one reward slot of the task track from its index, the current task id and a color name for
 * the highlight sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskRewardItem : MonoBehaviour
{
    public Image iconImage;
    public Image bgImg;
    public Transform bgTran;
    public GameObject getGO;
    public Image lightImg;

    public void Init(int index, int curTaskId, string colorName)
    {
        // The slot is full size and lit only when it is the current task and not all tasks are
        // finished; other slots shrink to 0.6.
        if (index == curTaskId && !SingletonBase<PlayerTaskData>.Instance.FinishAll())
        {
            bgTran.localScale = Vector3.one;
        }
        else
        {
            bgTran.localScale = Vector3.one * 0.6f;
        }
        lightImg.gameObject.SetActive(index == curTaskId && !SingletonBase<PlayerTaskData>.Instance.FinishAll());
        string spriteName = string.Format("bg-fg-{0}", colorName);
        lightImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, spriteName);

        // The received mark shows for slots before the current task, or for every slot once all
        // tasks are finished.
        getGO.SetActive(index < curTaskId || SingletonBase<PlayerTaskData>.Instance.FinishAll());
        string iconName = SingletonBase<PropTypeData>.Instance.GetIconName(SingletonBase<TaskData>.Instance.GetRewardType(index));
        iconImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        iconImage.SetNativeSize();
        PropType propType = (PropType)SingletonBase<TaskData>.Instance.GetRewardType(index);
        //宝石/胶囊是橙色，其他是蓝色
        string bgSpriteName = (propType == PropType.Jewel || propType == PropType.Capsule) ? "bg-daoju-huang" : "bg-daoju-lan";
        bgImg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, bgSpriteName);
    }
}
