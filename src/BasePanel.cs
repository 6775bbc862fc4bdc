/*
 * Base for panels that UIManager opens and closes. Show and Hide turn UI raycasting off while an
 * optional UIPanelTween animates, and turn it back on in the tween's completion callback, or at
 * once when there is no tween. Init looks for the tween among the children, and OnEnable falls
 * back to one on the same object. OnCloseClick closes the panel through UIManager.HidePanel using
 * the panel's type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class BasePanel : MonoBehaviour
{
    [HideInInspector]
    public PanelType panelType = PanelType.None;
    protected Vector3 minRectUILayout;
    protected Vector3 maxRectUILayout;
    private UIPanelTween panelTween;
    /// <summary>
    /// 正在关闭
    /// </summary>
    public bool isClosing = false;
    /// <summary>
    /// 正在打开
    /// </summary>
    public bool isOpening = false;

    public virtual void Init()
    {
        panelTween = transform.GetComponentInChildren<UIPanelTween>();
    }

    public virtual void Show()
    {
        UIManager.Instance.SetGraphicRaycasterState(false);
        // Raycasting is already off before this check, so a repeated Show during opening leaves it
        // off until the first Show's callback turns it back on.
        if (isOpening) { return; }
        isOpening = true;
        gameObject.SetActive(true);
        if (panelTween != null)
        {
            panelTween.ShowUITween(() =>
            {
                isOpening = false;
                transform.SetAsLastSibling();
                UIManager.Instance.SetGraphicRaycasterState(true);
            });
        }
        else
        {
            isOpening = false;
            transform.SetAsLastSibling();
            UIManager.Instance.SetGraphicRaycasterState(true);
        }
    }

    public virtual void Hide()
    {
        UIManager.Instance.SetGraphicRaycasterState(false);
        if (panelTween != null)
        {
            // In the tween branch only raycasting is restored here; this method neither
            // deactivates the GameObject nor clears isClosing on that path.
            panelTween.HideUITween(() =>
            {
                UIManager.Instance.SetGraphicRaycasterState(true);
            });
        }
        else
        {
            isClosing = false;
            gameObject.SetActive(false);
            UIManager.Instance.SetGraphicRaycasterState(true);
        }
    }


    public virtual void OnCloseClick()
    {
        if (isClosing) { return; }
        UIManager.Instance.HidePanel(panelType);
    }

    public virtual void Resume()
    {
    }

    /// <summary>
    /// UIManager.HidePanel calls this after Hide.
    /// </summary>
    public virtual void OnClosing()
    {
    }

    public virtual void ChangeTab(int tabIndex)
    {

    }

    private void OnEnable()
    {
        if (panelTween == null)
            panelTween = GetComponent<UIPanelTween>();
    }

}
