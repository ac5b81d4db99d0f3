/*
 * Lazily created singleton that turns a chosen network into a finished post. Each public post
 * method picks a message builder, then sends Facebook posts through shareOnFacebook, which adds an
 * image URL, a platform-dependent link and a description, while Twitter posts go straight to the
 * wrapper. Every message ends with the store link for the running platform.
 */
using UnityEngine;
using zaltevik;

/// <summary>
/// Builds win, loss and recommendation posts and hands them to ZaltevikWrapper; posts to any
/// unlisted network are ignored.
/// </summary>
public class ZaltevikSocialManager : MonoBehaviour
{
	public enum SOCIAL_NETWORK
	{
		FACEBOOK,
		TWITTER
	}

#region STANDARD_SHIT
	
	/// <summary>
	/// Cached component, filled on the first read of instance and reused afterwards.
	/// </summary>
	private static ZaltevikSocialManager so_Instance = null;
	
	public static ZaltevikSocialManager instance
	{
		get
		{
			if(so_Instance == null)
			{
				// Searches the scene first so an existing component is reused rather than a second
				// one added.
				so_Instance = FindObjectOfType(typeof(ZaltevikSocialManager)) as ZaltevikSocialManager;
				
				if(so_Instance == null)
				{
					Util.showLog("Could not locate an ZaltevikSocialManager object. Creating one...");

					// Attaches to a GameObject named UIManager if one exists, otherwise to a new
					// dedicated object.
					GameObject go = GameObject.Find("UIManager");
					
					if(go == null)
					{
						go = new GameObject("ZaltevikSocialManager");
					}
					
					so_Instance = go.AddComponent(typeof(ZaltevikSocialManager)) as ZaltevikSocialManager;
				}
			}
			
			return so_Instance;
		}
	}
#endregion
	
#region SOCIAL
	public void PostMessageWin(SOCIAL_NETWORK _socialNetwork)
	{
		switch (_socialNetwork) {
		case SOCIAL_NETWORK.FACEBOOK :
			shareOnFacebook(ZaltevikConstants.DESCRIPTION, getWinMessage());
			break;
			
		case SOCIAL_NETWORK.TWITTER :
			shareOnTwitter(getWinMessage());
			break;
			
		default:
			break;
		}
	}

	public void PostMessageLost(SOCIAL_NETWORK _socialNetwork)
	{
		switch (_socialNetwork) {
		case SOCIAL_NETWORK.FACEBOOK :
			shareOnFacebook(ZaltevikConstants.DESCRIPTION, getLostMessage());
			break;
			
		case SOCIAL_NETWORK.TWITTER :
			shareOnTwitter(getLostMessage());
			break;
			
		default:
			break;
		}
	}
				
	public void PostShare(SOCIAL_NETWORK _socialNetwork)
	{
		switch (_socialNetwork) {
		case SOCIAL_NETWORK.FACEBOOK :
			shareOnFacebook(ZaltevikConstants.DESCRIPTION, getShareMessage());
			break;
			
		case SOCIAL_NETWORK.TWITTER :
			shareOnTwitter(getShareMessage());
			break;
			
		default:
			break;
		}
	}
	
	private void shareOnFacebook(string _description, string _message)
	{
		// Default link kept on platforms other than Android and iPhone, such as the editor.
		string linkStore = "www.gamestudio.example";
		
		if (Application.platform == RuntimePlatform.Android) {
			linkStore = ZaltevikConstants.URL_LINK_MARKET;
		} else if( Application.platform == RuntimePlatform.IPhonePlayer) {
			linkStore = ZaltevikConstants.URL_LINK_APPSTORE;
		}

		ZaltevikWrapper.getInstance().shareOnFacebook(ZaltevikConstants.URL_FACEBOOK_IMAGE, linkStore, _description, _message);
	}
	
	private void shareOnTwitter(string _message)
	{
		ZaltevikWrapper.getInstance().shareOnTwitter(_message);
	}
	
	private string getLostMessage()
	{
		// On Android this gives MESSAGE_LOST + " playing " + GAME_NAME + " " + URL_LINK_MARKET; on
		// other platforms the text ends with a bare trailing space.
		return ZaltevikConstants.MESSAGE_LOST + " playing " + ZaltevikConstants.GAME_NAME + " " + getStoreLink();
	}
	
	private string getWinMessage()
	{
		return ZaltevikConstants.MESSAGE_WIN + " playing " + ZaltevikConstants.GAME_NAME + " " + getStoreLink();
	}
	
	private string getShareMessage()
	{
		// Stays empty off Android and iPhone, so the text becomes "You should try " + GAME_NAME
		// with nothing after it.
		string storeName = string.Empty;
		
		if (Application.platform == RuntimePlatform.Android) {
			storeName = " on the Android Market! ";
		} else if( Application.platform == RuntimePlatform.IPhonePlayer) {
			storeName = " on the Apple Store! ";
		}
				
		return "You should try " + ZaltevikConstants.GAME_NAME + storeName + getStoreLink();
	}
	
	private string getStoreLink()
	{
		if (Application.platform == RuntimePlatform.Android) {
			return ZaltevikConstants.URL_LINK_MARKET;
		} else if( Application.platform == RuntimePlatform.IPhonePlayer) {
			return ZaltevikConstants.URL_LINK_APPSTORE;
		}
		
		// Other platforms get no link, leaving messages without a URL.
		return string.Empty;
	}
#endregion
}
