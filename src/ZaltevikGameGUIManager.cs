/*
 * Builds and runs the in-level overlay for a Unity scene: a level label, a corner panel with
 * replay and pause buttons, a three-star strip, fail and congratulation popups that slide in from
 * above, and a pause panel. Start first calls the gameDefineTextures hook so a subclass can load
 * its own art through the set methods. It then gives each still-null texture that is not a pressed
 * variant a default, creates the two popup panels, and calls the gameStart hook. After that it
 * builds the default widgets unless overridePopups or overrideGameButtons was set. Update routes
 * touches to each panel, OnGUI draws them, and button callbacks forward to the shared audio,
 * social, pause and game manager instances. StartShowPopup and StartUpdateStarTexture are called
 * from outside and animate the end-of-level popup and the earned stars through coroutines.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class ZaltevikGameGUIManager : MonoBehaviour
{ 

	/// <summary>
	/// Chooses the layout of the corner game-button panel in Start: side by side, or stacked in a
	/// taller, narrower panel.
	/// </summary>
	public enum GAME_BUTTONS_ORIENTATION
	{
		HORIZONTAL = 0,
		VERTICAL = 1
	};

	/// <summary>
	/// Text is fixed in Start from the current world and level, so a later change to those values
	/// is not shown until the component starts again.
	/// </summary>
	ZaltevikGUILabel mLabelCurrentLevel;
	/// <summary>
	/// Both popup panels are created in Start before gameStart runs, so a subclass can add its own
	/// widgets to them there.
	/// </summary>
	protected ZaltevikGUIPanel mPanelPopupFail;
	protected ZaltevikGUIPanel mPanelPopupCongratulation;
	/// <summary>
	/// Created only when overrideGameButtons is false, yet Update, OnGUI, the pause toggle and the
	/// popup coroutine all use it, so a subclass that sets the flag must create this panel itself.
	/// </summary>
	protected ZaltevikGUIPanel mPanelGameButtons;
	/// <summary>
	/// Like mPanelGameButtons, this is only built by default; displayStarTexture reads its children
	/// as star sprites by index.
	/// </summary>
	protected ZaltevikGUIPanel mPanelTopStars;
	protected ZaltevikGUIPanel mPanelPause;

	/// <summary>
	/// Three congratulation stars, filled in only when overridePopups is false; StartShowPopup and
	/// displayStarPopup index into this array.
	/// </summary>
	protected ZaltevikGUISprite[]  mSpriteStarsCongratulation;
	
	/// <summary>
	/// Set in gameStart to skip the default popup contents; the panels themselves are still created
	/// and moved off screen.
	/// </summary>
	protected bool  overridePopups = false;
	/// <summary>
	/// Set in gameStart to skip building the game-button and top-star panels.
	/// </summary>
	protected bool  overrideGameButtons = false;
	
	/// <summary>
	/// Pressed textures get no default in Start and stay null unless a set method loads them.
	/// </summary>
	protected  Texture2D  textureLevelStar;
	protected Texture2D  textureLevelStarDisabled;
	
	protected  Texture2D  texturePopupSpriteFailed;
	protected Texture2D  texturePopupSpriteCongratulation;
	protected  Texture2D  texturePopupSpriteBackground;
	
	protected  Texture2D  textureSocialButtonFacebook;
	protected  Texture2D  textureSocialButtonFacebookPressed;
	protected  Texture2D  textureSocialButtonTwitter;
	protected  Texture2D  textureSocialButtonTwitterPressed;
		
	protected  Texture2D  textureGameButtonPause;
	protected  Texture2D  textureGameButtonPausePressed;
	protected  Texture2D  textureGameButtonReplay;
	protected  Texture2D  textureGameButtonReplayPressed;

	protected  Texture2D  texturePopupButtonHome;
	protected  Texture2D  texturePopupButtonHomePressed;
	protected  Texture2D  texturePopupButtonReplay;
	protected  Texture2D  texturePopupButtonReplayPressed;
	protected  Texture2D  texturePopupButtonNext;
	protected  Texture2D  texturePopupButtonNextPressed;
		
	protected  Texture2D  texturePauseButtonResume;
	protected  Texture2D  texturePauseButtonResumePressed;
	protected  Texture2D  texturePauseButtonHome;
	protected  Texture2D  texturePauseButtonHomePressed;
	protected  Texture2D  texturePauseButtonReplay;
	protected  Texture2D  texturePauseButtonReplayPressed;
	protected  Texture2D  texturePauseButtonSkipLevel;
	protected  Texture2D  texturePauseButtonSkipLevelPressed;
	
	
	protected  Texture2D  textureButtonSound;
	protected  Texture2D  textureButtonSoundPressed;
	protected  Texture2D  textureButtonSoundDisabled;
	protected  Texture2D  textureButtonSoundDisabledPressed;
	
	protected  Texture2D  textureButtonMusic;
	protected  Texture2D  textureButtonMusicPressed;
	protected  Texture2D  textureButtonMusicDisabled;
	protected  Texture2D  textureButtonMusicDisabledPressed;
	
	/// <summary>
	/// Popup width and height as a fraction of the screen. It is read when the popup panels are
	/// created, which happens before gameStart, so setPopupSize only takes effect when called from
	/// gameDefineTextures.
	/// </summary>
	private float  popupSize = 0.8f;
	
	/// <summary>
	/// Read after gameStart, so setGameButtonsOrientation may be called from either hook.
	/// </summary>
	private GAME_BUTTONS_ORIENTATION  gameButtonsOrientation = GAME_BUTTONS_ORIENTATION.HORIZONTAL;

	/// <summary>
	/// First hook in Start; call the set methods here so the defaults below only fill what the
	/// subclass left null.
	/// </summary>
	public virtual void gameDefineTextures()
	{
		
	}
	
	/// <summary>
	/// Runs after the popup panels exist but before any default widget is built, so flags,
	/// orientation and extra popup content can be set here.
	/// </summary>
	public virtual void gameStart()
	{
		
	}
	
	/// <summary>
	/// Runs every frame after touch processing.
	/// </summary>
	public virtual void gameUpdate()
	{
		
	}
	
	/// <summary>
	/// Runs at the start of OnGUI, before the built-in panels are drawn.
	/// </summary>
	public virtual void gameOnGUI()
	{
		
	}
	
	/// <summary>
	/// Each set method loads its textures by name through ZaltevikGUIUtil.loadTexture. Calling one
	/// from gameDefineTextures fills these fields before Start checks them for null, so the
	/// defaults are skipped.
	/// </summary>
	protected virtual void setTextureLevelStar(string _normal, string _disabled)
	{
		textureLevelStar = ZaltevikGUIUtil.loadTexture(_normal);
		textureLevelStarDisabled = ZaltevikGUIUtil.loadTexture(_disabled);
	}
	
	protected virtual void setTexturePopupSprite(string _spritePopupFail, string _spritePopupCongratulation, string _spritePopupBackground)
	{
		texturePopupSpriteFailed = ZaltevikGUIUtil.loadTexture(_spritePopupFail);
		texturePopupSpriteCongratulation = ZaltevikGUIUtil.loadTexture(_spritePopupCongratulation);
		texturePopupSpriteBackground = ZaltevikGUIUtil.loadTexture(_spritePopupBackground);
	}
	
	protected virtual void setTextureSocialButtons(string _facebookButton, string _facebookButtonPressed, string _twitterButton, string _twitterButtonPressed)
	{
		textureSocialButtonFacebook = ZaltevikGUIUtil.loadTexture(_facebookButton);
		textureSocialButtonFacebookPressed = ZaltevikGUIUtil.loadTexture(_facebookButtonPressed);
		textureSocialButtonTwitter = ZaltevikGUIUtil.loadTexture(_twitterButton);
		textureSocialButtonTwitterPressed = ZaltevikGUIUtil.loadTexture(_twitterButtonPressed);
	}
	
	protected virtual void setTextureGameButtons(string _pauseButton, string _pauseButtonPressed, string _replayButton, string _replayButtonPressed)
	{
		textureGameButtonPause = ZaltevikGUIUtil.loadTexture(_pauseButton);
		textureGameButtonPausePressed = ZaltevikGUIUtil.loadTexture(_pauseButtonPressed);
		textureGameButtonReplay = ZaltevikGUIUtil.loadTexture(_replayButton);
		textureGameButtonReplayPressed = ZaltevikGUIUtil.loadTexture(_replayButtonPressed);
	}
	
	protected virtual void setTexturePopupGameButtons(string _homeButton, string _homeButtonPressed, string _replayButton, string _replayButtonPressed, string _nextButton, string _nextButtonPressed)
	{
		texturePopupButtonHome = ZaltevikGUIUtil.loadTexture(_homeButton);
		texturePopupButtonHomePressed = ZaltevikGUIUtil.loadTexture(_homeButtonPressed);
		
		
		texturePopupButtonReplay = ZaltevikGUIUtil.loadTexture(_replayButton);
		texturePopupButtonReplayPressed = ZaltevikGUIUtil.loadTexture(_replayButtonPressed);
		texturePopupButtonNext = ZaltevikGUIUtil.loadTexture(_nextButton);
		texturePopupButtonNextPressed = ZaltevikGUIUtil.loadTexture(_nextButtonPressed);
	}
	
	protected virtual void setTexturePauseButtons(string _resumeButton, string _resumeButtonPressed, string _homeButton, string _homeButtonPressed, string _replayButton, string _replayButtonPressed, string _skipLevelButton, string _skipLevelButtonPressed)
	{
		texturePauseButtonResume = ZaltevikGUIUtil.loadTexture(_resumeButton);
		texturePauseButtonResumePressed = ZaltevikGUIUtil.loadTexture(_resumeButtonPressed);
		texturePauseButtonHome = ZaltevikGUIUtil.loadTexture(_homeButton);
		texturePauseButtonHomePressed = ZaltevikGUIUtil.loadTexture(_homeButtonPressed);
		texturePauseButtonReplay = ZaltevikGUIUtil.loadTexture(_replayButton);
		texturePauseButtonReplayPressed = ZaltevikGUIUtil.loadTexture(_replayButtonPressed);
		texturePauseButtonSkipLevel = ZaltevikGUIUtil.loadTexture(_skipLevelButton);
		texturePauseButtonSkipLevelPressed = ZaltevikGUIUtil.loadTexture(_skipLevelButtonPressed);
	}
	
	/// <summary>
	/// Sets the enabled and disabled looks for both audio toggles; updateSoundButtonsState picks
	/// between them from the audio manager's state.
	/// </summary>
	protected virtual void setTextureButtonSounds(string _sound, string _soundPressed, string _soundDisabled, string _soundDisabledPressed,
		string _music, string _musicPressed, string _musicDisabled, string _musicDisabledPressed)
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
	/// Takes effect only before the popup panels are built in Start.
	/// </summary>
	protected void setPopupSize(float _popupSize)
	{
		popupSize = _popupSize;
	}
	
	protected virtual void setGameButtonsOrientation(GAME_BUTTONS_ORIENTATION _gameButtonsOrientation)
	{
		gameButtonsOrientation = _gameButtonsOrientation;
	}
// Use this for initialization
	void Start ()
	{
		
		// Must run before the null checks below, or every subclass texture would be replaced by a
		// default.
		gameDefineTextures();
		
		if(textureLevelStar == null)
		{
			textureLevelStar = ZaltevikGUIUtil.loadTexture("default_img_level_star");
		}
		
		if(textureLevelStarDisabled == null)
		{
			textureLevelStarDisabled = ZaltevikGUIUtil.loadTexture("default_img_level_star_disabled");
		}
		

		
		if(texturePopupSpriteFailed == null)
		{
			texturePopupSpriteFailed = ZaltevikGUIUtil.loadTexture("default_popup_img_sprite_mission_failed");
		}
		if(texturePopupSpriteCongratulation == null)
		{
			texturePopupSpriteCongratulation = ZaltevikGUIUtil.loadTexture("default_popup_img_sprite_mission_congratulation");
		}
		if(texturePopupSpriteBackground == null)
		{
			texturePopupSpriteBackground = ZaltevikGUIUtil.loadTexture("default_popup_img_sprite_background");
		}
		
		if(textureSocialButtonFacebook == null)
		{
			textureSocialButtonFacebook = ZaltevikGUIUtil.loadTexture("default_btn_facebook");
		}

		
		if(textureSocialButtonTwitter == null)
		{
			textureSocialButtonTwitter = ZaltevikGUIUtil.loadTexture("default_btn_twitter");
		}
		
		
		if(textureGameButtonPause == null)
		{
			textureGameButtonPause = ZaltevikGUIUtil.loadTexture("default_popup_picto_pause");
		}

		
		if(textureGameButtonReplay == null)
		{
			textureGameButtonReplay = ZaltevikGUIUtil.loadTexture("default_popup_picto_replay");
		}

		
		if(texturePopupButtonHome == null)
		{
			texturePopupButtonHome = ZaltevikGUIUtil.loadTexture("default_popup_picto_home");
		}

		
		if(texturePopupButtonReplay == null)
		{
			texturePopupButtonReplay = ZaltevikGUIUtil.loadTexture("default_popup_picto_replay");
		}

		
		if(texturePopupButtonNext == null)
		{
			texturePopupButtonNext = ZaltevikGUIUtil.loadTexture("default_popup_picto_next");
		}

		
		if(texturePauseButtonResume == null)
		{
			texturePauseButtonResume = ZaltevikGUIUtil.loadTexture("default_btn_pause_resume");
		}
		
		
		if(texturePauseButtonHome == null)
		{
			texturePauseButtonHome = ZaltevikGUIUtil.loadTexture("default_btn_pause_menu");
		}
		
		
		if(texturePauseButtonReplay == null)
		{
			texturePauseButtonReplay = ZaltevikGUIUtil.loadTexture("default_btn_pause_replay");
		}
		

		
		if(texturePauseButtonSkipLevel == null)
		{
			texturePauseButtonSkipLevel = ZaltevikGUIUtil.loadTexture("default_btn_pause_skip_level");
		}
		

		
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
		
		// Centres a square-fraction panel: with the default popupSize of 0.8 each offset is (1 -
		// 0.8) / 2 = 0.1, so the popup spans 0.1 to 0.9 on both axes.
		mPanelPopupFail = new ZaltevikGUIPanel(new Vector2((1.0f -popupSize) / 2,(1.0f -popupSize) / 2), new Vector2(popupSize,popupSize));
		mPanelPopupCongratulation = new ZaltevikGUIPanel(new Vector2((1.0f -popupSize) / 2,(1.0f -popupSize) / 2), new Vector2(popupSize,popupSize));
		
		// Subclass setup runs here, after the popup panels exist and before the default widgets
		// and the flags that guard them are read.
		gameStart();
		
		if(! overridePopups)
		{
		    // The background sprite is created before the fail artwork, and the popup draws its
		    // children in that order, so the artwork lies on top.
		    new ZaltevikGUISprite(mPanelPopupFail, Vector2.zero,Vector2.one,texturePopupSpriteBackground);
			new ZaltevikGUISprite(mPanelPopupFail, Vector2.zero,Vector2.one,texturePopupSpriteFailed);
			ZaltevikGUIImageButton homeButton = new ZaltevikGUIImageButton(mPanelPopupFail, new Vector2(0.65f, 0.61f),new Vector2(0.22f, 0.22f),texturePopupButtonHome,texturePopupButtonHomePressed, onHomeButtonPressed);
			ZaltevikGUIImageButton replayButton = new ZaltevikGUIImageButton(mPanelPopupFail, new Vector2(0.6f, 0.8f),new Vector2(0.2f, 0.2f),texturePopupButtonReplay,texturePopupButtonReplayPressed, onReplayButtonPressed);
			ZaltevikGUIImageButton facebookButton = new ZaltevikGUIImageButton(mPanelPopupFail, new Vector2(0.12f, 0.6f),new Vector2(0.2f, 0.15f),textureSocialButtonFacebook,textureSocialButtonFacebookPressed, onFacebookButtonPressed);
			ZaltevikGUIImageButton twitterButton = new ZaltevikGUIImageButton(mPanelPopupFail, new Vector2(0.12f, 0.75f),new Vector2(0.2f, 0.15f),textureSocialButtonTwitter,textureSocialButtonTwitterPressed, onTwitterButtonPressed);
			// Narrows each button's touch area inside its drawn rectangle; the home and replay
			// pairs share one area and so do the two social buttons.
			homeButton.setTouchableRect(0.23f, 0.11f, 0.56f, 0.78f);
			replayButton.setTouchableRect(0.23f, 0.11f, 0.56f, 0.78f);
			facebookButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
			twitterButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
		}
		// Places the fail popup off screen above; StartShowPopupWithDelay later moves it back with
		// MoveBackInside.
		mPanelPopupFail.setOutside(ZaltevikGUIWidget.DIRECTION.TOP);
		
		if(! overridePopups)
		{
			new ZaltevikGUISprite(mPanelPopupCongratulation, Vector3.zero, Vector3.one,texturePopupSpriteBackground);
			new ZaltevikGUISprite(mPanelPopupCongratulation, Vector3.zero, Vector3.one,texturePopupSpriteCongratulation);
			ZaltevikGUIImageButton nextButton = new ZaltevikGUIImageButton(mPanelPopupCongratulation, new Vector2(0.69f, 0.44f),new Vector2(0.22f, 0.22f),texturePopupButtonNext,texturePopupButtonNextPressed, onPopupNextButtonPressed);
			ZaltevikGUIImageButton replayButton = new ZaltevikGUIImageButton(mPanelPopupCongratulation, new Vector2(0.65f, 0.62f),new Vector2(0.22f, 0.22f),texturePopupButtonReplay,texturePopupButtonReplayPressed, onReplayButtonPressed);
			ZaltevikGUIImageButton homeButton = new ZaltevikGUIImageButton(mPanelPopupCongratulation, new Vector2(0.6f, 0.8f),new Vector2(0.2f, 0.2f),texturePopupButtonHome,texturePopupButtonHomePressed, onHomeButtonPressed);
			ZaltevikGUIImageButton facebookButton = new ZaltevikGUIImageButton(mPanelPopupCongratulation, new Vector2(0.12f, 0.6f),new Vector2(0.2f, 0.15f),textureSocialButtonFacebook,textureSocialButtonFacebookPressed, onFacebookButtonPressed);
			ZaltevikGUIImageButton twitterButton = new ZaltevikGUIImageButton(mPanelPopupCongratulation, new Vector2(0.12f, 0.75f),new Vector2(0.2f, 0.15f),textureSocialButtonTwitter,textureSocialButtonTwitterPressed, onTwitterButtonPressed);
			nextButton.setTouchableRect(0.25f, 0.12f, 0.5f, 0.75f);
			replayButton.setTouchableRect(0.25f, 0.12f, 0.5f, 0.75f);
			homeButton.setTouchableRect(0.25f, 0.12f, 0.5f, 0.75f);
			facebookButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
			twitterButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
			
			ZaltevikGUIPanel congratulationStars = new ZaltevikGUIPanel(mPanelPopupCongratulation, new Vector2(0.35f,0.7f),new Vector2(0.3f,0.15f));
			
			// Splits the star strip rectangle into three cells with no spacing, one per star; the
			// loop uses the returned length while the array is sized to three.
			Rect[] rectStarsCongratulation = ZaltevikGUIUtil.RectQuadrillageInRect(congratulationStars.rect, 1, 3, 0);
			mSpriteStarsCongratulation = new ZaltevikGUISprite[3];
			for(int i = 0; i < rectStarsCongratulation.Length; ++i)
			{
				mSpriteStarsCongratulation[i] = new ZaltevikGUISprite(mPanelPopupCongratulation, rectStarsCongratulation[i],textureLevelStarDisabled);
			    // Stars begin invisible and greyed out; displayStarPopup sets the right texture
			    // and fades each one in after the popup arrives.
			    mSpriteStarsCongratulation[i].setOpacity(0);
			}


		}
		mPanelPopupCongratulation.setOutside(ZaltevikGUIWidget.DIRECTION.TOP);

		// Anchored at the left edge, 90% down the screen, 28% wide and 10% high.
		mLabelCurrentLevel = new ZaltevikGUILabel(null, new Vector2(0,0.9f),new Vector2(0.28F,0.1f),"WORLD "+ZaltevikGameManager.CURRENT_WORLD+" - LEVEL "+ZaltevikGameManager.CURRENT_LEVEL);

		if(! overrideGameButtons)
		{
			float widthGameButtons = 0.15f;
			float heightGameButtons = 0.15f;
			float heightTopStars = heightGameButtons;
			
			Vector2 posResume = new Vector2(0.5f,0f);
			Vector2 posReplay = new Vector2(0f,0f);
			
			Vector2 sizeButtonPause = new Vector2(0.45f,1.0f);
			Vector2 sizeButtonReplay = new Vector2(0.45f,1.0f);
			
			// Vertical mode: the panel becomes 0.08 wide and 0.3 high, the top stars shrink to
			// 0.15 * 0.7 = 0.105 high, and the two buttons stack as halves instead of sitting side
			// by side.
			if(gameButtonsOrientation == GAME_BUTTONS_ORIENTATION.VERTICAL)
			{
				widthGameButtons = 0.08f;
				heightGameButtons = 0.3f;
				heightTopStars *= 0.7f;
				
				posResume = new Vector2(0f,0f);
				posReplay = new Vector2(0f,0.5f);
				
				sizeButtonPause = new Vector2(1.0f,0.45f);
				sizeButtonReplay = new Vector2(1.0f,0.45f);
			}
			
			// Right-aligned with a 0.01 margin: horizontally x = 1 - 0.15 - 0.01 = 0.84;
			// vertically x = 1 - 0.08 - 0.01 = 0.91.
			mPanelGameButtons = new ZaltevikGUIPanel(null,new Vector2(1.0f - widthGameButtons - 0.01f,0.01f),new Vector2(widthGameButtons,heightGameButtons));
			new ZaltevikGUIImageButton(mPanelGameButtons, posReplay,sizeButtonReplay,textureGameButtonReplay,textureGameButtonReplayPressed, onReplayButtonPressed);
			new ZaltevikGUIImageButton(mPanelGameButtons, posResume,sizeButtonPause,textureGameButtonPause,textureGameButtonPausePressed,onPauseButtonPressed);
			
			// Placed just left of the button panel: horizontally x = 1 - 0.15 - 0.2 - 0.01 = 0.64,
			// leaving a 0.02 gap after its 0.18 width.
			mPanelTopStars = new ZaltevikGUIPanel(null,new Vector2(1.0f - widthGameButtons - 0.2f - 0.01f,0.01f),new Vector2(0.18f,heightTopStars));
			Rect[] rectStars = ZaltevikGUIUtil.RectQuadrillageInRect(mPanelTopStars.rect, 1, 3, 0);
			
			for(int i = 0; i < rectStars.Length; ++i)
	    	{
			    // These sprites become the panel's children in order; displayStarTexture indexes
			    // them by star number.
			    new  ZaltevikGUISprite(mPanelTopStars, rectStars[i], textureLevelStarDisabled);
	    	}
		}
		
		//pause panel construction
		Texture2D  blurTexture = new Texture2D(Screen.width, Screen.height);
		// Builds a full-screen texture filled with black at 0.75 alpha, used as a dimming backdrop
		// behind the pause buttons.
		Color[] pixels = blurTexture.GetPixels();
		for(int i = 0; i < pixels.Length; ++i)
		{
			pixels[i] = Color.black;
			pixels[i].a = 0.75f;
		}
		blurTexture.SetPixels(pixels);
		blurTexture.Apply();
		
		// Created without a parent and then added to the pause panel, so it is the panel's first
		// child and is drawn under the buttons.
		ZaltevikGUISprite blurSprite = new  ZaltevikGUISprite(null, Vector2.zero, Vector2.one,blurTexture);
		mPanelPause = new ZaltevikGUIPanel(new Vector2(0.25f,0.15f), new Vector2(0.5f, 0.7f));
		mPanelPause.addChildren(blurSprite);

		// Divides the pause panel into five cells with 0.03 spacing: four for the main buttons and
		// the last one shared by the sound and music toggles.
		Rect[] buttonsRect = ZaltevikGUIUtil.RectQuadrillageInRect(mPanelPause.rect, 5, 1, 0.03f);

		new ZaltevikGUIImageButton(mPanelPause,buttonsRect[0],texturePauseButtonResume,texturePauseButtonResumePressed,onPauseButtonPressed);
		new ZaltevikGUIImageButton(mPanelPause,buttonsRect[1],texturePauseButtonReplay,texturePauseButtonReplayPressed, onReplayButtonPressed);
		new ZaltevikGUIImageButton(mPanelPause,buttonsRect[2],texturePauseButtonSkipLevel,texturePauseButtonSkipLevelPressed,onSkipButtonPressed);
		new ZaltevikGUIImageButton(mPanelPause,buttonsRect[3],texturePauseButtonHome,texturePauseButtonHomePressed,onHomeButtonPressed);

		// Both toggles are half the last cell wide, starting at 15% and 35% of it, so their drawn
		// areas overlap. If the touch rectangle below is read as x, y, width and height fractions
		// of the button, the sound button responds from 0.3 to 0.5 of the cell and the music
		// button from 0.5 to 0.7, so the touch areas meet without overlapping.
		ZaltevikGUIImageButton soundButton = new ZaltevikGUIImageButton(mPanelPause,new Rect(buttonsRect[4].x + buttonsRect[4].width * 0.15f, buttonsRect[4].y,buttonsRect[4].width * 0.5f, buttonsRect[4].height),textureButtonSound,textureButtonSoundPressed, onSoundButtonPressed);
		ZaltevikGUIImageButton musicButton = new ZaltevikGUIImageButton(mPanelPause,new Rect(buttonsRect[4].x + buttonsRect[4].width * 0.35f, buttonsRect[4].y,buttonsRect[4].width * 0.5f, buttonsRect[4].height),textureButtonMusic,textureButtonMusicPressed, onMusicButtonPressed);
		
		soundButton.setTouchableRect(0.3f, 0, 0.4f, 1f);
		musicButton.setTouchableRect(0.3f, 0, 0.4f, 1f);
		
		// Runs once the toggles exist so they show the audio manager's current state from the
		// first frame.
		updateSoundButtonsState();
		
		// The pause panel is built fully but kept hidden until onPauseButtonPressed shows it.
		mPanelPause.setVisible(false);
	}
	
	/// <summary>
	/// Any game state other than LOST posts the win message, including states where no popup is
	/// shown.
	/// </summary>
	protected void onFacebookButtonPressed(object _command)
	{		
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		if(ZaltevikGameManager.gameState == ZaltevikGameManager.GAME_STATE.LOST)
		{
		   ZaltevikSocialManager.instance.PostMessageLost(ZaltevikSocialManager.SOCIAL_NETWORK.FACEBOOK);
	    }
		else
		{
			ZaltevikSocialManager.instance.PostMessageWin(ZaltevikSocialManager.SOCIAL_NETWORK.FACEBOOK);
		}
	}
	
	protected void onTwitterButtonPressed(object _command)
	{		
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		if(ZaltevikGameManager.gameState == ZaltevikGameManager.GAME_STATE.LOST)
		{
		    ZaltevikSocialManager.instance.PostMessageLost(ZaltevikSocialManager.SOCIAL_NETWORK.TWITTER);
		}
	    else
		{
			ZaltevikSocialManager.instance.PostMessageWin(ZaltevikSocialManager.SOCIAL_NETWORK.TWITTER);
		}
	}
	
	/// <summary>
	/// Each navigation handler plays the same click sound before handing the action to the game
	/// manager.
	/// </summary>
	protected void onSkipButtonPressed(object _cmd)
	{
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikGameManager.instance.skipCurrentLevel();
	}
	
	protected void onReplayButtonPressed(object _cmd)
	{
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikGameManager.instance.replayLevel();
	}

	protected void onHomeButtonPressed(object _cmd)
	{
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikGameManager.instance.goToHomeScreen();
	}
	
	protected void onPopupNextButtonPressed(object _cmd)
	{
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikGameManager.instance.goToNextLevel();
	}
	
	/// <summary>
	/// Public, so other code can toggle pause. It is also wired to both the corner pause button and
	/// the pause panel's resume button, so one handler both opens and closes the pause view.
	/// </summary>
	public void  onPauseButtonPressed(object _cmd)
	{
		// Does nothing while the pause manager component is disabled.
		if(ZaltevikPauseManager.instance.enabled)
		{
			
			if(ZaltevikPauseManager.isPaused)
			{
				mPanelPause.setVisible(false);
				mPanelGameButtons.setVisible(true);
				
				// The game manager is notified before the pause manager changes state, both when
				// resuming and when pausing.
				ZaltevikGameManager.instance.onGameUnPaused();
				ZaltevikPauseManager.instance.UnPauseGame();
			}
			else
			{
				mPanelPause.setVisible(true);
				mPanelGameButtons.setVisible(false);
				
				
				ZaltevikGameManager.instance.onGamePaused();
				ZaltevikPauseManager.instance.PauseGame();
			}
		}
	}
	

	/// <summary>
	/// Toggles the setting in the audio manager and then refreshes the icons so they match the new
	/// state.
	/// </summary>
	protected void onSoundButtonPressed(object _command)
	{
		ZaltevikAudioManager.instance.onSoundButtonPressed();
		updateSoundButtonsState();
	}

	protected void onMusicButtonPressed(object _command)
	{
		ZaltevikAudioManager.instance.onMusicButtonPressed();
		updateSoundButtonsState();
	}
	
	private void updateSoundButtonsState()
	{
		// Indices 5 and 6 follow the order Start adds children to the pause panel: the backdrop
		// sprite, four buttons, then sound and music. This holds if each widget built with the
		// panel as its parent is appended, so adding a child earlier would shift these indices.
		ZaltevikGUIImageButton soundButton = ((ZaltevikGUIImageButton)mPanelPause.getChildren()[5]);
		ZaltevikGUIImageButton musicButton = ((ZaltevikGUIImageButton)mPanelPause.getChildren()[6]);
		
		if(ZaltevikAudioManager.instance.isSoundEnabled())
		{
			soundButton.setTextures(textureButtonSound, textureButtonSoundPressed);
		}
		else
		{
			soundButton.setTextures(textureButtonSoundDisabled, textureButtonSoundDisabledPressed);
		}
		if(ZaltevikAudioManager.instance.isMusicEnabled())
		{
			musicButton.setTextures(textureButtonMusic, textureButtonMusicPressed);
		}
		else
		{
			musicButton.setTextures(textureButtonMusicDisabled, textureButtonMusicDisabledPressed);
		}
	}

	
	// Update is called once per frame
	void  Update ()
	{	
		// Every panel gets touch input each frame, including hidden or off-screen ones; their
		// visibility and position decide whether a touch can hit.
		mPanelGameButtons.processTouch();
		mPanelPopupCongratulation.processTouch();
		mPanelPopupFail.processTouch();
		mPanelPause.processTouch();
		
		gameUpdate();
	}
	
	/// <summary>
	/// Called from outside when a level ends. For a win, the first NB_STAR_TAKEN congratulation
	/// stars get the lit texture at once, for example two stars lights indices 0 and 1. The popup
	/// itself appears after the given delay.
	/// </summary>
	public void StartShowPopup(float _timeToWaitBeforePopup)
	{
		switch(ZaltevikGameManager.gameState)
		{
		    case ZaltevikGameManager.GAME_STATE.WON:
			case ZaltevikGameManager.GAME_STATE.WON_WORLD:
			   for(int i = 0; i < ZaltevikGameManager.NB_STAR_TAKEN; ++i)
			   {
				   mSpriteStarsCongratulation[i].setTexture(textureLevelStar);
			   }
			   break;
		}
		StartCoroutine(StartShowPopupWithDelay(_timeToWaitBeforePopup));
    }
	
	/// <summary>
	/// After the wait it stops the ambient loop and hides the game buttons. On a win it also hides
	/// the top stars and slides the congratulation popup in over 1.5 with elastic easing, then
	/// chains the star reveal. On a loss it slides in the fail popup with no callback. Any other
	/// state only hides the buttons.
	/// </summary>
	IEnumerator StartShowPopupWithDelay(float _timeToWaitBeforePopup)
	{
		yield return new WaitForSeconds(_timeToWaitBeforePopup);
		ZaltevikAudioManager.instance.DestroySoundFromName("ambiance_loop");
		mPanelGameButtons.setVisible(false);
		switch(ZaltevikGameManager.gameState)
		{
		   case ZaltevikGameManager.GAME_STATE.WON:
		   case ZaltevikGameManager.GAME_STATE.WON_WORLD:
			   mPanelTopStars.setVisible(false);
			   ZaltevikAudioManager.instance.PlaySound("popup_win", ZaltevikAudioManager.SOUND_TYPE.NORMAL,1);
			   StartCoroutine(mPanelPopupCongratulation.MoveBackInside(1.5f, onCongratulationPopupMoveInsideFinished, 0, ZaltevikGUIWidget.INTERPOLATOR.ELASTIC));
			   break;
		   case ZaltevikGameManager.GAME_STATE.LOST:
			   ZaltevikAudioManager.instance.PlaySound("popup_fail", ZaltevikAudioManager.SOUND_TYPE.NORMAL,1);
			   StartCoroutine(mPanelPopupFail.MoveBackInside(1.5f, null, 0,ZaltevikGUIWidget.INTERPOLATOR.ELASTIC));
			   break;
		}
	}
	
	/// <summary>
	/// Animates the top-strip star at index NB_STAR_TAKEN, read at call time.
	/// </summary>
	public void  StartUpdateStarTexture ()
	{
		StartCoroutine(displayStarTexture(ZaltevikGameManager.NB_STAR_TAKEN));
    }
	
	IEnumerator displayStarTexture(int currentStar)
	{
		// The panel's children are the three star sprites added in Start, in left-to-right order.
		ArrayList spriteTopStars = mPanelTopStars.getChildren();

		// The star's opacity follows this interpolator one frame at a time. The texture is swapped
		// to the lit star at its end, and a second interpolator with the values mirrored restores
		// the opacity.
		Interpolator interpo = new LinearInterpolator(0.3f,1.0f,0.2f,null);

		while(!interpo.isFinished())
		{
			((ZaltevikGUISprite)spriteTopStars[currentStar]).setOpacity(interpo.getValueAsFloat());
			yield return 0;
		}

		((ZaltevikGUISprite)spriteTopStars[currentStar]).setTexture(textureLevelStar);

		interpo = new LinearInterpolator(0.3f, 0.2f,1.0f,null);
		while(!interpo.isFinished())
		{
			((ZaltevikGUISprite)spriteTopStars[currentStar]).setOpacity(interpo.getValueAsFloat());
			yield return 0;
		}
	}

	/// <summary>
	/// Callback passed to MoveBackInside, so the stars are only revealed once the popup has
	/// finished sliding in.
	/// </summary>
	private void onCongratulationPopupMoveInsideFinished()
	{
		StartCoroutine(displayStarPopup());
	}
	
	/// <summary>
	/// Reveals the congratulation stars one after another, each over its own interpolator, so the
	/// three fades run in sequence rather than together.
	/// </summary>
	IEnumerator displayStarPopup()
	{
		int i = 0;

		while(i < mSpriteStarsCongratulation.Length)
		{
			// Only earned stars play a sound, numbered from 1: with two stars taken, star_1 and
			// star_2 play and the third star is silent.
			if(i < ZaltevikGameManager.NB_STAR_TAKEN)
			{
				ZaltevikAudioManager.instance.PlaySound("star_"+(i+1), ZaltevikAudioManager.SOUND_TYPE.NORMAL,1);
			}
			// Resets every star's texture, so an unearned star fades in greyed out rather than
			// staying hidden.
			mSpriteStarsCongratulation[i].setTexture(ZaltevikGameManager.NB_STAR_TAKEN >= i+1? textureLevelStar : textureLevelStarDisabled);

			Interpolator interpo = new LinearInterpolator(0.5f,0.0f,1.0f,null);
			while(!interpo.isFinished())
			{
				mSpriteStarsCongratulation[i].setOpacity(interpo.getValueAsFloat());
				yield return 0;
			}
			++i;
		}
		yield return 0;
	}
	
	/// <summary>
	/// IMGUI draws in call order, so later calls appear on top: the subclass hook is at the bottom,
	/// then stars and buttons, then the popups and pause panel, and the level label is on top.
	/// </summary>
	void OnGUI()
	{
		gameOnGUI();

		mPanelTopStars.draw();
		mPanelGameButtons.draw();		
		
		mPanelPopupCongratulation.draw();
		mPanelPopupFail.draw();
		
		mPanelPause.draw();
		
		mLabelCurrentLevel.draw();
	}
}
