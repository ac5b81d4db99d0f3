using UnityEngine;
using zaltevik;

public class GameGUIManager : ZaltevikGameGUIManager 
{
	/// <summary>
	/// Sets up every texture name used by the popups and in-game buttons. Each null fills a
	/// pressed-state slot that gets no texture of its own.
	/// </summary>
	public override void gameDefineTextures()
	{
		// pour modifier la taille de la popup (par defaut 1, plus petit=0.9 plus gand=1.2)
		setPopupSize(1.1f);
		
		// textures pour les etoiles de level
	    setTextureLevelStar("img_level_star",
							"img_level_star_disabled");
		
		// textures pour les popup
	    setTexturePopupSprite("sprite_popup_mission_failed",
							  "sprite_popup_congratulation",
							  "sprite_popup_background");
	    setTexturePopupGameButtons("btn_popup_home",
									null,
							   		"btn_popup_replay",
									null,
							   		"btn_popup_next",
									null);

		// textures pour les boutons du reseau sociaux
		setTextureSocialButtons("btn_social_facebook",
									null,
							   		"btn_social_twitter",
									null);
		// textures pour les boutons en jeu (pause, rejouer)
		setTextureGameButtons("btn_popup_pause",
									null,
							  "btn_popup_replay",
									null);

    	// textures pour les boutons pause
    	setTexturePauseButtons("btn_pause_resume",
									null,
						   "btn_pause_home",
						    		null,
						   "btn_pause_replay",
						    		null,
							"btn_pause_skip_level",
									null);
																																	
    	// textures pour les boutons des sons
 		setTextureButtonSounds("btn_sound",
									null,
                               "btn_sound_disabled",
									null,
                               "btn_music",
									null,
                               "btn_music_disabled",
									null);
		
		// Overrride popupCongratulations et MissionFailed avec des sprites
		overridePopups = true;
	}
	
	
	/// <summary>
	/// Builds the level-failed and level-won panels. Positions and sizes are fractions of the
	/// parent panel, so the (0,0)-(1,1) backgrounds fill the whole panel.
	/// </summary>
	public override void gameStart()
	{
		// ce que l'on veux afficher quand un niveau est echoue
		ZaltevikGUISprite backgroundSpritePopupFail = new ZaltevikGUISprite(mPanelPopupFail, Vector2.zero, Vector2.one, texturePopupSpriteBackground);
		ZaltevikGUISprite spritePopupFail = new ZaltevikGUISprite(mPanelPopupFail,  new Vector2(0.305f,0.29f),new Vector2(0.37f,0.37f), texturePopupSpriteFailed);
		// The home and replay buttons sit 0.07 apart but are 0.1 wide, so their drawn areas
		// overlap slightly.
		ZaltevikGUIImageButton homePopupFailButton = new ZaltevikGUIImageButton (mPanelPopupFail, new Vector2(0.4f,0.69f), new Vector2(0.1f,0.1f), texturePopupButtonHome, texturePopupButtonHomePressed, onHomeButtonPressed);		
		ZaltevikGUIImageButton replayPopupFailButton = new ZaltevikGUIImageButton (mPanelPopupFail, new Vector2(0.47f,0.69f), new Vector2(0.1f,0.1f), texturePopupButtonReplay, texturePopupButtonReplayPressed, onReplayButtonPressed);
		ZaltevikGUIImageButton facebookButton = new ZaltevikGUIImageButton (mPanelPopupFail, new Vector2(0.15f,0.26f), new Vector2(0.2f,0.15f), textureSocialButtonFacebook, textureSocialButtonFacebookPressed, onFacebookButtonPressed);
		ZaltevikGUIImageButton twitterButton = new ZaltevikGUIImageButton (mPanelPopupFail, new Vector2(0.65f,0.23f), new Vector2(0.2f,0.15f), textureSocialButtonTwitter, textureSocialButtonTwitterPressed, onTwitterButtonPressed);
		
		// on actualise les position et taille des zones cliquables pour les mettre sur les boutons
		facebookButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
		twitterButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
		
		// ce que l'on veux afficher quand un niveau est reussi
	    ZaltevikGUISprite backgroundSpritePopupSuccess = new ZaltevikGUISprite(mPanelPopupCongratulation, Vector3.zero,Vector3.one, texturePopupSpriteBackground);
	    ZaltevikGUISprite spritePopupSuccess = new ZaltevikGUISprite(mPanelPopupCongratulation, new Vector2(0.265f,0.19f),new Vector2(0.45f,0.45f), texturePopupSpriteCongratulation);
				
	    // The next, replay and home buttons are spaced 0.07 apart, from 0.37 to 0.51, mirroring
	    // the failed panel's layout.
	    ZaltevikGUIImageButton nextPopupSuccessButton = new ZaltevikGUIImageButton (mPanelPopupCongratulation, new Vector2(0.51f,0.69f), new Vector2(0.1f,0.1f), texturePopupButtonNext, texturePopupButtonNextPressed, onPopupNextButtonPressed);
	    ZaltevikGUIImageButton replaySuccessButton = new ZaltevikGUIImageButton (mPanelPopupCongratulation, new Vector2(0.44f,0.69f), new Vector2(0.1f,0.1f), texturePopupButtonReplay, texturePopupButtonReplayPressed, onReplayButtonPressed);
	    ZaltevikGUIImageButton homePopupSuccessButton = new ZaltevikGUIImageButton (mPanelPopupCongratulation, new Vector2(0.37f,0.69f), new Vector2(0.1f,0.1f), texturePopupButtonHome, texturePopupButtonHomePressed, onHomeButtonPressed);
	    // This is a second, separate pair of social buttons created on the congratulation panel.
	    // The variables are reused only as local handles.
	    facebookButton = new ZaltevikGUIImageButton (mPanelPopupCongratulation, new Vector2(0.15f,0.26f), new Vector2(0.2f,0.15f), textureSocialButtonFacebook, textureSocialButtonFacebookPressed, onFacebookButtonPressed);
		twitterButton = new ZaltevikGUIImageButton (mPanelPopupCongratulation, new Vector2(0.65f,0.23f), new Vector2(0.2f,0.15f), textureSocialButtonTwitter, textureSocialButtonTwitterPressed, onTwitterButtonPressed);
		
		// on actualise les position et taille des zones cliquables pour les mettre sur les boutons
		facebookButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
		twitterButton.setTouchableRect(0.3f, 0.07f, 0.43f, 0.9f);
		
		// panel contenant l'affichage des étoiles
		ZaltevikGUIPanel panelEtoile = new ZaltevikGUIPanel(mPanelPopupCongratulation, new Vector2(0.39f,0.52f),  new Vector2(0.2f,0.15f));
		
		// on divise le panel en nbEtoile zones d'Affichage
		Rect[] spriteRects = ZaltevikGUIUtil.RectQuadrillageInRect(panelEtoile.rect, 1, 3, 0);
		
		// The size 3 must match the 1x3 grid built above. A different row or column count would
		// overrun this array or leave empty slots.
		mSpriteStarsCongratulation = new ZaltevikGUISprite[3] ;
		
		for (int i=0 ; i<spriteRects.Length ; ++i)
		{
		 		// Stars start as disabled textures at opacity 0, so none are visible until
		 		// something changes their opacity.
		 		mSpriteStarsCongratulation[i] = new ZaltevikGUISprite(mPanelPopupCongratulation, spriteRects[i], textureLevelStarDisabled);
		 		mSpriteStarsCongratulation[i].setOpacity(0);
		}
	}

	public override void gameUpdate()
	{
		
	}
	
	public override void gameOnGUI()
	{
		
	}
	
	
}
