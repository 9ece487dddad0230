/*
 * Runs an in-game shop panel that opens and closes through UIAnimation and sells three currency
 * packs through UM_InAppPurchaseManager. Each store purchase re-attaches
 * OnPurchaseFlowFinishedAction, which detaches itself when the result arrives and credits soft
 * currency through SaveLoad according to the product id. A second path goes through a modal
 * confirm dialog: a purchase method sets a Reward flag, the dialog's Unlock button calls
 * ConfirmedPurchase, and that method acts on the set flag. Every completed path clears the flags
 * and closes the shop.
 */
using UnityEngine;
using SmartLocalization;


public class Shop : MonoBehaviour
{
   /// <summary>
   /// When true, ConfirmedPurchase credits the currency amounts directly instead of starting a
   /// store purchase.
   /// </summary>
   [SerializeField] public bool _disableShop = false;
   [SerializeField] public UIAnimation ui_animation;
   [SerializeField] public GameObject ShopPanel;
   [SerializeField] public GameObject ShopButton;
   [SerializeField] public string ConfirmMessage = "Do you want to purchase: ";
   bool _purchaseDone = false;
   /// <summary>
   /// Flags record which offer awaits confirmation; ConfirmedPurchase checks them in order from
   /// option1 to option4 and acts on the first one set, and ResetPurchaseInfo clears all of them.
   /// </summary>
   private bool Reward_Ad = false;
   private bool Reward_option1 = false;
   private bool Reward_option2 = false;
   private bool Reward_option3 = false;
   private bool Reward_option4 = false;

   void Awake()
   {
       // Hidden in Awake so the panel starts closed before any Start runs; OpenShop shows it
       // later.
       ShopPanel.SetActive(false);
   }

   void Start()
   {
        SetupBuyOptions();
   }

   public void OpenShop()
   {
       ui_animation.OpenUIPanel(ShopPanel, 2000);
   }

   public void CloseShop()
   {
       ui_animation.CloseUIPanel(ShopPanel, 2000);
   }
   
   /// <summary>
   /// Builds a two-button modal: Unlock runs ConfirmedPurchase and then closes the panel, while
   /// Back closes it and clears the flags so a later confirmation can't act on a stale choice. The
   /// text is ConfirmMessage plus the description, e.g. "Do you want to purchase: 10.000 parts?".
   /// </summary>
   private void ConfirmPurchase(string _desciption)
   {
        ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();
        EventButtonDetails buy = new EventButtonDetails();
        buy.action = () => {

            ConfirmedPurchase();
            confirmPanel.ClosePanel();
        };
        buy.buttonTitle = "Unlock";
        EventButtonDetails toMenu = new EventButtonDetails();
        toMenu.action = () => {
            confirmPanel.ClosePanel();
            ResetPurchaseInfo();
        };
        toMenu.buttonTitle = "Back";
        confirmPanel.NewChoice(buy, toMenu, ConfirmMessage + _desciption);
   }

   private void SetupBuyOptions()
   {
       // Subscribes once at Start; because the handler removes itself on the first result, each
       // purchase call adds it again.
       UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
   }

   public void WatchAd()
   {
        SocialManager.Instance.ShowRewardedAd(false);
        Reward_Ad = true;
   }

   public void Purchase_option1()
   {
       // Removing before adding leaves exactly one subscription even when the handler is still
       // attached from Start or an earlier tap, so a single result credits currency only once.
       UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
       UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
       UM_InAppPurchaseManager.Client.Purchase("currencySmall");
   }

   public void Purchase_option2()
   {
       UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
       UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
       UM_InAppPurchaseManager.Client.Purchase("currencyMedium");
   }

   public void Purchase_option3()
   {
       UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
       UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
       UM_InAppPurchaseManager.Client.Purchase("currencyBig");
   }

   public void Purchase_option4()
   {
       // Starts no store purchase; it sets its flag and opens the confirm dialog instead.
       _purchaseDone = false;
       Reward_option4 = true;
       ConfirmPurchase("10.000 parts?");
   }

   public void ResetPurchaseInfo()
   {
       Reward_Ad = false;
       Reward_option1 = false;
       Reward_option2 = false;
       Reward_option3 = false;
       Reward_option4 = false;
   }

   /// <summary>
   /// Without _disableShop, options 1 to 3 start the matching store purchase, and the result
   /// handler credits the currency later. With it set, they credit the same 150, 700 or 2000
   /// immediately. Either way, the flags are reset and the shop closes right away, even while a
   /// store purchase is still pending.
   /// </summary>
   public void ConfirmedPurchase()
   {
       if(Reward_option1)
       {
           if(_disableShop == true)
           {
               SaveLoad.SaveAddedSoftCurrency(150);
           }
           else
           {
               UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
               UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
               UM_InAppPurchaseManager.Client.Purchase("currencySmall");

           }
       }
       else if(Reward_option2)
       {
           if(_disableShop == true)
           {
               SaveLoad.SaveAddedSoftCurrency(700);
           }
           else
           {
               UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
               UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
               UM_InAppPurchaseManager.Client.Purchase("currencyMedium");

           }
       }
       else if(Reward_option3)
       {
           if(_disableShop == true)
           {
               SaveLoad.SaveAddedSoftCurrency(2000);
           }
           else
           {
               UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
               UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
               UM_InAppPurchaseManager.Client.Purchase("currencyBig");

           }

       }
       else if(Reward_option4)
       {
       }
       ResetPurchaseInfo();
 	   CloseShop();
   }

    /// <summary>
    /// Unsubscribes first so a result is handled once. On success it maps the product id to an
    /// amount (currencySmall 150, currencyMedium 700, currencyBig 2000). An unmatched id or a
    /// failed result credits nothing, and the status text reports the outcome.
    /// </summary>
    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

        if (result.isSuccess)
        {
            UM_ExampleStatusBar.text = "Product " + result.product.id + " purchase Success";
            if(result.product.id == "currencySmall")
            {
                SaveLoad.SaveAddedSoftCurrency(150);
                print("succesfully Purchased 150");
            }
           else if(result.product.id == "currencyMedium")
            {
                SaveLoad.SaveAddedSoftCurrency(700);
                print("succesfully Purchased 700");
            }            
           else if(result.product.id == "currencyBig")
            {
                SaveLoad.SaveAddedSoftCurrency(2000);
                print("succesfully Purchased 2000");
            }
        }
        else
        {
            UM_ExampleStatusBar.text = "Product " + result.product.id + " purchase Failed";
        }

        // Both success and failure clear the flags and close the shop.
        ResetPurchaseInfo();
 	   	CloseShop();

    }       
}
