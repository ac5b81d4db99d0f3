/*
 * Builds the level selection screen at screen position (0, 2). It shows a grid of level cells,
 * each with a play button, a locked image, three stars and a number, plus a world title, a star
 * total, an account sync status and a back button. preDefineScreen passes the screen to the
 * account data manager. preInitScreen creates every cell in its locked state, fills the cells at
 * once when returning from a level, and then starts a profile fetch. The public
 * updateLevelSelectionScreen reads the current world's progress from PlayerPrefs to unlock cells
 * and light stars, and setStatusTextAndTexture shows the sync state; a pressed cell reaches the
 * overridable onLevelPressed.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class ZaltevikMenuLevel : ZaltevikGUIMenuScreen 
{
    public static string screenName = null;
    /// <summary>
    /// Set by the game manager's goToHomeScreen. preInitScreen here uses it to fill the cells at
    /// once, and the center screen clears it after jumping to this screen.
    /// </summary>
    public static bool jumpToLevel = false;
    
    //Attributs
    private ZaltevikGUIPanel mPanel;
    /// <summary>
    /// One child panel per grid cell, parallel to levelStars; updateLevelSelectionScreen reaches
    /// each cell's widgets through this panel's children list.
    /// </summary>
    private ZaltevikGUIPanel[] panelFils;

	/// <summary>
	/// Three star sprites per cell: [0] left, [1] the larger middle star, [2] right.
	/// </summary>
	private ZaltevikGUISprite[][] levelStars;
    private ZaltevikGUISprite mSpriteStar;
	
    private ZaltevikGUILabel mStatusLabel;
    private ZaltevikGUISprite mStatusSprite;
    
    private ZaltevikGUILabel mLabelWorld;
    private ZaltevikGUILabel mLabelNbStar;
    
    private Texture2D textureStatusNormal;
    private Texture2D textureStatusLoading;
    private Texture2D textureStatusError;
    
    //Textures
	private Texture2D 										textureButtonLevel = null;
    private Texture2D                                       textureButtonLevelDisabled = null;
    private Texture2D                                       textureButtonLevelPressed = null;
    private Texture2D                                       textureLevelStar = null;
    private Texture2D                                       textureLevelStarDisabled = null;
    
    private Color                                           textLevelColor = Color.white;
    
    //BACK button
    protected ZaltevikGUIImageButton mIButtonBack;
    protected Texture2D textureButtonBack = null;
    protected Texture2D textureButtonBackPressed = null;
    
    //Virtuals methods from ZaltevikGUIMenuScreen
    public override void preDefineScreen()
    {
        // Used by the center screen as the target of its second jumpToScreen when a level is left
        // for the menu.
        screenName = this.GetType().ToString();
        //Level screen has a y = 2 screen index
        setScreenPosition(0.0f, 2.0f);
        ZaltevikAccountDataManager.instance.setMenuLevelSelection(this);
    }

	/// <summary>
	/// Must run before mStatusSprite is created in preInitScreen, because that sprite takes
	/// textureStatusNormal as its first image.
	/// </summary>
	private void loadStatusTextures()
	{
        textureStatusNormal = ZaltevikGUIUtil.loadTexture("default_icon_status_normal");
        textureStatusLoading = ZaltevikGUIUtil.loadTexture("default_icon_status_loading");
        textureStatusError = ZaltevikGUIUtil.loadTexture("default_icon_status_error");
	}
    
    /// <summary>
    /// Like the other texture setters, this only matters if called before preInitScreen, which
    /// loads a default only for fields still null.
    /// </summary>
    protected virtual void setTextureButtonLevel(string _normal, string _locked, string _pressed) 
    {
        textureButtonLevel = ZaltevikGUIUtil.loadTexture(_normal);
        textureButtonLevelDisabled = ZaltevikGUIUtil.loadTexture(_locked);
        textureButtonLevelPressed = ZaltevikGUIUtil.loadTexture(_pressed);
    }
    
    protected virtual void setTextureLevelStar(string _normal, string _disabled) 
    {
        textureLevelStar = ZaltevikGUIUtil.loadTexture(_normal);
        textureLevelStarDisabled = ZaltevikGUIUtil.loadTexture(_disabled);
    }
    
    protected virtual void setTextureButtonBack(string _normal, string _pressed)
    {
        textureButtonBack = ZaltevikGUIUtil.loadTexture(_normal);
        textureButtonBackPressed = ZaltevikGUIUtil.loadTexture(_pressed);
    }
    
    /// <summary>
    /// Applied to each cell's number label when preInitScreen creates it, so calling this
    /// afterwards does not recolour labels that already exist.
    /// </summary>
    protected void setTextLevelColor(Color _textColor)
    {
        textLevelColor = _textColor;
    }
	
    //Virtuals methods from ZaltevikGUIMenuScreen
	public override void preInitScreen()
	{
        // Each texture still null falls back to its default_ asset; textureButtonBackPressed has
        // no default here.
        if(textureButtonLevel == null)
		{
			textureButtonLevel = ZaltevikGUIUtil.loadTexture("default_btn_level");
		}
        
        if(textureButtonLevelDisabled == null)
		{
			textureButtonLevelDisabled = ZaltevikGUIUtil.loadTexture("default_btn_level_locked");
		}
        
        if(textureButtonLevelPressed == null)
		{
			textureButtonLevelPressed = ZaltevikGUIUtil.loadTexture("default_btn_level_pressed");
		}
        
        if(textureLevelStar == null)
		{
			textureLevelStar = ZaltevikGUIUtil.loadTexture("default_img_level_star");
		}
        
        if(textureLevelStarDisabled == null)
		{
			textureLevelStarDisabled = ZaltevikGUIUtil.loadTexture("default_img_level_star_disabled");
		}
        
        if(textureButtonBack == null)
        {
            textureButtonBack = ZaltevikGUIUtil.loadTexture("default_btn_back");
        }
        
		//Elements de background
		float space = 0.05f;
        
        mPanel = new ZaltevikGUIPanel(new Vector2(0.0f, 0.0f), new Vector2(0.85f, 0.8f));
		float xPanel = mPanel.rect.x;
		float yPanel = mPanel.rect.y;
		float widthPanel = mPanel.rect.width;

        
        float heightPanel = mPanel.rect.height;


		//Create the panel Fils
		Rect[] panelFilsRect = ZaltevikGUIUtil.RectQuadrillageInRect(
		                                                          new Rect(xPanel + (space * widthPanel),
		         							                               yPanel, 
		         									                       widthPanel - (2.0f * space * widthPanel), 
		         									                       heightPanel), ZaltevikGameManager.NB_LEVEL_PER_WORLD/5, 5, 0.02f);
		
    	// The grid fills the panel narrowed by 5% of its width on each side. For example, width w
    	// becomes 0.9w starting at x + 0.05w, at full height. With 20 levels per world the call
    	// gets 20/5 = 4 and 5 as its two counts and a 0.02 gap, and both arrays take their size
    	// from the number of rects returned.
    	levelStars = new ZaltevikGUISprite[panelFilsRect.Length][];
      	panelFils = new ZaltevikGUIPanel[panelFilsRect.Length];
        
      	// Creation order under a cell panel gives the child indexes used by
      	// updateLevelSelectionScreen: button 0, locked image 1, left star 2, right star 3, middle
      	// star 4, label 5.
      	for(int i = 0; i < panelFilsRect.Length; i ++)
      	{
      		//Le panel fils en lui meme
      		panelFils[i] = new ZaltevikGUIPanel(mPanel, panelFilsRect[i], false);
      		//Les textures
      		levelStars[i] = new ZaltevikGUISprite[3];

			//On creer les textes et les images pour ce panel.
      		ZaltevikGUIImageButton levelButton = new ZaltevikGUIImageButton(panelFils[i],
		                            			Vector2.zero,
												Vector2.one,
				                            	textureButtonLevel,
				                            	textureButtonLevelPressed,
				                                new ZaltevikGUIImageButton.buttonPressedCB(this.preOnLevelPressed),
				                                i);
            // The constructor above passes i as the button's command, so the 0-based cell index is
            // what preOnLevelPressed receives.
            levelButton.setTouchableRect(0.2f, 0.05f, 0.6f, 0.9f);
			
      		ZaltevikGUISprite lockedRoot = new ZaltevikGUISprite(panelFils[i],
		                            			Vector2.zero,
												Vector2.one,
				                            	textureButtonLevelDisabled);
      		
      		levelStars[i][0] = new ZaltevikGUISprite(panelFils[i],
		                            			new Vector2(0.25f, 0.63f),
												new Vector2(0.3f, 0.3f),
				                            	textureLevelStarDisabled);
      		levelStars[i][2] = new ZaltevikGUISprite(panelFils[i],
		                            			new Vector2(0.45f, 0.63f),
												new Vector2(0.3f, 0.3f),
				                            	textureLevelStarDisabled);
      		// The middle star is larger (0.35 against 0.3) and is created after the right star, so
      		// it sits at child index 4 rather than 3.
      		levelStars[i][1] = new ZaltevikGUISprite(panelFils[i],
		                            			new Vector2(0.325f, 0.63f),
												new Vector2(0.35f, 0.35f),
				                            	textureLevelStarDisabled);
                                                
            // Every cell starts locked: only the locked image shows until
            // updateLevelSelectionScreen unlocks it.
            lockedRoot.setVisible(true);
            levelButton.setVisible(false);
            levelStars[i][0].setVisible(false);
            levelStars[i][1].setVisible(false);
            levelStars[i][2].setVisible(false);
            
            // Shows the 1-based level number, so cell 0 reads "1".
            ZaltevikGUILabel label = new ZaltevikGUILabel(panelFils[i],
                                                      new Vector2(0.25f, 0.22f),
												      new Vector2 (0.5f, 0.5f),
				                                        "" + (i+1));
            label.setTextColor(textLevelColor);
      	}
        
        //.LOAD THE STATUS TEXTURES!!
		loadStatusTextures();
       	mSpriteStar = new ZaltevikGUISprite(null, new Vector2 (0.9f, 0.035f), 0.08f, textureLevelStar);
        // Shows the stored stars over the world maximum. The multiplication is done before the
        // string concatenation, so with 20 levels and 12 stored stars the text is "12/60".
        mLabelNbStar = new ZaltevikGUILabel(null, new Vector2(0.8f, 0.05f), new Vector2(0.1f, 0.1f), (PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "_NB_STAR", 0) + "/" + ZaltevikGameManager.NB_LEVEL_PER_WORLD*3), ZaltevikGUILabel.LabelSize.BIG);
        mLabelNbStar.setTextAnchor(TextAnchor.MiddleRight);
		
        // Starts on the normal icon with an empty label until setStatusTextAndTexture is called.
        mStatusSprite = new ZaltevikGUISprite(null, new Vector2(0.93f, 0.7f), 0.03f, textureStatusNormal);
        mStatusLabel = new ZaltevikGUILabel(null, new Vector2(0.75f, 0.68f), new Vector2(0.18f, 0.07f), string.Empty, ZaltevikGUILabel.LabelSize.SMALL);
		mStatusLabel.setTextAnchor(TextAnchor.MiddleRight);
        
        
        mLabelWorld = new ZaltevikGUILabel(null, new Vector2(0.1f, 0.8f), new Vector2(0.2f, 0.2f), string.Empty, ZaltevikGUILabel.LabelSize.BIG);
        
        mIButtonBack = new ZaltevikGUIImageButton(null, new Vector2(0.03f, 0.8f), new Vector2(0.4f, 0.2f), textureButtonBack, textureButtonBackPressed, new ZaltevikGUIImageButton.buttonPressedCB(this.onBackButtonPressed));
        
        // On a return from a level the cells are filled now, so the grid does not appear locked;
        // otherwise they stay locked until updateLevelSelectionScreen is called.
        if(jumpToLevel)
        {
            updateLevelSelectionScreen();
        }
        
        // The profile fetch starts on every initialisation, whether or not the cells were just
        // filled.
        ZaltevikAccountDataManager.instance.StartGetProfile();
	}
    
    public void updateLevelSelectionScreen()
    {
        mLabelNbStar.setText(PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "_NB_STAR", 0) + "/" + ZaltevikGameManager.NB_LEVEL_PER_WORLD*3);
        // The stored value is compared with the 0-based index. A stored 0 unlocks only level 1,
        // and a stored 3 unlocks cells 0 to 3, which are levels 1 to 4.
        int maxLevels = PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "MAX_LEVEL", 0);

        for(int i = 0; i < levelStars.Length; i ++)
        {
            // Level keys use the 1-based number, so cell 0 reads WORLD{world}LEVEL1_NB_STAR.
            int nbStars = PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "LEVEL" + (i + 1) + "_NB_STAR", 0);
            
            // A stored value of 99 is drawn as zero stars.
            if(nbStars == 99)
            {
                nbStars = 0;
            }   
            
            // The casts below rely on the child order set in preInitScreen. Stars light left,
            // middle, right for at least 1, 2 and 3 stars, so a level with 2 stars lights children
            // 2 and 4 and leaves 3 dim.
            ArrayList listPanels = panelFils[i].getChildren();
            
            //Dans tous les cas il faut mettre à jour le nbStar pour ce level
            if(i <= maxLevels)
            {
                ((ZaltevikGUIImageButton)listPanels[0]).setVisible(true);
                
                ((ZaltevikGUISprite)listPanels[1]).setVisible(false);

                ((ZaltevikGUISprite)listPanels[2]).setVisible(true);
                ((ZaltevikGUISprite)listPanels[2]).setTexture(nbStars >= 1 ? textureLevelStar : textureLevelStarDisabled);
                ((ZaltevikGUISprite)listPanels[4]).setVisible(true);
                ((ZaltevikGUISprite)listPanels[4]).setTexture(nbStars >= 2 ? textureLevelStar : textureLevelStarDisabled);
                ((ZaltevikGUISprite)listPanels[3]).setVisible(true);
                ((ZaltevikGUISprite)listPanels[3]).setTexture(nbStars >= 3 ? textureLevelStar : textureLevelStarDisabled);
            }
            else
            {
                ((ZaltevikGUIImageButton)listPanels[0]).setVisible(false);
                ((ZaltevikGUISprite)listPanels[1]).setVisible(true);
                ((ZaltevikGUISprite)listPanels[2]).setVisible(false);
                ((ZaltevikGUISprite)listPanels[3]).setVisible(false);
                ((ZaltevikGUISprite)listPanels[4]).setVisible(false);
            }
        }
        // The title is rewritten on every refresh, so it follows the current world.
        mLabelWorld.setText("World " + ZaltevikGameManager.CURRENT_WORLD);
    }
    
	/// <summary>
	/// The button callback targets this private method, which passes the command on unchanged to
	/// the virtual onLevelPressed.
	/// </summary>
	private void preOnLevelPressed(object _cmd)
	{
		onLevelPressed(_cmd);
	}
	
	/// <summary>
	/// Empty here. A subclass overrides it to react to a pick, and it receives the button's
	/// command, which is the cell index.
	/// </summary>
	public virtual void onLevelPressed(object _cmd)
	{
	}

	/// <summary>
	/// ERROR and NO_ACCOUNT share the error icon and differ only in text; a status value not listed
	/// leaves the text empty and the texture null.
	/// </summary>
	public void setStatusTextAndTexture(ZaltevikAccountDataManager.STATUS _status)
	{
		string text = string.Empty;
		Texture2D texture = null;
        
		switch(_status)
		{
			case ZaltevikAccountDataManager.STATUS.DONE:
				text = "Synchronized";
				texture = textureStatusNormal;
				break;
			case ZaltevikAccountDataManager.STATUS.LOADING:
				text = "Synchronizing...";
				texture = textureStatusLoading;
				break;
			case ZaltevikAccountDataManager.STATUS.ERROR:
				text = "Error";
				texture = textureStatusError;
				break;
			case ZaltevikAccountDataManager.STATUS.NO_ACCOUNT:
				text = "No account";
				texture = textureStatusError;
				break;
		}
		
		mStatusLabel.setText(text);
		mStatusSprite.setTexture(texture);
	}
    
	/// <summary>
	/// The panel draws the grid, then the star total, the sync status, the title and the back
	/// button are drawn over it.
	/// </summary>
	public override void preDrawScreen()
	{
        mPanel.draw();
        mSpriteStar.draw();
        mLabelNbStar.draw();

        mStatusLabel.draw();
        mStatusSprite.draw();
        
        mLabelWorld.draw();
        
        mIButtonBack.draw();
	}
    
    /// <summary>
    /// Touch goes to the panel that holds the level buttons and to the back button; the labels and
    /// sprites take none.
    /// </summary>
    public override void preProcessTouch()
    {
        mPanel.processTouch();
        mIButtonBack.processTouch();
    }
}
