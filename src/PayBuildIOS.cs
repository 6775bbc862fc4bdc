/*
 * Bridges Unity to native iOS in-app purchase functions linked into the app binary. Init runs
 * once, starting the native manager and requesting product info, while productInfo collects
 * strings passed to GetProductIdFromIOS. Buy and Restore fail fast when offline by sending "Fail"
 * to the named callback object and calling GetProductFailAlert. Buy also refuses while productInfo
 * is empty: it requests info once, waits three seconds and calls itself again with
 * isRetryGetProduct set, so a second empty check fails. The native calls receive the callback
 * object and method names along with the product id and cost.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

/// <summary>
/// 購買交易系統 iOS處理
/// </summary>
public class PayBuildIOS : MonoSingletonBase<PayBuildIOS>
{
    [DllImport("__Internal", EntryPoint = "InitIAPManager")]
    static extern void InitIAPManager();

    [DllImport("__Internal", EntryPoint = "IsProductAvailable")]
    static extern bool IsProductAvailable();

    [DllImport("__Internal", EntryPoint = "RequstProductInfo")]
    static extern void RequstProductInfo();

    [DllImport("__Internal", EntryPoint = "GetProductFailAlert")]
    static extern void GetProductFailAlert();

    //Buy指定Product按鈕購買按鈕
    [DllImport("__Internal", EntryPoint = "BuyProduct")]
    static extern void BuyProduct(string productId, string gameObjName, string callbackMethodName, string productCost);

    //Restore原先購買的Product
    [DllImport("__Internal", EntryPoint = "RestoreProduct")]
    static extern void RestoreProduct(string productId, string gameObjName, string callbackMethodName, string productCost);

    static HashSet<string> productIdArray = new HashSet<string>();

    /// <summary>
    /// 購買物件資訊
    /// </summary>
    public List<string> productInfo = new List<string>();

    /// <summary>
    /// Guards Init so a second call neither re-registers DontDestroyOnLoad nor reinitialises the
    /// native manager.
    /// </summary>
    private bool fristInit = false;
    /// <summary>
    /// Marks that the one timed product retry has already run, so Buy reports failure instead of
    /// retrying again.
    /// </summary>
    private bool isRetryGetProduct = false;

    private void GetProductIdFromIOS(string s) 
    { 
        productInfo.Add(s); 
    }

    public override void Init()
    {
        if (fristInit)
            return;

        fristInit = true;
        isRetryGetProduct = false;

        DontDestroyOnLoad(gameObject);
        gameObject.name = "PayBuildIOS";

        Debug.Log("PayBuildIOS - Init");
        //Init購買系統
        InitIAPManager();

        //獲取商品資訊
        RequstProductInfo();
    }
    
    /// <summary>
    /// 商店可購買狀態
    /// </summary>
    /// <returns></returns>
    public bool IsBuyAvailable()
    {
        // Returns whatever the native IsProductAvailable reports, with no connectivity check.
        return IsProductAvailable();
    }
    /// <summary>
    /// 購買
    /// </summary>
    /// <param name="productId"></param>
    /// <param name="gameObjName"></param>
    /// <param name="callbackMethodName"></param>
    public void Buy(string productId, string gameObjName, string callbackMethodName, string productCost)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("IOS - Buy - No Net.");
            // The callback object is looked up by name, so it must be active in the scene under
            // exactly that name.
            GameObject.Find(gameObjName).SendMessage(callbackMethodName, "Fail");
            GetProductFailAlert();
            return;
        }

        if (productInfo.Count == 0)
        {
            Debug.Log("IOS - Buy - productInfo.Count - 0");
            if (isRetryGetProduct)
            {
                Debug.Log("IOS - Buy - isRetryGetProduct - Fail Get Product.");
                GameObject.Find(gameObjName).SendMessage(callbackMethodName, "Fail");
                GetProductFailAlert();
                // Clearing the flag gives a later Buy call its own retry.
                isRetryGetProduct = false;
            }
            else
            {
                Debug.Log("IOS - Buy - RetryGetProduct ...");
                StartCoroutine(TryGetProductInfo(productId, gameObjName, callbackMethodName, productCost));
            }

            return;
        }

        Debug.Log("Unity IOS Buy : " + productId + " gameObjName : " + gameObjName + " methodName : " + callbackMethodName);
        BuyProduct(productId, gameObjName, callbackMethodName, productCost);
    }

    public void Restore(string productId, string gameObjName, string callbackMethodName, string productCost)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("IOS - Restore - No Net.");
            GameObject.Find(gameObjName).SendMessage(callbackMethodName, "Fail");
            GetProductFailAlert();
            return;
        }

        Debug.Log("Unity IOS Restore : " + productId + " gameObjName : " + gameObjName + " methodName : " + callbackMethodName);
        // Unlike Buy, Restore goes to native code without waiting for product info to be loaded.
        RestoreProduct(productId, gameObjName, callbackMethodName, productCost);
    }

    IEnumerator TryGetProductInfo(string productId, string gameObjName, string callbackMethodName, string productCost)
    {
        RequstProductInfo();
        // These three seconds are the only window given for product info to arrive before Buy
        // checks productInfo again.
        yield return new WaitForSeconds(3f);
        isRetryGetProduct = true;
        Buy(productId, gameObjName, callbackMethodName, productCost);
    }

    public void SubscribeCallBack(string result)
    {
        if (result.CompareTo("Success") == 0)
        {
        }
    }
}
