using UnityEngine;

/// <summary>
/// Opens store pages for this app's publisher search and for the app's own listing, both built from
/// the bundle identifier.
/// </summary>
public class URLButton : MonoBehaviour
{
    string bundle;
    string companyName;

	void Awake ()
	{

        // Cached once so both buttons read the same identifier.
        bundle = Application.bundleIdentifier;
	}

    
	void SetCompanyName ()
	{ 
        // The publisher prefix is the bundle identifier up to its second dot. If no case matches,
        // companyName keeps its earlier value, which is null on the first call.
        int prefixEnd = bundle.IndexOf('.', bundle.IndexOf('.') + 1);
        switch (prefixEnd < 0 ? bundle : bundle.Substring(0, prefixEnd))
        {    
            case "com.evrotro":
                companyName = "Contoso+Apps";
            	break;
			case "com.sellatia":        
    			companyName = "Fabrikam+Interactive";
            	break;
            case "com.zalteza":
    			companyName = "Northwind+Entertainment";
            	break;
            case "com.renvezo":
                companyName = "Tailspin+Media";
				break;
            case "com.bridavan":
    			companyName = "Litware+Soft";
            	break;
        }
	}
    
    public void FreeGamesBtn ()
    {
        SetCompanyName();        
        
        if (Debug.isDebugBuild) { Debug.Log(companyName); }

        // The company names contain '+' in place of spaces, so they can go straight into the
        // search query.
        Application.OpenURL("market://search?q=pub:" + companyName);
    }

    public void RateUs ()
    {
        if (Debug.isDebugBuild) { Debug.Log(bundle); }

        // Links to this app's own listing, so the bundle identifier must match the published one.
        Application.OpenURL ("market://details?id=" + bundle);
    }
}
