// Stand-in for the two ad services: no ad is shown, a log line says where one would be.
using UnityEngine;

public class MIBEVO_Show
{
    public static readonly MIBEVO_Show Instance = new MIBEVO_Show();

    public void ShowNow()
    {
        Debug.Log("Ad: MIBEVO interstitial would show");
    }
}

public class GMHZ_Show
{
    public static readonly GMHZ_Show Instance = new GMHZ_Show();

    public void ShowNow()
    {
        Debug.Log("Ad: GMHZ interstitial would show");
    }
}
