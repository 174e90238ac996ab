// Stand-in for the Unity IAP billing wrapper: nothing is bought, so ads stay on
// (Status_Admob_Purchase stays true unless a test changes it).
public class Unity_PurchaiseIAP
{
    private static Unity_PurchaiseIAP instance;
    public static Unity_PurchaiseIAP Instance
    {
        get { if (instance == null) instance = new Unity_PurchaiseIAP(); return instance; }
    }

    public bool Status_Admob_Purchase = true;
}
