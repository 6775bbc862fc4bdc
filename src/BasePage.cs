/*
 * Base page that starts hidden, shows and hides by toggling its GameObject, and offers an empty
 * per-frame update hook.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BasePage : MonoBehaviour {

	public virtual void Init()
	{
        this.gameObject.SetActive(false);
	}
			
	public virtual void Show()
	{
        this.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
        this.gameObject.SetActive(false);
    }

	
	public virtual void PageUpdate(float dt)
	{

	}
		
}
