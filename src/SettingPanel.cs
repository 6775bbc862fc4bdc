/*
 * Shows the music, sound and graphics-quality settings and writes each change straight into the
 * shared PlayerSettingData singleton. Init copies the stored values onto the toggles and slider
 * knobs before any listener is attached, so it plays no click sound and writes nothing back. After
 * that, each toggle change plays a click, animates its knob and stores the new value. Show and
 * Hide also send an analytics event and request the panel's start and end ads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel
{
    public Toggle musicToggle;
    public Toggle soundToggle;
    public Toggle lowToggle;
    public Toggle middleToggle;
    public Toggle highToggle;

    public Transform musicBtn;
    public Transform soundBtn;

    public TMPro.TextMeshProUGUI musicText;
    public TMPro.TextMeshProUGUI soundText;

    public override void Init()
    {
        base.Init();
        musicToggle.isOn = SingletonBase<PlayerSettingData>.Instance.MusicState;
        soundToggle.isOn = SingletonBase<PlayerSettingData>.Instance.SoundState;
        // A move time of 0 snaps each knob to its saved side at once instead of sliding there the
        // first time the panel opens.
        SetPosition(musicBtn, musicText, SingletonBase<PlayerSettingData>.Instance.MusicState, 0f);
        SetPosition(soundBtn, soundText, SingletonBase<PlayerSettingData>.Instance.SoundState, 0f);
        lowToggle.isOn= SingletonBase<PlayerSettingData>.Instance.QualityLevel== DeviceQualityLevel.Low;
        middleToggle.isOn = SingletonBase<PlayerSettingData>.Instance.QualityLevel == DeviceQualityLevel.Middle;
        highToggle.isOn = SingletonBase<PlayerSettingData>.Instance.QualityLevel == DeviceQualityLevel.High;
        // 监听音乐滑动按钮开关
        musicToggle.onValueChanged.AddListener(MusicOnValueChange);
        // 监听声音滑动按钮开关
        soundToggle.onValueChanged.AddListener(SoundOnValueChange);

        // The quality toggles are registered last, after their isOn values were set above, so the
        // initial selection does not trigger these handlers.
        lowToggle.onValueChanged.AddListener(LowOnValueChange);
        middleToggle.onValueChanged.AddListener(MiddleOnValueChange);
        highToggle.onValueChanged.AddListener(HighOnValueChange);
    }

    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.UI_Setting);
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeStartAD, ADSpot.SettingPanelStart);
    }
    public override void Hide()
    {
        base.Hide();
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.NativeEndAD, ADSpot.SettingPanelEnd);
    }
    /// <summary>
    /// 设置按钮的位置
    /// </summary>
    private void SetPosition(Transform btnTran, TMPro.TextMeshProUGUI btnText, bool isOn, float moveTime = 0.3f)
    {
        // The knob sits at local x 65 when on and -65 when off. For example, turning music off
        // tweens the knob from 65 to -65 over the default 0.3 s and switches the label to the off
        // text.
        var targetX = isOn ? 65 : -65;
        btnTran.DOLocalMoveX(targetX, moveTime).SetEase(Ease.OutQuart);
        btnText.text = !isOn ? "关" : "开";
    }
    /// <summary>
    /// 音乐按钮开关
    /// </summary>
    private void MusicOnValueChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SetPosition(musicBtn, musicText, isOn);
        SingletonBase<PlayerSettingData>.Instance.MusicState = isOn;
        // Music volume is forced to 100 or 0 here. The sound toggle only stores its flag.
        AudioManager.Instance.MusicVolume = isOn ? 100 : 0;
    }

    /// <summary>
    /// 声音按钮开关
    /// </summary>
    private void SoundOnValueChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SetPosition(soundBtn, soundText, isOn);
        SingletonBase<PlayerSettingData>.Instance.SoundState = isOn;
    }

    private void LowOnValueChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<PlayerSettingData>.Instance.QualityLevel = DeviceQualityLevel.Low;
    }
    private void MiddleOnValueChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<PlayerSettingData>.Instance.QualityLevel = DeviceQualityLevel.Middle;
    }
    private void HighOnValueChange(bool isOn)
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<PlayerSettingData>.Instance.QualityLevel = DeviceQualityLevel.High;
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        OnCloseClick();
    }
}
