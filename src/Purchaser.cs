/*
 * Sets up Unity IAP with six consumable products, starts purchases on request and applies each
 * completed purchase to the game. Start calls InitializePurchasing, which registers the products
 * and hands this listener to UnityPurchasing. OnInitialized later puts the controller and
 * extension provider in static fields that every instance shares. All Buy methods go through
 * BuyProductID, which starts a purchase only when both statics are set. The store then answers
 * asynchronously, either through OnPurchaseFailed or through ProcessPurchase, which raises the
 * pause or negative box counters, re-enables the matching button, hides the cart panel and
 * restarts the countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// This is static, so the initialized store outlives scene loads and is shared by every
    /// Purchaser; it stays null until OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Unlike the six pause and negative box IDs, these three IDs are not added to the builder in
    /// InitializePurchasing.
    /// </summary>
    public static string kProductIDConsumable =    "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription =  "subscription"; 

    /// <summary>
    /// Buying one of these consumable IDs adds 10, 25 or 50 to PauseTimerCount.noOfPauseTimer in
    /// ProcessPurchase.
    /// </summary>
    public static string pauseButton10 = "pausebutton10";
    public static string pauseButton25 = "pausebutton25";
    public static string pauseButton50 = "pausebutton50";

    /// <summary>
    /// Made interactable again after any pause pack is bought.
    /// </summary>
    public Button PauseButton;
    

    /// <summary>
    /// Buying one of these consumable IDs adds 5, 15 or 30 to NegativeBoxCounter.noOfNegativeBox;
    /// ProcessPurchase compares IDs ordinally, so the strings must match exactly, case included.
    /// </summary>
    public static string negativeBox5 = "negetivebox5";
    public static string negativeBox15 = "negativebox15";
    public static string negativeBox30 = "negativebox30";

    public Button NegativeBoxButton;

    /// <summary>
    /// Hidden after every successful pause or negative box purchase.
    /// </summary>
    public GameObject CartPanel;

    private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original"; 


    void Start()
    {
        // Skipped once any Purchaser has received OnInitialized, because the controller is static.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() 
    {
        // This also guards direct calls, so invoking the method again after success does not
        // register the products a second time.
        if (IsInitialized())
        {
            return;
        }


        // StandardPurchasingModule selects the store for the current platform, and the builder
        // collects the product definitions before initialization.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        // Each pack is Consumable, so it can be bought repeatedly and ProcessPurchase adds to the
        // counters every time.
        builder.AddProduct(pauseButton10, ProductType.Consumable);
        builder.AddProduct(pauseButton25, ProductType.Consumable);
        builder.AddProduct(pauseButton50, ProductType.Consumable);

        builder.AddProduct(negativeBox5, ProductType.Consumable);
        builder.AddProduct(negativeBox15, ProductType.Consumable);
        builder.AddProduct(negativeBox30, ProductType.Consumable);
        
        // Initialization is asynchronous: the result arrives later in OnInitialized or
        // OnInitializeFailed, and until then BuyProductID refuses every purchase.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // OnInitialized sets both references together, so either both are null or both are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    

    /// <summary>
    /// Each Buy method passes one fixed ID to BuyProductID and returns at once; the outcome comes
    /// later through the IStoreListener callbacks.
    /// </summary>
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }

    public void BuyPauseButton10()
    {
        BuyProductID(pauseButton10);
    }

    public void BuyPauseButton25()
    {
        BuyProductID(pauseButton25);
    }

    public void BuyPauseButton50()
    {
        BuyProductID(pauseButton50);
    }

    public void BuyNegativeBox5()
    {
        BuyProductID(negativeBox5);
    }

    public void BuyNegativeBox15()
    {
        BuyProductID(negativeBox15);
    }

    public void BuyNegativeBox30()
    {
        BuyProductID(negativeBox30);
    }

    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }


    /// <summary>
    /// Looks up the product by ID in the controller's catalogue and starts a purchase only if the
    /// product exists and is available. Otherwise, or before initialization, it only logs and no
    /// game state changes.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                // InitiatePurchase returns before the store responds, so no counter or button
                // changes here.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// A failed initialization leaves both statics null, so every later Buy or Restore call logs a
    /// not-initialized failure.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Dispatches on the purchased product's ID using ordinal, case-sensitive comparison. For
    /// example, buying pausebutton25 while noOfPauseTimer is 3 leaves it at 28, makes PauseButton
    /// interactable, hides CartPanel and calls CountdownTimer.TimerRestart.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, pauseButton10, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PauseTimerCount.noOfPauseTimer = PauseTimerCount.noOfPauseTimer + 10;

            PauseButton.interactable = true;
            CartPanel.gameObject.SetActive(false);
            CountdownTimer.TimerRestart();

        }

        else if (String.Equals(args.purchasedProduct.definition.id, pauseButton25, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PauseTimerCount.noOfPauseTimer = PauseTimerCount.noOfPauseTimer + 25;

            PauseButton.interactable = true;
            CartPanel.gameObject.SetActive(false);
            CountdownTimer.TimerRestart();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, pauseButton50, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PauseTimerCount.noOfPauseTimer = PauseTimerCount.noOfPauseTimer + 50;

            PauseButton.interactable = true;
            CartPanel.gameObject.SetActive(false);
            CountdownTimer.TimerRestart();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, negativeBox5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Same pattern as the pause packs: if noOfNegativeBox is 30, buying negativebox5 makes
            // it 35 and NegativeBoxButton becomes interactable.
            NegativeBoxCounter.noOfNegativeBox = NegativeBoxCounter.noOfNegativeBox + 5;

            NegativeBoxButton.interactable = true;
            CartPanel.gameObject.SetActive(false);
            CountdownTimer.TimerRestart();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, negativeBox15, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            NegativeBoxCounter.noOfNegativeBox = NegativeBoxCounter.noOfNegativeBox + 15;

            NegativeBoxButton.interactable = true;
            CartPanel.gameObject.SetActive(false);
            CountdownTimer.TimerRestart();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, negativeBox30, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            NegativeBoxCounter.noOfNegativeBox = NegativeBoxCounter.noOfNegativeBox + 30;

            NegativeBoxButton.interactable = true;
            CartPanel.gameObject.SetActive(false);
            CountdownTimer.TimerRestart();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            // The non-consumable and subscription branches grant nothing; they only log.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else 
        {
            // Unknown IDs are only logged, yet they still fall through to Complete below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Only logs: counters, buttons and the cart panel stay as they were, and nothing is retried
    /// automatically.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
