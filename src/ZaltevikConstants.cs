/*
 * Shared string keys for the share image, store links, win and loss messages, description and game
 * name. They are static fields, not constants, so they can be reassigned.
 */
using UnityEngine;
using zaltevik;

public static class ZaltevikConstants{
	
	public static string URL_FACEBOOK_IMAGE = "facebook_image";
	public static string URL_LINK_MARKET = "market_link";
	public static string URL_LINK_APPSTORE = "appstore_link";
	
	public static string MESSAGE_WIN = "message_win";
	public static string MESSAGE_LOST =  "message_lost";
	public static string DESCRIPTION = "description";
	public static string GAME_NAME = "game_name";
}
