/*
 * Declares callback delegate types for rewarded video, product price lookup, purchase, audio start
 * and finish, ad show and close, push ads and app wall events. All of them return nothing.
 */
using UnityEngine;

public delegate void delnotfinshRewardedVedioCallBack(string vediotag);
public delegate void delfinshRewardedVedioCallBack(string vediotag);
/// <summary>
/// Passes the product id, currency name and price as strings, plus an int result flag.
/// </summary>
public delegate void delgetProductPriceCallBack(string ret_purchaseid, string currencyshortname, string productprice, int ifgetproduct_success);
public delegate void delpurchaseCallBack(string purchaseid, int ifpurchase_success);
public delegate void delstartAudioCallBack();

public delegate void delfinishAudioCallBack();
public delegate void delshowAdCallBack();
public delegate void delpushadshowCallBack();
public delegate void delpushadclclickCallBack();

public delegate void delpushadcloseCallBack();
public delegate void delcloseAdCallBack();
public delegate void delAppWallClickCallBack(string appName);
public delegate void delAppWallCloseCallBack();
