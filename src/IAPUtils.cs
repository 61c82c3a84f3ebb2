/*
 * Bridges Unity to native in-app purchase functions linked into the app. Each public method stores
 * its callbacks on one shared IAPMessageHandler, then calls the native side with that object's
 * name and a method name to reply to. The native code answers by messaging that object, whose
 * methods pass the result to the stored callbacks. Because the callbacks are single fields, a new
 * request replaces the callbacks of any request still pending.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
public class IAPUtils
{
    /// <summary>
    /// Created when the class is first used. Its GameObject name must match the "IAPMessageHandler"
    /// string passed to the native calls.
    /// </summary>
    static IAPMessageHandler iapHandler = (new GameObject("IAPMessageHandler")).AddComponent<IAPMessageHandler>();
    
    [DllImport("__Internal")]
    private static extern void requestProductsData(string productIdentifiers, string iapObjectName, string productsReturnMethodName, string failReturnMethodName);

    public static void requestProductsData(string productsIdentifiers, Callback<SKProduct[]> onSuccess, Callback<string> onError)
    {
        iapHandler.OnSuccessCallBack = onSuccess;
        iapHandler.onError = onError;
        requestProductsData(productsIdentifiers, "IAPMessageHandler", "OnIAPSuccess", "OnIAPError");
    }
    
    [DllImport("__Internal")]
    private static extern void payTheProduct(string productIdentifier, string successReturnGameObj, string successReturnMethodName);

    public static void PurchaseProduct(string productIdentifier, Callback<string> onSuccess, Callback<string> onError)
    {
        iapHandler.onError = onError;
        iapHandler.purchaseSuccessCallback = onSuccess;
        payTheProduct(productIdentifier, "IAPMessageHandler", "PurchasedSuccess");
    }
    
    [DllImport("__Internal")]
    private static extern void restore(string successReturnGameObj, string successReturnMethodName);
    
    /// <summary>
    /// Restore shares PurchasedSuccess with purchases, so onSuccess receives whatever product
    /// identifier the native side reports.
    /// </summary>
    public static void Restore(Callback<string> onSuccess, Callback<string> onError)
    {
        iapHandler.onError = onError;
        iapHandler.purchaseSuccessCallback = onSuccess;
        restore("IAPMessageHandler", "PurchasedSuccess");
    }
}

public class IAPMessageHandler : MonoBehaviour
{
    public Callback<SKProduct[]> OnSuccessCallBack;
    public Callback<string> purchaseSuccessCallback;
    public Callback<string> onError;
    
    
    
    void Start()
    {
        // Kept across scene loads so native replies can still find it.
        DontDestroyOnLoad(gameObject);
    }
    
    // it will be called when products data got
    public void OnIAPSuccess(string JSONProducts)
    {
        // Expects a JSON array of products. Exceptions thrown by the callback are printed and not
        // passed on.
        SKProduct[] products = SimpleJson.SimpleJson.DeserializeObject<SKProduct[]>(JSONProducts);

        try
        {
            OnSuccessCallBack(products);
        }
        catch (Exception e)
        {
            print(e);
        }
    }
    
    
    // it will be called when a product is purchased or restored
    public void PurchasedSuccess(string productIdentifier)
    {
        try
        {
            purchaseSuccessCallback(productIdentifier);  
        }
        catch (Exception e)
        {
            print(e);
        }
        
    }
    
    // it will be called when something wrong
    public void OnIAPError(string errorMsg)
    {
        print("Error:" + errorMsg);
        
        try
        {
            onError(errorMsg);
        }
        catch{}
    }
}
