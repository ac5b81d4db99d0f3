/*
 * Builds and runs the central menu screen at screen position (0, 0), which holds a share image,
 * Facebook and Twitter buttons, and sound and music toggles. preDefineScreen registers it as the
 * menu's current screen. preInitScreen then gives a default to any texture a subclass has not set
 * through the protected setters, creates the widgets, and sends the menu on to the world or level
 * screen according to static jump flags. The game manager's goToNextLevel and goToHomeScreen set
 * those flags before loading the main menu. preDrawScreen and preProcessTouch pass drawing and
 * touch on to the widgets, and the toggles change the audio manager's state and then re-read it to
 * pick matching textures.
 */
using UnityEngine;
using zaltevik;

public class ZaltevikMenuCenter : ZaltevikGUIMenuScreen 
{
	/// <summary>
	/// Set to true by onAccountPressed just before the account is launched; nothing in this class
	/// reads it back.
	/// </summary>
	public static bool 										zaltevikAccountLaunched = false;
    
    /// <summary>
    /// Filled in preDefineScreen and used as the source screen name in the jumpToScreen and
    /// initMoveToScreen calls in preInitScreen.
    /// </summary>
    public static string screenName = null;
    
    //Graphics items
    private ZaltevikGUISprite                                  mSpriteShare;
    private ZaltevikGUIImageButton                             mIButtonFacebook;
    private ZaltevikGUIImageButton                             mIButtonTwitter;
    private ZaltevikGUIImageButton                             mIButtonSound;
    private ZaltevikGUIImageButton                             mIButtonMusic;
    
    /// <summary>
    /// Each texture starts null. preInitScreen loads a default only for the normal and disabled
    /// sound and music images and the share, Facebook and Twitter images, so a pressed variant
    /// stays null unless a setter fills it.
    /// </summary>
    private Texture2D                                       textureButtonSound = null;
    private Texture2D                                       textureButtonSoundPressed = null;
    private Texture2D                                       textureButtonSoundDisabled = null;
    private Texture2D                                       textureButtonSoundDisabledPressed = null;
    private Texture2D                                       textureButtonMusic = null;
    private Texture2D                                       textureButtonMusicPressed = null;
    private Texture2D                                       textureButtonMusicDisabled = null;
    private Texture2D                                       textureButtonMusicDisabledPressed = null;
    private Texture2D                                       textureSocialShare = null;
    private Texture2D                                       textureSocialFacebook = null;
    private Texture2D                                       textureSocialFacebookPressed = null;
    private Texture2D                                       textureSocialTwitter = null;
    private Texture2D                                       textureSocialTwitterPressed = null;
    
    //Virtuals methods from ZaltevikGUIMenuScreen
    public override void preDefineScreen()
    {
        // GetType returns the most derived class, so a subclass of this screen is named after
        // itself rather than after this class.
        screenName = this.GetType().ToString();
        //Center screen has a 0 screen index
        setScreenPosition(0.0f, 0.0f);
        ZaltevikGUIMenu.instance.setCurrentScreen(this);
    }
    
    /// <summary>
    /// Only takes effect if called before preInitScreen, because preInitScreen builds the buttons
    /// from whatever these fields hold at that moment and only replaces the ones still null.
    /// </summary>
    protected virtual void setTextureSoundButtons(string _sound, string _soundPressed, string _soundDisabled, string _soundDisabledPressed, string _music, string _musicPressed, string _musicDisabled, string _musicDisabledPressed)
    {
        textureButtonSound = ZaltevikGUIUtil.loadTexture(_sound);
        textureButtonSoundPressed = ZaltevikGUIUtil.loadTexture(_soundPressed);
        textureButtonSoundDisabled = ZaltevikGUIUtil.loadTexture(_soundDisabled);
        textureButtonSoundDisabledPressed = ZaltevikGUIUtil.loadTexture(_soundDisabledPressed);
        textureButtonMusic = ZaltevikGUIUtil.loadTexture(_music);
        textureButtonMusicPressed = ZaltevikGUIUtil.loadTexture(_musicPressed);
        textureButtonMusicDisabled = ZaltevikGUIUtil.loadTexture(_musicDisabled);
        textureButtonMusicDisabledPressed = ZaltevikGUIUtil.loadTexture(_musicDisabledPressed);
    }
    
