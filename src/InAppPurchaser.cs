/*
 * Sells and delivers in-app products through Unity Purchasing on the Apple and Google stores.
 * Start calls InitializePurchasing, which registers 81 product IDs and passes this component to
 * UnityPurchasing.Initialize. OnInitialized later puts the store controller and extension provider
 * into static fields, and every purchase and restore call checks those fields first. UI buttons
 * call BuyProductID, BuyCharacterProductID or RestoreBtn, and the store answers later through
 * ProcessPurchase or OnPurchaseFailed. ProcessPurchase checks the receipt locally, then turns the
 * product ID into currency, character unlocks or unlimited flags held by InsCommon.Ins and
 * InsNonGameData.Ins, and refreshItem repaints whichever counters and panels are active in the
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class InAppPurchaser : MonoBehaviour, UnityEngine.Purchasing.IStoreListener
    {
	
        /// <summary>
        /// This field is static, so a connection made by one instance is shared by every
        /// InAppPurchaser and outlives the object that made it. IsInitialized counts the store as
        /// ready only when this field and extensionProvider are both non-null, and that first
        /// happens inside OnInitialized.
        /// </summary>
        private static UnityEngine.Purchasing.IStoreController storeController;
        /// <summary>
        /// Gives access to store-specific features; RestorePurchase gets the Apple extension from
        /// it. It stays null when initialization fails, which keeps every purchase and restore path
        /// in its "Not initialized" branch.
        /// </summary>
        private static UnityEngine.Purchasing.IExtensionProvider extensionProvider;

        // Define IDs.
	// General product identifiers for the consumable and non-consumable products.
	// Use these handles in the code to reference which product to purchase.
        public const string productId1 = "heart300";
	/// <summary>
	/// Each constant is the general product ID and, through the IDs table in InitializePurchasing,
	/// also the ID on both stores. It must therefore match the product set up in each store
	/// exactly. productId1 to productId5 and productId59 are registered as consumables; all the
	/// others are non-consumables.
	/// </summary>
	public const string productId2 = "heart1200";
	public const string productId3 = "wing10";
	public const string productId4 = "wing30";
	public const string productId5 = "key10";
	/// <summary>
	/// In every characterN ID, N is the same index that ProcessPurchase passes to
	/// InsCommon.Ins.changePurchasedCharacter. For example, "character1" unlocks index 1 and
	/// "character29" unlocks index 29. BuyCharacterProductID depends on this rule, because it
	/// builds the ID from a numeric save index.
	/// </summary>
	public const string productId6 = "character1"; // Cow
	public const string productId7 = "character2"; // Zebra
	public const string productId8 = "character3"; // Pig
	public const string productId9 = "character4"; // Shiba
	public const string productId10 = "character5"; // Lion
	public const string productId11 = "character6"; // Gorilla
	public const string productId12 = "character7"; // Raccoon
	public const string productId13 = "character8"; // Fox
	public const string productId14 = "character9"; // Retriever
	public const string productId15 = "character10"; // Panda
	public const string productId16 = "character11"; // Hippo
	public const string productId17 = "character12"; // Zebra_Racing
	public const string productId18 = "character13"; // Porche
	public const string productId19 = "character14"; // Honda
	public const string productId20 = "character15"; // BMW
	public const string productId21 = "character16"; // Audi
	public const string productId22 = "character17"; // Burberry
	public const string productId23 = "character18"; // Balmain
	public const string productId24 = "character19"; // Saint_Laurent
	public const string productId25 = "character20"; // Louis_Vuitton
	public const string productId26 = "character21"; // Dolce
	public const string productId27 = "character22"; // Givenchy
	public const string productId28 = "character23"; // Versace
	public const string productId29 = "character24"; // Chanel
	public const string productId30 = "character25"; // Zebra_Fashion
	public const string productId31 = "character26"; // taylor_swift
	public const string productId32 = "character27"; // Beyonce
	public const string productId33 = "character28"; // Rihanna
	public const string productId34 = "character29"; // Jennifer
	/// <summary>
	/// The bundleproductN IDs grant no character. In ProcessPurchase they set the bundle-bought
	/// flag and, depending on the ID, remove ads or switch on unlimited hearts.
	/// </summary>
	public const string productId35 = "bundleproduct1"; //SALE item
	public const string productId36 = "bundleproduct2"; //rimove_AD
	/// <summary>
	/// Character numbering resumes here at 30, after the two bundle IDs above. From this point the
	/// constant's number and the character index no longer differ by 5: productId37 unlocks index
	/// 30.
	/// </summary>
	public const string productId37 = "character30"; // emma
	public const string productId38 = "character31"; // keira
	public const string productId39 = "character32"; // julia
	public const string productId40 = "bundleproduct3"; //product38-63+heart++++
	public const string productId41 = "bundleproduct4"; //heart ++++
	public const string productId42 = "character33"; // kate
	public const string productId43 = "character34"; // nicole
	public const string productId44 = "character35"; // gal
	/// <summary>
	/// This is registered as a consumable, so it can be bought again and again; each delivery adds
	/// 250 revive goods.
	/// </summary>
	public const string productId45 = "character36"; // megan
	/// <summary>
	/// This is a non-consumable that switches on unlimited revive goods instead of adding to a
	/// count.
	/// </summary>
	public const string productId46 = "character37"; // quickatch
	/// <summary>
	/// In ProcessPurchase, characterpack1 to characterpack4 each unlock a range of character
	/// indices: 9–18, 19–28, 29–38, and 39–49 without 40.
	/// </summary>
	public const string productId47 = "character38"; // minnie
	public const string productId48 = "character39"; // cutecat
	public const string productId49 = "character40"; // dora
	public const string productId50 = "character41"; // piggy
	/// <summary>
	/// pakage1 and pakage2 are non-consumable bundles. Both switch on unlimited hearts and
	/// unlimited revive goods and add 20 keys. pakage1 also adds 6000 coins, and pakage2 also
	/// unlocks character indices 0 to 49.
	/// </summary>
	public const string productId51 = "character42"; // peppa
	public const string productId52 = "character43"; // pooh
	/// <summary>
	/// character50 to character64 follow the same rule that the suffix equals the index, so
	/// ProcessPurchase unlocks indices 50 through 64 for them.
	/// </summary>
	public const string productId53 = "character44"; // baboy
	public const string productId54 = "character45"; // spongebob
	public const string productId55 = "character46"; // pou
	public const string productId56 = "character47"; // shin
	public const string productId57 = "character48"; // paw-patrol marshell
	public const string productId58 = "character49"; // paw-patrol skye
	public const string productId59 = "wing250"; // super Wing + 250
	public const string productId60 = "infinitewing"; //infinitewing
	public const string productId61 = "characterpack1";
	public const string productId62 = "characterpack2"; // SNS stars pack1
	public const string productId63 = "characterpack3"; // SNS stars pack2
	public const string productId64 = "characterpack4"; // SNS stars pack3
	public const string productId65 = "pakage1"; // $14.99
	public const string productId66 = "pakage2"; // $99.99
	public const string productId67 = "character50";
	public const string productId68 = "character51";
	public const string productId69 = "character52";
	public const string productId70 = "character53";
	public const string productId71 = "character54";
	public const string productId72 = "character55";
	public const string productId73 = "character56";
	public const string productId74 = "character57";
	public const string productId75 = "character58";
	public const string productId76 = "character59";
	public const string productId77 = "character60";
	public const string productId78 = "character61";
	public const string productId79 = "character62";
	public const string productId80 = "character63";
	public const string productId81 = "character64";

	//Purchase UI
	public GameObject AndroidPurchase;
	public GameObject IOSPurchase;
     	/// <summary>
     	/// This panel is shown while a restore runs. RestoreBtn turns it on, and RestoreCor turns
     	/// it off 3.5 seconds later whatever the restore's result was.
     	/// </summary>
     	public GameObject RestoreView;
	public GameObject RefreshChar;

        /// <summary>
        /// Runs when the component starts. Because the store references are static,
        /// InitializePurchasing returns at once if an earlier instance has already connected.
        /// </summary>
        void Start()
        {
		
		ChangePurchase();
                // Begin to configure our connection to Purchasing
                InitializePurchasing();



        }

	
		void ChangePurchase()
		{
		}

        /// <summary>
        /// Both references arrive together in OnInitialized, so a null in either one means
        /// initialization has not finished yet or has failed.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return storeController != null && extensionProvider != null;
        }


        /// <summary>
        /// Registers every product with a builder and starts the connection, which completes later.
        /// Nothing is ready when this method returns: the store reports back through OnInitialized
        /// or OnInitializeFailed. Until OnInitialized runs, BuyProductID, BuyCharacterProductID and
        /// RestorePurchase only log a failure. The method is public, so it can be called again to
        /// retry after OnInitializeFailed.
        /// </summary>
        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }
		
		
            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = UnityEngine.Purchasing.ConfigurationBuilder.Instance(UnityEngine.Purchasing.StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.

            builder.AddProduct(productId1, UnityEngine.Purchasing.ProductType.Consumable, new UnityEngine.Purchasing.IDs(){
                { productId1, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId1, UnityEngine.Purchasing.GooglePlay.Name },
            });	
	    		// Consumables can be bought again after each delivery, and ProcessPurchase adds to
	    		// the stored amount every time. For example, each purchase of productId2 adds 1200
	    		// hearts.
	    		builder.AddProduct(productId2, UnityEngine.Purchasing.ProductType.Consumable, new UnityEngine.Purchasing.IDs(){
                { productId2, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId2, UnityEngine.Purchasing.GooglePlay.Name },
            });	
	    		builder.AddProduct(productId3, UnityEngine.Purchasing.ProductType.Consumable, new UnityEngine.Purchasing.IDs(){
                { productId3, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId3, UnityEngine.Purchasing.GooglePlay.Name },
            });	
	    		builder.AddProduct(productId4, UnityEngine.Purchasing.ProductType.Consumable, new UnityEngine.Purchasing.IDs(){
                { productId4, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId4, UnityEngine.Purchasing.GooglePlay.Name },
            });	
	    		builder.AddProduct(productId5, UnityEngine.Purchasing.ProductType.Consumable, new UnityEngine.Purchasing.IDs(){
                { productId5, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId5, UnityEngine.Purchasing.GooglePlay.Name },
            });	
	    	// From productId6 onward, products are registered as NonConsumable. The store records
	    	// that they are owned, which is what lets RestorePurchase deliver them again through
	    	// ProcessPurchase on Apple devices.
	    	builder.AddProduct(productId6, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId6, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId6, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId7, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId7, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId7, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId8, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId8, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId8, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId9, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId9, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId9, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId10, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId10, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId10, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId11, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId11, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId11, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId12, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId12, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId12, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId13, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId13, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId13, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId14, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId14, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId14, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId15, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId15, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId15, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId16, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId16, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId16, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId17, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId17, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId17, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId18, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId18, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId18, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId19, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId19, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId19, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId20, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId20, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId20, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId21, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId21, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId21, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId22, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId22, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId22, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId23, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId23, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId23, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId24, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId24, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId24, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId25, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId25, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId25, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId26, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId26, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId26, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId27, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId27, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId27, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId28, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId28, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId28, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId29, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId29, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId29, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId30, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId30, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId30, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId31, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId31, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId31, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId32, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId32, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId32, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId33, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId33, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId33, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId34, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId34, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId34, UnityEngine.Purchasing.GooglePlay.Name },
				});
			// The two bundle products are also non-consumable, so their flags come back through a
			// restore in the same way as character unlocks.
			builder.AddProduct(productId35, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId35, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId35, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId36, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId36, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId36, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId37, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId37, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId37, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId38, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId38, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId38, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId39, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId39, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId39, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId40, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId40, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId40, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId41, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId41, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId41, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId42, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId42, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId42, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId43, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId43, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId43, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId44, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId44, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId44, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId45, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId45, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId45, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId46, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId46, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId46, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId47, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId47, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId47, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId48, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId48, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId48, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId49, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId49, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId49, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId50, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId50, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId50, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId51, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId51, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId51, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId52, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId52, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId52, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId53, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId53, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId53, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId54, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId54, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId54, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId55, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId55, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId55, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId56, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId56, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId56, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId57, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId57, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId57, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId58, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId58, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId58, UnityEngine.Purchasing.GooglePlay.Name },
				});
				// productId59 is the only consumable registered after the character block; every
				// later registration in this method is a non-consumable.
				builder.AddProduct(productId59, UnityEngine.Purchasing.ProductType.Consumable, new UnityEngine.Purchasing.IDs(){
                { productId59, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId59, UnityEngine.Purchasing.GooglePlay.Name },
            });	
				// Unlimited wings, the four character packs and the two pakage bundles are all
				// one-time purchases.
				builder.AddProduct(productId60, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
                { productId60, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId60, UnityEngine.Purchasing.GooglePlay.Name },
            });	
				builder.AddProduct(productId61, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
                { productId61, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId61, UnityEngine.Purchasing.GooglePlay.Name },
            });	
				builder.AddProduct(productId62, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
                { productId62, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId62, UnityEngine.Purchasing.GooglePlay.Name },
            });	
				builder.AddProduct(productId63, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
                { productId63, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId63, UnityEngine.Purchasing.GooglePlay.Name },
            });	
				builder.AddProduct(productId64, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
                { productId64, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId64, UnityEngine.Purchasing.GooglePlay.Name },
            });	
				builder.AddProduct(productId65, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
                { productId65, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId65, UnityEngine.Purchasing.GooglePlay.Name },
            });	
				builder.AddProduct(productId66, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
                { productId66, UnityEngine.Purchasing.AppleAppStore.Name },
                { productId66, UnityEngine.Purchasing.GooglePlay.Name },
            });	
	    		// These are the characters with suffixes 50 to 64, matching indices 50 to 64 in
	    		// ProcessPurchase.
	    		builder.AddProduct(productId67, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId67, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId67, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId68, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId68, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId68, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId69, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId69, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId69, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId70, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId70, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId70, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId71, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId71, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId71, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId72, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId72, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId72, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId73, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId73, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId73, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId74, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId74, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId74, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId75, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId75, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId75, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId76, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId76, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId76, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId77, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId77, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId77, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId78, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId78, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId78, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId79, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId79, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId79, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId80, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId80, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId80, UnityEngine.Purchasing.GooglePlay.Name },
				});
				builder.AddProduct(productId81, UnityEngine.Purchasing.ProductType.NonConsumable, new UnityEngine.Purchasing.IDs(){
					{ productId81, UnityEngine.Purchasing.AppleAppStore.Name },
					{ productId81, UnityEngine.Purchasing.GooglePlay.Name },
				});

            // Hands the finished builder and this listener to Unity Purchasing. The result is not
            // returned here; it arrives later through OnInitialized or OnInitializeFailed.
            UnityEngine.Purchasing.UnityPurchasing.Initialize(this, builder);
	
        }
	/// <summary>
	/// Button handler for restoring purchases. The panel is shown even when RestorePurchase returns
	/// early because the store is not ready or the device is not Apple. The panel is hidden by a
	/// timer, not by the restore's own callback.
	/// </summary>
	public void RestoreBtn(){
	    RestorePurchase();
	    RestoreView.SetActive(true);
	    // The coroutine is started by name, so this string must match the method name; if
	    // RestoreCor is renamed without changing this string, the panel is never hidden.
	    StartCoroutine("RestoreCor");
	    
	}
	/// <summary>
	/// Hides the restore panel after a fixed delay, whatever happened to the restore itself.
	/// </summary>
	IEnumerator RestoreCor()
	{
	    // This is a real-time wait, so it still ends after 3.5 seconds when Time.timeScale is 0.
	    yield return new WaitForSecondsRealtime(3.5f);
	    RestoreView.SetActive(false);
	} 

        /// <summary>
        /// Starts a purchase for any registered ID that a UI button passes in. An ID that was not
        /// registered in InitializePurchasing makes WithID return null, and a product the store did
        /// not offer has availableToPurchase false; both cases only log. The result never comes
        /// back from this method but arrives later in ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        public void BuyProductID(string productId)
        {
            // If the stores throw an unexpected exception, use try..catch to protect my logic here.
            try
            {
                // If Purchasing has been initialized ...
                if (IsInitialized())
                {
                    // ... look up the Product reference with the general product identifier and the Purchasing 
                    // system's products collection.
                    UnityEngine.Purchasing.Product product = storeController.products.WithID(productId);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log("wellwork IAP"); 
                        Debug.Log(string.Format("!Purchasing product asychronously: '{0}'", product.definition.id));
                        // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                        // asynchronously.
                        storeController.InitiatePurchase(product);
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
                    // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                    // retrying initiailization.
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            // Complete the unexpected exception handling ...
            catch (System.Exception e)
            {
                // ... by reporting any unexpected exception for later diagnosis.
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }
	
	/// <summary>
	/// Buys the character currently selected in the lobby. The product ID is built from
	/// LobbyCharManager.aSaveIndex on the object named CharacterSet; for example, index 12 gives
	/// "character12", which is productId17. An index with no matching registered product, such as 0
	/// or 65, fails the lookup below and is only logged.
	/// </summary>
	public void BuyCharacterProductID()
        {
		
		//refresh
		string chareName = "character"+GameObject.Find("CharacterSet").gameObject.GetComponent<LobbyCharManager>().aSaveIndex.ToString(); 

            // If the stores throw an unexpected exception, use try..catch to protect my logic here.
            try
            {
                // If Purchasing has been initialized ...
                if (IsInitialized())
                {
                    // ... look up the Product reference with the general product identifier and the Purchasing 
                    // system's products collection.
                    UnityEngine.Purchasing.Product product = storeController.products.WithID(chareName);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        // From here the flow matches BuyProductID. ProcessPurchase later unlocks
                        // index N for "characterN" and calls buyCharacter_IAP to update the lobby.
                        Debug.Log(string.Format("!Purchasing product asychronously: '{0}'", product.definition.id));
                        // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                        // asynchronously.
                        storeController.InitiatePurchase(product);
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
                    // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                    // retrying initiailization.
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            // Complete the unexpected exception handling ...
            catch (System.Exception e)
            {
                // ... by reporting any unexpected exception for later diagnosis.
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration.
        public void RestorePurchase()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                // Returns without any on-screen feedback; when called from RestoreBtn, the restore
                // panel is still shown for 3.5 seconds.
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = extensionProvider.GetExtension<UnityEngine.Purchasing.IAppleExtensions>();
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

        // called when Unity IAP is ready to make purchases.
        public void OnInitialized(UnityEngine.Purchasing.IStoreController sc, UnityEngine.Purchasing.IExtensionProvider ep)
        {
            // IsInitialized returns true only after the two assignments below. Purchase and
            // restore requests made before this point are rejected with a log line.
            Debug.Log("OnInitialized : PASS");

            // Overall Purchasing system, configured with products for this application.
            storeController = sc;
            // Store specific subsystem, for accessing device-specific store features.
            extensionProvider = ep;
            
        }
    
        // called when Unity IAP encounters an unrecoverable initialization error.
        // 
        // Note that this will not be called if Internet is unavailable; Unity IAP
        // will attempt initialization until it becomes available.
        public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason reason)
        {
             // Only logs the reason. The static references stay null, so every purchase and
             // restore path keeps failing until InitializePurchasing is called again and succeeds.
             Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
        }

        // called when a purchase completes.
        //  
        // May be called at any time after OnInitialized.
	
        public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase(UnityEngine.Purchasing.PurchaseEventArgs args)
        {
	    
	// Runs for new purchases and also for purchases the store delivers again, such as Apple
	// restores, so each case below can run more than once for the same product. The receipt is
	// checked first, and only a valid receipt reaches the switch that grants content.
	Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
	// Starts as true, so content is withheld only when the validator rejects the receipt with an
	// IAPSecurityException.
	bool validPurchase = true; // Presume valid for platforms with no R.V.
	// Checks the receipt on the device using the store key data from GooglePlayTangle and
	// AppleTangle, together with the app's identifier. A receipt issued for a different app
	// identifier does not validate.
	var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(
				 UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), 
				 UnityEngine.Purchasing.Security.AppleTangle.Data(), 
				 Application.identifier);
	try {
	    // On Google Play, result will have a single product Id.
	   // On Apple stores, receipts contain multiple products.
	   var result = validator.Validate(args.purchasedProduct.receipt);
	   // Reached only when Validate did not throw. The loop below only logs each receipt entry and
	   // grants nothing.
	   Debug.Log("Receupt is Valid");
	   // For informational purposes, log each product in the result. 
	   // Know what you've bought
	   // For production purchase validation, use server as described in documentation.
	   foreach (UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt in result) {
	       Debug.Log(productReceipt.productID);
	       Debug.Log(productReceipt.purchaseDate);
	       Debug.Log(productReceipt.transactionID);
	   }

        } catch (UnityEngine.Purchasing.Security.IAPSecurityException) {
	    // An invalid receipt skips the whole switch, but the method still returns Complete below,
	    // so the store does not deliver this transaction again.
	    Debug.Log("Invalid receipt, not unlocking content");
	    validPurchase = false;
	}

	// The switch uses the product's general ID. That ID equals the constant strings above, because
	// each product was registered with the same string on both stores.
	if (validPurchase == true) {
	switch (args.purchasedProduct.definition.id) { // 소모성 재구매 가능, 비 소모성 재구매 불가능
	    
            // The consumable currency cases share one pattern. Each turns on the first child of
            // the reward animation object, fires its Alarm trigger, plays the fanfare, adds the
            // amount through InsCommon.Ins, and calls refreshItem so the shop and in-game counters
            // show the new totals. The animation object is used without a null check, and
            // GameObject.Find returns only active objects, so it must be active when the purchase
            // arrives. Here 150 hearts are added.
            case productId1:
		GameObject.Find("GetHeartAni(+300_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetHeartAni(+300_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		AudioController.Play("Fanfare");
		InsCommon.Ins.changeHeart(150);
		refreshItem();
		    break;

		case productId2 :
		GameObject.Find("GetHeartAni(+1200_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetHeartAni(+1200_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		AudioController.Play("Fanfare"); 
		InsCommon.Ins.changeHeart(1200);
		refreshItem();
		    break;

		// Each purchase of productId3 adds 40 revive goods, and productId4 below adds 120.
		case productId3 :
		    GameObject.Find("GetWingAni(+10_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetWingAni(+10_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		AudioController.Play("Fanfare");
		InsCommon.Ins.changeReviveGoods(40);
		refreshItem();
		    break;
		    
		case productId4 :
		    GameObject.Find("GetWingAni(+30_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetWingAni(+30_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		AudioController.Play("Fanfare");  
		InsCommon.Ins.changeReviveGoods(120);
		refreshItem();
		    break;
		    
		// Adds 10 keys per purchase and then refreshes the key counters.
		case productId5 :
		GameObject.Find("GetKeyAni(+20_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetKeyAni(+20_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		AudioController.Play("Fanfare");
		InsCommon.Ins.changeTotalKey(10);
		refreshItem();
		    break;
		    
            // The character cases share one pattern. Each records ownership of the index in
            // InsCommon.Ins, then calls LobbyCharManager.buyCharacter_IAP to update the lobby, but
            // only if the CharacterSet object is active. Outside the lobby, only the stored
            // ownership changes.
            case productId6: // 젖소
	    	InsCommon.Ins.changePurchasedCharacter(1); // 1 : cow

		if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();	    
		}
		break;
		    
            case productId7: // 얼룩말
	    	InsCommon.Ins.changePurchasedCharacter(2); // 2 : Zebra

				if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		 }
		break;
		    
            case productId8:// 돼지
	    	InsCommon.Ins.changePurchasedCharacter(3); // 3 : Pig

				if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;
		    
		case productId9:// 시바
	    	InsCommon.Ins.changePurchasedCharacter(4); // 4 : Shiba

				if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;
		    
            // productId6 through productId34 unlock indices 1 through 29, which is the constant's
            // number minus 5. Here productId10 gives index 5.
            case productId10:// 사자
	    		InsCommon.Ins.changePurchasedCharacter(5);  // 5 : Lion
				if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

            case productId11:// 고릴라
	    	InsCommon.Ins.changePurchasedCharacter(6); // 6 : Gorilla

				if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

            case productId12:// 라쿤
	    	InsCommon.Ins.changePurchasedCharacter(7); // 7 : Raccoon

				if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

            case productId13:// 여우
	    	InsCommon.Ins.changePurchasedCharacter(8); // 8 : Fox

				if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

            case productId14: // 리트리버
	    	InsCommon.Ins.changePurchasedCharacter(9); // 9 : Retriever


			if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

            case productId15:// 판다
	    	InsCommon.Ins.changePurchasedCharacter(10); // 10 : Panda


			if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

            case productId16: // 하마
	    	InsCommon.Ins.changePurchasedCharacter(11); // 11 : Hippo

			if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

		case productId17:// 레이싱 얼룩말
	    InsCommon.Ins.changePurchasedCharacter(12); // 12 : ZebraRacing

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

		case productId18:
			InsCommon.Ins.changePurchasedCharacter(13); // 13 : Porche

			if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId19:
	    	InsCommon.Ins.changePurchasedCharacter(14); // 14 : Honda

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId20:
	    InsCommon.Ins.changePurchasedCharacter(15); // 15 : BMW

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId21:
	    InsCommon.Ins.changePurchasedCharacter(16); // 16 : Audi

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId22:
	    	InsCommon.Ins.changePurchasedCharacter(17); // 17 : Burberry

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId23:
	    	InsCommon.Ins.changePurchasedCharacter(18); // 18 : Balmain

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId24:
	    	InsCommon.Ins.changePurchasedCharacter(19); // 19 : Saint_Laurent

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId25:
	    	InsCommon.Ins.changePurchasedCharacter(20); // 20 : Louis_Vuitton

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}   
		break;

		case productId26:
	    	InsCommon.Ins.changePurchasedCharacter(21); // 21 : Dolce

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId27:
	    	InsCommon.Ins.changePurchasedCharacter(22); // 22 : Givenchy

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		   }
		break;

		case productId28:
	    	InsCommon.Ins.changePurchasedCharacter(23); // 23 : Versace

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId29:
	    	InsCommon.Ins.changePurchasedCharacter(24); // 24 : Chanel

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

		case productId30:
	    	InsCommon.Ins.changePurchasedCharacter(25); // 25 : Zebra_Fashion

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

		case productId31:
	    	InsCommon.Ins.changePurchasedCharacter(26); // 26 : taylor_swift


			if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId32:
	    	InsCommon.Ins.changePurchasedCharacter(27); // 27 : Beyonce

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
		}
		break;

		case productId33:
	    	InsCommon.Ins.changePurchasedCharacter(28); // 28 : Rihanna

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		case productId34:
	    	InsCommon.Ins.changePurchasedCharacter(29); // 29 : Jennifer

		   if (GameObject.Find("CharacterSet") != null){
		    GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP();
			}
		break;

		// This bundle grants no item here. It sets the bundle-bought flag and then, if
		// InappManager is active, asks it to refresh its own display.
		case productId35:
		InsNonGameData.Ins.changeIsBuyBundleProduct(true);

		   if (GameObject.Find("InappManager") != null){
		    GameObject.Find("InappManager").GetComponent<InappManager>().refreshItem();
		 }
		break;

		// Ads are removed through InappManager.purchaseAdRemove only when that object is active,
		// but the bundle flag is set either way.
		case productId36:
		   if (GameObject.Find("InappManager") != null){
		    	GameObject.Find("InappManager").GetComponent<InappManager>().purchaseAdRemove();
			}
		InsNonGameData.Ins.changeIsBuyBundleProduct(true);

		break;

		// Numbering resumes at 30 for productId37, so in this group the index is the constant's
		// number minus 7: productId37 to productId39 unlock 30 to 32.
		case productId37:
	    	InsCommon.Ins.changePurchasedCharacter(30); // 30 : Emma

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId38:
	    	InsCommon.Ins.changePurchasedCharacter(31); // 31 : Keira

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		 }
		break;

		case productId39:
	    	InsCommon.Ins.changePurchasedCharacter(32); // 32 : Julia

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		// Unlimited hearts. This case plays the reward animation, plays NewRecord only while an
		// object named Player exists, then plays the fanfare.
		case productId40:
		    GameObject.Find("GetHeartAni(+Infinite_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetHeartAni(+Infinite_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		
		   if (GameObject.Find("Player") != null){
		    	AudioController.Play("NewRecord"); 
		}
		
	           AudioController.Play("Fanfare");

		// The InappManager call runs only when that object is active. The flag assignment below
		// does not depend on it, so the unlimited-heart state is stored even outside the shop.
		if (GameObject.Find("InappManager") != null){
		    GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteHeart();
		 }

		InsNonGameData.Ins.aIsInfiniteHeart = true;

		InsNonGameData.Ins.changeIsBuyBundleProduct(true);

		break;

		// Grants the same as productId40 (the InappManager call, aIsInfiniteHeart and the bundle
		// flag), but without the reward animation or the fanfare.
		case productId41:
		if (GameObject.Find("InappManager") != null){
		    GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteHeart();
		}
		   // NewRecord is played only when an object named Player is active in the scene.
		   if (GameObject.Find("Player") != null){
		    	AudioController.Play("NewRecord"); 
		}
		InsNonGameData.Ins.changeIsBuyBundleProduct(true);

		InsNonGameData.Ins.aIsInfiniteHeart = true;

		break;

		// productId42 to productId58 unlock indices 33 to 49, which is the constant's number minus
		// 9. For example, productId42 gives 33.
		case productId42:
	    	InsCommon.Ins.changePurchasedCharacter(33); // 33 : kate

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			
		}
		break;

		case productId43:
	    	InsCommon.Ins.changePurchasedCharacter(34); // 34 : nicole

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId44:
	    	InsCommon.Ins.changePurchasedCharacter(35); // 35 : gal

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId45:
	    	InsCommon.Ins.changePurchasedCharacter(36); // 36 : megan

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId46:
	    	InsCommon.Ins.changePurchasedCharacter(37); // 37 : quickatchet

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId47:
	    	InsCommon.Ins.changePurchasedCharacter(38); // 38 : minnie

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId48:
	    	InsCommon.Ins.changePurchasedCharacter(39); // 39 : cutecat

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId49:
	    	InsCommon.Ins.changePurchasedCharacter(40); // 40 : dora

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId50:
	    	InsCommon.Ins.changePurchasedCharacter(41); // 41 : piggy

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId51:
	    	InsCommon.Ins.changePurchasedCharacter(42); // 42 : peppa

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		case productId52:
	    	InsCommon.Ins.changePurchasedCharacter(43); // 43 : pooh

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		case productId53:
	    	InsCommon.Ins.changePurchasedCharacter(44); // 44 : baboy

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		case productId54:
	    	InsCommon.Ins.changePurchasedCharacter(45); // 45 : spongebob

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		case productId55:
	    	InsCommon.Ins.changePurchasedCharacter(46); // 46 : pou

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		case productId56:
	    	InsCommon.Ins.changePurchasedCharacter(47); // 47 : shin의 액션Character

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		case productId57:
	    	InsCommon.Ins.changePurchasedCharacter(48); // 48 : marshell

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		case productId58:
	    	InsCommon.Ins.changePurchasedCharacter(49); // 49 : skye

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
		}
		break;

		// A consumable that adds 250 revive goods per purchase. It uses the same animation, sound
		// and refreshItem steps as the smaller wing products, plus NewRecord when a Player object
		// is active.
		case productId59:
		    GameObject.Find("GetWingAni(+250_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetWingAni(+250_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		
	       if (GameObject.Find("Player") != null){
		    AudioController.Play("NewRecord"); 
		}
		
		 AudioController.Play("Fanfare");

		InsCommon.Ins.changeReviveGoods(250);

		refreshItem();

		break;

		// Unlimited revive goods; this mirrors productId40 for wings. It sets aIsInfiniteWing
		// directly as well as through InappManager, and it ends with refreshItem.
		case productId60:
		    GameObject.Find("GetWingAni(+Infinite_Inapp)").transform.GetChild(0).gameObject.SetActive(true);
		    GameObject.Find("GetWingAni(+Infinite_Inapp)").GetComponent<Animator>().SetTrigger("Alarm");
		AudioController.Play("Fanfare");

		   	if (GameObject.Find("Player") != null){
		    AudioController.Play("NewRecord"); 
		}
		if (GameObject.Find("InappManager") != null){
		    GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteWing();
		}

		// The bundle flag and the unlimited-wing flag are stored on InsNonGameData.Ins whether or
		// not InappManager was found above.
		InsNonGameData.Ins.changeIsBuyBundleProduct(true);

		InsNonGameData.Ins.aIsInfiniteWing = true;	

		refreshItem();
		
		break;

		// This pack unlocks indices 9 to 18: i runs from 9 while it is below 19, which is ten
		// characters. The lobby is refreshed once after the loop, not once per character.
		case productId61:
			for (int i = 9; i < 19; i++){
				InsCommon.Ins.changePurchasedCharacter(i); 
			}

			if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		// Unlocks indices 19 to 28, ten characters, followed by one lobby refresh.
		case productId62:
			for (int i = 19; i < 29; i++){
				InsCommon.Ins.changePurchasedCharacter(i); 
			}

			if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		// Unlocks indices 29 to 38, ten characters, followed by one lobby refresh.
		case productId63:
			for (int i = 29; i < 39; i++){
				InsCommon.Ins.changePurchasedCharacter(i); 
			}

			if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		// The loop runs eleven times, from 39 to 49. Index 40 is skipped, so ten characters are
		// unlocked: 39 and 41 to 49.
		case productId64:
			for (int i = 39; i < 50; i++){
				if (i != 40)
				{
					InsCommon.Ins.changePurchasedCharacter(i); 
				}
			}

			if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		// Grants both unlimited flags, 6000 coins and 20 keys. The InappManager calls run only if
		// that object is active, while the flags and amounts are applied regardless.
		case productId65:
			InsNonGameData.Ins.changeIsBuyBundleProduct(true);

		    if (GameObject.Find("InappManager") != null){
		    	GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteHeart();
				GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteWing();
			}

			InsNonGameData.Ins.aIsInfiniteHeart = true;
			InsNonGameData.Ins.aIsInfiniteWing = true;

			// Coins are added only in this case, and refreshItem below does not redraw a coin
			// counter.
			InsCommon.Ins.changeTotalCoin(6000);
			InsCommon.Ins.changeTotalKey(20);

		    refreshItem();
		break;

		// Unlocks indices 0 through 49 in fifty calls, including index 0, which no single
		// characterN product uses. Indices 50 and above are not covered. It also switches on both
		// unlimited flags and adds 20 keys, but unlike productId65 it adds no coins.
		case productId66:
			for (int i = 0; i < 50; i++){
				InsCommon.Ins.changePurchasedCharacter(i); 
			}

			InsNonGameData.Ins.changeIsBuyBundleProduct(true);

		    if (GameObject.Find("InappManager") != null){
		    	GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteHeart();
				GameObject.Find("InappManager").GetComponent<InappManager>().purchaseInfinteWing();
			}

			InsNonGameData.Ins.aIsInfiniteHeart = true;
			InsNonGameData.Ins.aIsInfiniteWing = true;

			InsCommon.Ins.changeTotalKey(20);
		    refreshItem();

			// 캐릭터 리프레시
			if (GameObject.Find("CharacterSet") != null){
		    	// The lobby is refreshed once, after all fifty unlocks and the item refresh.
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		// productId67 to productId81 unlock indices 50 to 64, which is the constant's number minus
		// 17. No pack or pakage bundle covers these indices.
		case productId67:
	    	InsCommon.Ins.changePurchasedCharacter(50);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId68:
	    	InsCommon.Ins.changePurchasedCharacter(51);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId69:
	    	InsCommon.Ins.changePurchasedCharacter(52); // 52 : jenner

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId70:
	    	InsCommon.Ins.changePurchasedCharacter(53); // 53 : gomez

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId71:
	    	InsCommon.Ins.changePurchasedCharacter(54); // 54 : hadid

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId72:
	    	InsCommon.Ins.changePurchasedCharacter(55);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId73:
	    	InsCommon.Ins.changePurchasedCharacter(56);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId74:
	    	InsCommon.Ins.changePurchasedCharacter(57);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId75:
	    	InsCommon.Ins.changePurchasedCharacter(58);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId76:
	    	InsCommon.Ins.changePurchasedCharacter(59);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId77:
	    	InsCommon.Ins.changePurchasedCharacter(60);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId78:
	    	InsCommon.Ins.changePurchasedCharacter(61);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId79:
	    	InsCommon.Ins.changePurchasedCharacter(62);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId80:
	    	InsCommon.Ins.changePurchasedCharacter(63); // 63 : elsa

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

		case productId81:
	    	InsCommon.Ins.changePurchasedCharacter(64);

		   if (GameObject.Find("CharacterSet") != null){
		    	GameObject.Find("CharacterSet").GetComponent<LobbyCharManager>().buyCharacter_IAP(); 
			}
		break;

            // Unrecognized product identifier
            default:
                 // An ID with no case grants nothing, but the displays are still refreshed.
                 refreshItem();
                break;
        }
	}
       
	    // Complete is returned on every path, including a rejected receipt. Unity Purchasing
	    // therefore treats each delivered transaction as finished and does not deliver it again on
	    // the next launch.
	    return UnityEngine.Purchasing.PurchaseProcessingResult.Complete;
	    // Return a flag indicating whether this product has completely been received, or if the application needs 
	    // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
	    // saving purchased products to the cloud, and when that save is delayed. 
	} // public UnityEngine.Purchasing.PurchaseProcessingResult ProcessPurchase
	
	public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
	{
		// Only logs the store-specific ID and the failure reason; no game state or UI is changed
		// here.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	} // public void OnPurchaseFailed

	/// <summary>
	/// Repaints item counts wherever the matching UI objects are active. Each block looks up an
	/// object by name and is skipped when that object is absent, so only the parts of the UI
	/// present in the current scene are touched.
	/// </summary>
	public void refreshItem(){

Debug.Log("refreshiItem");
		// inappshop all objects 
		if(GameObject.Find("InAppShop(Off)")!=null){

			// The counters are reached through fixed child indices. Under the path of children 0,
			// 0, 0, 1, child 0 holds the heart texts, child 1 the revive-goods texts and child 2
			// the key texts, each in its children 3 and 4. Reordering these objects in the
			// hierarchy changes which Text gets which value, or throws if an index no longer
			// exists.
			GameObject InappShop = GameObject.Find("InAppShop(Off)").gameObject;
			// Both text children of a row receive the same total, e.g. children 3 and 4 of the
			// heart row both show aTotalHeart.
			InappShop.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
			InappShop.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
			InappShop.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
			InappShop.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
			InappShop.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.transform.GetChild(2).gameObject.transform.GetChild(3).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
			InappShop.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.transform.GetChild(2).gameObject.transform.GetChild(4).gameObject.GetComponent<Text>().text = InsCommon.Ins.aTotalKey.ToString();
		}

		if(GameObject.Find("SelectStage(Off)")!=null){

			GameObject stageSetOff = GameObject.Find("SelectStage(Off)").gameObject;
			// The child path 1, then 0, then 4 must lead to the StageScrollManager, which then
			// refreshes its own item display.
			stageSetOff.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(4).GetComponent<StageScrollManager>().refreshItem();
		}

		if(GameObject.Find("ReChargeHeartSet")!=null){ // key useostates are need to refesh
				GameObject rechargeHeart = GameObject.Find("ReChargeHeartSet").gameObject; 

				// The recharge panel is closed through UISetControl on its first child instead of
				// being refreshed in place.
				rechargeHeart.GetComponent<UISetControl>().closeSet(rechargeHeart.transform.GetChild(0).gameObject);
		}

		// Each active in-game result panel (win, checkpoint, fail) refreshes its text through the
		// CheckPointSetManager on its first child.
		if(GameObject.Find("InGameUIWinSet")!=null){
	    GameObject.Find("InGameUIWinSet").transform.GetChild(0).GetComponent<CheckPointSetManager>().refreshinform();
		}

		if(GameObject.Find("InGameUICheckPointSet")!=null){
	    GameObject.Find("InGameUICheckPointSet").transform.GetChild(0).GetComponent<CheckPointSetManager>().refreshinform();
		}

		if(GameObject.Find("InGameUIFailSet")!=null){
	    GameObject.Find("InGameUIFailSet").transform.GetChild(0).GetComponent<CheckPointSetManager>().refreshinform();
		}

		// Plays the fanfare whenever a Player object exists. Consumable cases that call
		// refreshItem have already played it once, so in that case it is heard a second time.
		if (GameObject.Find("Player") != null){
		    AudioController.Play("Fanfare");
		}
	}
    }
