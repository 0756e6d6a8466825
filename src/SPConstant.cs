/*
 * Holds process-wide settings read by the table and card code. These are the four fixed-card lists
 * that a new deal consumes and clears, the RESUME and DEBUG switches, layout vectors and ad
 * identifiers. Helpers build a referrer query string from PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
public class SPConstant {
	#region fix card
	/// <summary>
	/// Preset hands for seats 0 to 3; BaseTable clears each list after dealing it.
	/// </summary>
	public static List<SimpleCard> cardList1 = new List<SimpleCard>();
	public static List<SimpleCard> cardList2 = new List<SimpleCard>();
	public static List<SimpleCard> cardList3 = new List<SimpleCard>();
	public static List<SimpleCard> cardList4 = new List<SimpleCard>();
	#endregion
	public static string IMG_POKER = null;
	
	public static bool WHELL_CLOCK = true;
	/// <summary>
	/// When true, Card.showCard shows every card face up.
	/// </summary>
	public static bool DEBUG = false;
	public static float BotThinkingTime = 0.5f;
	public static bool useFixCards = false;
	public static bool RESUME = false;
	public static bool isAdsTop;
	
	
	public static Vector3 GRID_SCALE_1 = new Vector3(1, 1, 1);
	public static Vector3 GRID_SCALE_2 = new Vector3(2.1f, 2.1f, 1);
	public static Vector3 PLAYER_GRID_SCALE = new Vector3 (1.6f,1.7f,1);
	public static Vector3 PLAYER_GRID_SCALE_3x4 = new Vector3 (1.5f,1.5f,1);

	public static Vector3 AppBannerTopPos = new Vector3 (0, 250, 0);
	public static Vector3 AppBannerBottomPos = new Vector3(0, -250, 0);
	
	public static int Version = 1;

	public static string BANNER_NHO = "YOUR_SMALL_BANNER_AD_UNIT_ID";
	public static string BANNER_TO = "YOUR_LARGE_BANNER_AD_UNIT_ID";
	public static string BANNER_NHO_IOS = "";
	public static string BANNER_TO_IOS = "";
	public static string BANNER_NHO_WP = "c";
	public static string BANNER_TO_WP = "";
	public static int NOOB = -15;
	public static int NORMAL = 6;
	public static int GOOD = 15;
	public static int EXPERTS = 30;

	/// <summary>
	/// With CP_NAME unset and no stored referrer this yields referrer=cp=tlmn; a stored referrer
	/// a=b gives referrer=cp=tlmn&amp;a=b after trimming.
	/// </summary>
	public static string getReferrer(){
		
		string referrer = PlayerPrefs.GetString ("referrer");
		if (string.IsNullOrEmpty (referrer))
			return "referrer=" + SPConstant.getCP ();
		else
			return "referrer=" + SPConstant.getCP () + "&" + referrer.Trim ();
	}
	
	public static string getCP(){
		return "cp=" + PlayerPrefs.GetString ("CP_NAME","tlmn").Trim ();
	}
	public static bool isUseCustomAds(){
		return false;
	}
}