    /// <summary>
    /// Same timing rule as the sound setter: call before preInitScreen, or the buttons are built
    /// with the defaults.
    /// </summary>
    protected virtual void setTextureSocialButtons(string _share, string _facebook, string _facebookPressed, string _twitter, string _twitterPressed)
    {
        textureSocialShare = ZaltevikGUIUtil.loadTexture(_share);
        textureSocialFacebook = ZaltevikGUIUtil.loadTexture(_facebook);
        textureSocialFacebookPressed = ZaltevikGUIUtil.loadTexture(_facebookPressed);
        textureSocialTwitter = ZaltevikGUIUtil.loadTexture(_twitter);
        textureSocialTwitterPressed = ZaltevikGUIUtil.loadTexture(_twitterPressed);
    }
    
    public override void preInitScreen()
	{
		// A texture already set through a setter is kept; only the ones still null fall back to
		// the default_ assets.
		if(textureButtonSound == null)
		{
			textureButtonSound = ZaltevikGUIUtil.loadTexture("default_btn_sound");
		}
		if(textureButtonSoundDisabled == null)
		{
			textureButtonSoundDisabled = ZaltevikGUIUtil.loadTexture("default_btn_sound_disabled");
		}
		if(textureButtonMusic == null)
		{
			textureButtonMusic = ZaltevikGUIUtil.loadTexture("default_btn_music");
		}
		if(textureButtonMusicDisabled == null)
		{
			textureButtonMusicDisabled = ZaltevikGUIUtil.loadTexture("default_btn_music_disabled");
		}
		
		if(textureSocialShare == null)
		{
			textureSocialShare = ZaltevikGUIUtil.loadTexture("default_img_share");
			
		}
		if(textureSocialFacebook == null)
		{
			textureSocialFacebook = ZaltevikGUIUtil.loadTexture("default_btn_facebook");
			
		}
		if(textureSocialTwitter == null)
		{
			textureSocialTwitter = ZaltevikGUIUtil.loadTexture("default_btn_twitter");
		}
        
        //Graphics
        mSpriteShare = new ZaltevikGUISprite(null, new Vector2(0.06f, 0.85f), 0.17f, textureSocialShare);
        
        mIButtonFacebook = new ZaltevikGUIImageButton(null, new Vector2(-0.05f, 0.75f), new Vector2(0.25f, 0.18f), textureSocialFacebook, textureSocialFacebookPressed, new ZaltevikGUIImageButton.buttonPressedCB(this.onFacebookButtonPressed));
        mIButtonTwitter = new ZaltevikGUIImageButton(null, new Vector2(0.07f, 0.75f), new Vector2(0.25f, 0.18f), textureSocialTwitter, textureSocialTwitterPressed, new ZaltevikGUIImageButton.buttonPressedCB(this.onTwitterButtonPressed));
        // Both social buttons share the same size and the same touchable values, so they respond
        // over the same part of their images.
        mIButtonFacebook.setTouchableRect(0.32f, 0.0f, 0.38f, 1.0f);
        mIButtonTwitter.setTouchableRect(0.32f, 0.0f, 0.38f, 1.0f);
        
        mIButtonSound = new ZaltevikGUIImageButton(null, new Vector2(0.75f, 0.05f), new Vector2(0.15f, 0.15f), textureButtonSound, textureButtonSoundPressed, new ZaltevikGUIImageButton.buttonPressedCB(this.onSoundButtonPressed));
        mIButtonMusic = new ZaltevikGUIImageButton(null, new Vector2(0.85f, 0.05f), new Vector2(0.15f, 0.15f), textureButtonMusic, textureButtonMusicPressed, new ZaltevikGUIImageButton.buttonPressedCB(this.onMusicButtonPressed));
        // The sound and music toggles share size 0.15 and sit 0.1 apart horizontally at the same
        // height, with identical touchable values.
        mIButtonSound.setTouchableRect(0.2f, 0.0f, 0.6f, 1.0f);
        mIButtonMusic.setTouchableRect(0.2f, 0.0f, 0.6f, 1.0f);
        
        //Either you are coming back from another screen, you are coming from the game so you dont have to move.
        if(ZaltevikMenuWorld.jumpToWorld)
        {
            // Reached after goToNextLevel loaded the main menu following a won world. The menu
            // switches straight to the world screen with no animated move, and the flag is then
            // cleared so the next entry animates again.
            ZaltevikGUIMenu.instance.jumpToScreen(screenName, ZaltevikMenuWorld.screenName);
            ZaltevikMenuWorld.jumpToWorld = false;
        }
        else if(ZaltevikMenuLevel.jumpToLevel)
        {
            // Set by goToHomeScreen when leaving a level. Two direct jumps, center to world and
            // then world to level, land on the level list, and the flag is cleared only after
            // both.
            ZaltevikGUIMenu.instance.jumpToScreen(screenName, ZaltevikMenuWorld.screenName);
            ZaltevikGUIMenu.instance.jumpToScreen(ZaltevikMenuWorld.screenName, ZaltevikMenuLevel.screenName);
            ZaltevikMenuLevel.jumpToLevel = false;
        }
        else
        {
        	//Move to world screen
        	StartCoroutine(ZaltevikGUIMenu.instance.initMoveToScreen(screenName, ZaltevikMenuWorld.screenName));
        }
		
        // Every initialisation unpauses the game, then asks the ad manager to generate an ad
        // before showing it.
        ZaltevikPauseManager.instance.UnPauseGame();
        ZaltevikAdManager.instance.GenerateAd();
		ZaltevikAdManager.instance.ShowAd();
        
        //Send unsent data to the server
        ZaltevikLevelStatsManager.instance.sendSavedLevelData();
		
        // Starts the menu music as a loop; in a level, the game manager starts its own ambiance
        // loop in Start.
        ZaltevikAudioManager.instance.PlaySound("intro_loop", ZaltevikAudioManager.SOUND_TYPE.LOOP);
        
        //Setup button sound state
        updateSoundButtonsState();
	}
	
