using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

// Define a product catalog, a list of products available for purchase
// Create the products in the IAP stores (Google Play Store, App Store, etc.)
// This code defines all the necessary event handlers for the Unity Purchasing system
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Analytics reports every price in this currency.
    /// </summary>
    public const string Currency_USD                        = "USD";
    /// <summary>
    /// These ids must match the store product ids exactly; ProcessPurchase compares them ordinally.
    /// </summary>
    public const string Non_Consumable_2X_BioBits_Multiplier_Id = "biobits2x";
    public const string Consumable_3K_BioBits_Id            = "biobits3k";
    public const string Consumable_8K_BioBits_Id            = "biobits8k";
    public const string Consumable_25K_BioBits_Id           = "biobits25k";
    public const string Consumable_75K_BioBits_Id           = "biobits75k";
    public const string Consumable_200K_BioBits_Id          = "biobits200k";

    /// <summary>
    /// Amounts added to the player's total per consumable.
    /// </summary>
    public const int Consumable_3K_BioBits_Value 	        = 3000;
    public const int Consumable_8K_BioBits_Value 	        = 8000;
    public const int Consumable_25K_BioBits_Value               = 25000;
    public const int Consumable_75K_BioBits_Value 	        = 75000;
    public const int Consumable_200K_BioBits_Value 	        = 200000;

    public const int Ad_Watch_BioBits_Value 		        = 50;

    /// <summary>
    /// These prices are only reported to analytics; they do not set what the store charges.
    /// </summary>
    public static readonly decimal Non_Consumable_2X_BioBits_Multiplier_Price = 4.99m;
    public static readonly decimal Consumable_3K_BioBits_Price 		        = 1.99m;
    public static readonly decimal Consumable_8K_BioBits_Price 		        = 3.99m;
    public static readonly decimal Consumable_25K_BioBits_Price 	        = 9.99m;
    public static readonly decimal Consumable_75K_BioBits_Price 	        = 24.99m;
    public static readonly decimal Consumable_200K_BioBits_Price 	        = 49.99m;

    /// <summary>
    /// Static, so a connection made earlier is kept by later instances and Start skips initializing
    /// again.
    /// </summary>
    static IStoreController                                 m_StoreController;          // The Unity Purchasing system.
	static IExtensionProvider                               m_StoreExtensionProvider;   // The store-specific Purchasing subsystems.

    static PurchaseManager _instance;
	public static PurchaseManager instance { get { return _instance; } }

	// Use this for initialization
	void Awake()
	{
		_instance = this;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if( m_StoreController == null )
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Every sellable id must be added here, or the store never offers or delivers it.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if( IsInitialized() )
        {
            // ... we are done here.
            return;
        }
        
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

        // Add the products to sell / restore by way of their identifiers.
	    builder.AddProduct( Consumable_3K_BioBits_Id, ProductType.Consumable );
	    builder.AddProduct( Consumable_8K_BioBits_Id, ProductType.Consumable );
	    builder.AddProduct( Consumable_25K_BioBits_Id, ProductType.Consumable);
	    builder.AddProduct( Consumable_75K_BioBits_Id, ProductType.Consumable );
	    builder.AddProduct( Consumable_200K_BioBits_Id, ProductType.Consumable );
		// Non-consumable, so the store can restore it on a reinstall.
		builder.AddProduct( Non_Consumable_2X_BioBits_Multiplier_Id, ProductType.NonConsumable );
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// The disabler shown before the purchase is hidden by WaitAfterPurchaseRoutine on success or
    /// OnPurchaseFailed on failure.
    /// </summary>
    public void BuyProductID( string productId )
    {
        try
        {
            if( IsInitialized() )
            {
                Product product = m_StoreController.products.WithID( productId );
                if( product != null && product.availableToPurchase )
                {
                    CurrencyShopUIManager.instance.ShowDisabler();
                    m_StoreController.InitiatePurchase( product );
                }
                else
                {
                    ShowFailNotice();
                }
            }
            else
            {
                ShowFailNotice();
            }
        }
        catch( Exception e )
        {
            Debug.Log( "BuyProductID: FAIL. Exception during purchase. " + e );
            ShowFailNotice();
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if( !IsInitialized() )
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            ShowFailNotice();
            return;
        }

        // Restored products arrive through ProcessPurchase, which hides the disabler after its
        // delay.
        CurrencyShopUIManager.instance.ShowDisabler();

        // If we are running on an Apple device ... 
        if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer )
        {
            // ... begin restoring purchases
            // Fetch the Apple store-specific subsystem.
            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions( ( result ) =>
            {
            } );
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            CurrencyShopUIManager.instance.HideDisabler();
            // Outside Apple platforms the disabler is hidden first and restore is reported as
            // failed.
            ShowFailNotice();
        }
    }

    // Called when Unity IAP is ready to make purchases.
    public void OnInitialized( IStoreController controller, IExtensionProvider extensions )
    {
        // Purchasing has succeeded initializing. Save the Purchasing objects.
        m_StoreController = controller;
        // Both must be set, since IsInitialized checks both.
        m_StoreExtensionProvider = extensions;
    }

    // Called when Unity IAP encounters an unrecoverable initialization error.
    // This error should have little chance of occurring in the current implementation.
    public void OnInitializeFailed( InitializationFailureReason error )
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        switch( error )
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError( "Is your App correctly uploaded on the relevant publisher console?" );
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log( "Billing disabled!" );
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log( "No products available for purchase!" );
                break;
        }
    }

    /// <summary>
    /// Runs after each processed purchase, including restored ones, to re-enable and refresh the
    /// shop.
    /// </summary>
    System.Collections.IEnumerator WaitAfterPurchaseRoutine()
    {
        // Wait a small amount of time so product receipts are updated
        yield return new WaitForSeconds( 0.05f );

        CurrencyShopUIManager.instance.HideDisabler();
        CurrencyShopUIManager.instance.UpdateState();
    }

    public void AwardBioBits( int biobits )
    {
        // Goes through the setter, so the zero clamp and update event apply. The amount is added
        // as given; the 2x flag is not consulted here.
        PlayerManager.instance.totalBioBits += biobits;

        AudioManager.instance.PlayUISound( AudioManager.UISoundTypes.Upgrade );
        TutorialUIManager.instance.ShowSimpleNotification( TutorialUIManager.LayoutStyle.Style7, new Layout7Params( EpicUtils.formatNumberWithCommas( biobits ) + " BioBits Added!", GlobalSpriteManager.instance.spriteBioBits ), null );
    }
    
    // Called when a purchase completes.
    //
    // May be called at any time after OnInitialized().
    public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs args )
    {
        // Stays zero for unrecognised ids, so they send no analytics transaction.
        decimal dollarValue = 0;
        if( String.Equals( args.purchasedProduct.definition.id, Consumable_3K_BioBits_Id, StringComparison.Ordinal ) )
        {
            AwardBioBits( Consumable_3K_BioBits_Value );
            dollarValue = Consumable_3K_BioBits_Price;
        }
        else if( String.Equals( args.purchasedProduct.definition.id, Consumable_8K_BioBits_Id, StringComparison.Ordinal ) )
        {
            AwardBioBits( Consumable_8K_BioBits_Value );
            dollarValue = Consumable_8K_BioBits_Price;
        }
        else if( String.Equals( args.purchasedProduct.definition.id, Consumable_25K_BioBits_Id, StringComparison.Ordinal ) )
        {
            AwardBioBits( Consumable_25K_BioBits_Value );
            dollarValue = Consumable_25K_BioBits_Price;
        }
        else if( String.Equals( args.purchasedProduct.definition.id, Consumable_75K_BioBits_Id, StringComparison.Ordinal ) )
        {
            AwardBioBits( Consumable_75K_BioBits_Value );
            dollarValue = Consumable_75K_BioBits_Price;
        }
        else if( String.Equals( args.purchasedProduct.definition.id, Consumable_200K_BioBits_Id, StringComparison.Ordinal ) )
        {
            AwardBioBits( Consumable_200K_BioBits_Value );
            dollarValue = Consumable_200K_BioBits_Price;
        }
        else if( String.Equals( args.purchasedProduct.definition.id, Non_Consumable_2X_BioBits_Multiplier_Id, StringComparison.Ordinal ) )
        {
            AudioManager.instance.PlayUISound( AudioManager.UISoundTypes.Upgrade );
            TutorialUIManager.instance.ShowSimpleNotification( TutorialUIManager.LayoutStyle.Style7, new Layout7Params( "2x BioBits Enabled!", GlobalSpriteManager.instance.sprite2XBioBits ), null );

            // On a restore of an already owned multiplier this raises no event, since the setter
            // ignores unchanged values.
            PlayerManager.instance.has2xBioBitsMultiplier = true;
            dollarValue = Non_Consumable_2X_BioBits_Multiplier_Price;
        }
        else
        {
            Debug.Log( "Purchase FAIL: " + args.purchasedProduct.definition.id );
        }

        Debug.Log( "RECEIPT received: " + args.purchasedProduct.definition.id );

        // Only transactions with a known price and a non-empty receipt are reported.
        if( dollarValue > 0 && args.purchasedProduct.receipt != string.Empty )
        {
            Analytics.Transaction(args.purchasedProduct.definition.id, dollarValue, Currency_USD, args.purchasedProduct.receipt, null);
        }

        StartCoroutine( WaitAfterPurchaseRoutine() );

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    // Called when a purchase fails.
    // Failure code can be used to determine the cause of the failure.
    public void OnPurchaseFailed( Product product, PurchaseFailureReason failureReason )
    {
        // Always hidden; a user cancel closes silently, any other reason shows the failure notice.
        CurrencyShopUIManager.instance.HideDisabler();

        // If the user did not cancel, then show the error
        if( failureReason != PurchaseFailureReason.UserCancelled )
            ShowFailNotice();
    }

    void ShowFailNotice()
    {
        TutorialUIManager.instance.ShowSimpleNotification( TutorialUIManager.LayoutStyle.Style4, new Layout4Params( "Purchase Failed!", "Please check your internet connection or try again later.", GlobalSpriteManager.instance.spritePlinkSad ), null );
    }
}