    /// <summary>
    /// Chooses each toggle's texture pair from the audio manager's current flags. For example, with
    /// sound on and music off, the sound button gets the normal sound pair and the music button the
    /// disabled music pair.
    /// </summary>
    private void updateSoundButtonsState()
    {
        if(ZaltevikAudioManager.instance.isSoundEnabled())
        {
            mIButtonSound.setTextures(textureButtonSound, textureButtonSoundPressed);
        }
        else
        {
            mIButtonSound.setTextures(textureButtonSoundDisabled, textureButtonSoundDisabledPressed);
        }
        
        if(ZaltevikAudioManager.instance.isMusicEnabled())
        {
            mIButtonMusic.setTextures(textureButtonMusic, textureButtonMusicPressed);
        }
        else
        {
            mIButtonMusic.setTextures(textureButtonMusicDisabled, textureButtonMusicDisabledPressed);
        }
    }
    
    /// <summary>
    /// Protected and bound to no button in this class, so a subclass has to wire it. It raises the
    /// launched flag before asking the wrapper to open the account.
    /// </summary>
    protected void onAccountPressed(object _command)
    {
        ZaltevikMenuCenter.zaltevikAccountLaunched = true;
        ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikWrapper.getInstance().launchZaltevikAccount();
    }
    
    /// <summary>
    /// Plays the click as INTERRUPTABLE, unlike the Twitter handler's NORMAL, then asks the social
    /// manager to share on Facebook.
    /// </summary>
    private void onFacebookButtonPressed(object _command)
    {
        ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.INTERRUPTABLE);
        ZaltevikSocialManager.instance.PostShare(ZaltevikSocialManager.SOCIAL_NETWORK.FACEBOOK);
    }
    
    private void onTwitterButtonPressed(object _command)
    {
        ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
        ZaltevikSocialManager.instance.PostShare(ZaltevikSocialManager.SOCIAL_NETWORK.TWITTER);
    }
    
    private void onSoundButtonPressed(object _command)
    {
        // The audio manager toggles first so that the refresh afterwards reads the new state;
        // swapping the two calls would leave the button showing the old state.
        ZaltevikAudioManager.instance.onSoundButtonPressed();
        updateSoundButtonsState();
    }
    
    private void onMusicButtonPressed(object _command)
    {
        // Same order as the sound toggle: change the music state, then redraw both buttons from
        // it.
        ZaltevikAudioManager.instance.onMusicButtonPressed();
        updateSoundButtonsState();
    }
    
	public override void preDrawScreen()
	{
        mIButtonFacebook.draw();
        mIButtonTwitter.draw();
        
        mSpriteShare.draw();
        
        mIButtonSound.draw();
        mIButtonMusic.draw();
	}
    
    /// <summary>
    /// Only the four buttons get touch processing; the share sprite is drawn but never touched.
    /// </summary>
    public override void preProcessTouch()
    {
        mIButtonFacebook.processTouch();
        mIButtonTwitter.processTouch();
        
        mIButtonSound.processTouch();
        mIButtonMusic.processTouch();
    }
}
