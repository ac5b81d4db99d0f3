/*
 * Builds a world-selection menu screen placed at (0,1) and registers it with the account data
 * manager. preInitScreen fills any textures still unset with defaults and creates the total-star
 * sprite and label. Unless overrideWorldDesign is set, it also lays out one tile per world plus a
 * final coming-soon tile, then calls updateWorldSelectionScreen. That method marks each world
 * unlocked or locked from MAX_WORLD and the star counts in PlayerPrefs. A world press goes through
 * preOnWorldPressed, which may fetch the profile, to the overridable onWorldPressed. The protected
 * texture setters only take effect if called before Start, for example from defineScreen.
 */
using UnityEngine;
using System.Collections;
using zaltevik;
 
public class ZaltevikMenuWorld : ZaltevikGUIMenuScreen
{
	public static bool jumpToWorld = false;
	protected ZaltevikGUIPanel mPanel;
	protected ZaltevikGUIImageButton mIButtonBack;
	private ZaltevikGUISprite mSpriteStar;
	private ZaltevikGUILabel mLabelTotalStar;
	
	/// <summary>
	/// When true, mPanel and mIButtonBack are not built here. preDrawScreen, preProcessTouch and
	/// updateWorldSelectionScreen still use them, so a subclass must assign them.
	/// </summary>
	protected bool overrideWorldDesign = false;
	protected Texture2D textureButtonWorld;
	protected Texture2D textureButtonWorldDisabled;
	protected Texture2D textureButtonWorldPressed;
	protected Texture2D textureButtonWorldComingSoon;
	protected Texture2D textureLevelStar;
	protected Texture2D textureButtonBack;
	protected Texture2D textureButtonBackPressed;
	/// <summary>
	/// Index 0 colours every world-number label, so the array needs at least one entry.
	/// </summary>
	private Color[] textWorldColor = new Color[1]{Color.white};
	private int nbChildrenOfWorldPanel = 5;

	public static string screenName = null;

	public override void preDefineScreen()
	{
		screenName = GetType().ToString();
		setScreenPosition(0.0f,1.0f);
		
		// Runs in Awake, before Start builds the layout.
		ZaltevikAccountDataManager.instance.setMenuWorldSelection(this);
	}
	
	protected virtual void setTextureButtonWorld(string _normal, string _locked, string _pressed, string _comingSoon)
	{
		textureButtonWorld = ZaltevikGUIUtil.loadTexture (_normal);
	 	textureButtonWorldDisabled = ZaltevikGUIUtil.loadTexture (_locked);
		textureButtonWorldPressed = ZaltevikGUIUtil.loadTexture (_pressed);
		textureButtonWorldComingSoon = ZaltevikGUIUtil.loadTexture (_comingSoon);
	}
	
	protected virtual void setTextureLevelStar(string _normal)
	{
		textureLevelStar = ZaltevikGUIUtil.loadTexture (_normal);
	}
	
	protected virtual void setTextureButtonBack(string _normal, string _pressed)
	{
		textureButtonBack = ZaltevikGUIUtil.loadTexture (_normal);
		textureButtonBackPressed = ZaltevikGUIUtil.loadTexture(_pressed);
	}
	
	protected void setTextWorldColor(Color[] _textColor)
	{
		// Stores the caller's array reference, so later changes to that array show up in new
		// labels.
		textWorldColor = _textColor;
	}

	public override void preInitScreen()
	{
		// Defaults apply only to textures no setter filled. The coming-soon and pressed-back
		// textures have no default and stay null unless set.
		if(textureButtonWorld == null)
		    textureButtonWorld = ZaltevikGUIUtil.loadTexture ("default_btn_level");
		if(textureButtonWorldDisabled == null)
 	        textureButtonWorldDisabled = ZaltevikGUIUtil.loadTexture ("default_btn_level_locked");
		if(textureButtonWorldPressed == null)
		    textureButtonWorldPressed = ZaltevikGUIUtil.loadTexture ("default_btn_level_pressed");
		if(textureLevelStar == null)
		    textureLevelStar = ZaltevikGUIUtil.loadTexture ("default_img_level_star");
		if(textureButtonBack == null)
		    textureButtonBack = ZaltevikGUIUtil.loadTexture ("default_btn_back");

		mSpriteStar = new ZaltevikGUISprite(null,new Vector2(0.9f,0.035f),0.08f,textureLevelStar);
		mLabelTotalStar = new ZaltevikGUILabel(null,new Vector2(0.7f,0.05f),new Vector2(0.2f,0.1f),"Total: "+PlayerPrefs.GetInt("GAME_NB_STAR",0), ZaltevikGUILabel.LabelSize.BIG);
		mLabelTotalStar.setTextAnchor(TextAnchor.MiddleRight);

		if(!overrideWorldDesign)
		{
			int nbPlayerWorld = PlayerPrefs.GetInt("MAX_WORLD",0);

			mPanel = new ZaltevikGUIPanel(new Vector2(0.03f,0.12f),new Vector2(0.9f,0.7f));
			// The panel is inset by 5% of its width on each side and split into NB_WORLD+1 cells
			// with a 0.02 gap. With 3 worlds there are 4 cells, and the last holds the coming-soon
			// tile.
			Rect[] worldRects = ZaltevikGUIUtil.RectQuadrillageInRect(new Rect(mPanel.rect.x + mPanel.rect.width*0.05f,mPanel.rect.y,mPanel.rect.width-mPanel.rect.width*0.1f,mPanel.rect.height),1,ZaltevikGameManager.NB_WORLD+1,0.02f);
			for(int i=0;i<worldRects.Length;i++)
			{
				// The coming-soon sprite is the panel's final child, after all five-child world
				// groups.
				if(i == worldRects.Length-1)
				{
					new ZaltevikGUISprite(mPanel,worldRects[i],textureButtonWorldComingSoon);
				}
				else
				{
					// Each world adds exactly five children to mPanel in this order: button,
					// locked sprite, star sprite, number label, progress label.
					// updateWorldSelectionScreen relies on this order and on
					// nbChildrenOfWorldPanel being 5.
					ZaltevikGUIImageButton button = new ZaltevikGUIImageButton(mPanel,worldRects[i],textureButtonWorld,textureButtonWorldPressed,new ZaltevikGUIImageButton.buttonPressedCB(preOnWorldPressed),i);
					button.setTouchableRect(0.14f,0.32f,0.73f,0.37f);
					ZaltevikGUISprite spriteDisabled = new ZaltevikGUISprite(mPanel,worldRects[i],textureButtonWorldDisabled);
					Rect rectSpriteStar = new Rect(button.rect.x - button.rect.width*0.05f,button.rect.y+button.rect.height*0.65f,button.rect.width*0.5f,button.rect.height*0.15f);
					new ZaltevikGUISprite(mPanel,rectSpriteStar,textureLevelStar);
					ZaltevikGUILabel labelWorldNumber = new ZaltevikGUILabel(mPanel,worldRects[i],"" + (i+1));
					labelWorldNumber.setTextColor(textWorldColor[0]);
					labelWorldNumber.setLabelSize(ZaltevikGUILabel.LabelSize.BIG);
					Rect rectWorldProgress = new Rect(button.rect.x + button.rect.width*0.38f,button.rect.y+button.rect.height*0.64f,button.rect.width*0.6f,button.rect.height*0.15f);
					ZaltevikGUILabel labelWorldProgress = new ZaltevikGUILabel(mPanel,rectWorldProgress,"");
					// Indexes textWorldColor by world; a shorter array, as the one-colour default,
					// starts again from its first colour.
					labelWorldProgress.setTextColor(textWorldColor[i % textWorldColor.Length]);
					labelWorldProgress.setLabelSize(ZaltevikGUILabel.LabelSize.MEDIUM);

					// World i is open when i <= MAX_WORLD, so with MAX_WORLD at its default 0 only
					// the first world is open.
					if(i <= nbPlayerWorld)
					{
						button.setVisible(true);
						spriteDisabled.setVisible(false);
					}
					else
					{
						button.setVisible(false);
						spriteDisabled.setVisible(true);
					}
				}
			}

			// Sits on the screen root, not in the panel. A press runs the base
			// onBackButtonPressed.
			mIButtonBack = new ZaltevikGUIImageButton(null,new Vector2(0.03f,0.8f),new Vector2(0.4f,0.2f),textureButtonBack,textureButtonBackPressed,new ZaltevikGUIImageButton.buttonPressedCB(onBackButtonPressed));

			updateWorldSelectionScreen();
		}
	}

	/// <summary>
	/// Walks the panel's children in groups of five, and each group's index is the world index.
	/// With 3 worlds there are 16 children: groups start at 0, 5 and 10, and child 15 is the
	/// coming-soon sprite.
	/// </summary>
	public void updateWorldSelectionScreen()
	{
		mLabelTotalStar.setText("Total: "+PlayerPrefs.GetInt("GAME_NB_STAR",0));
		
		int nbPlayerWorld = PlayerPrefs.GetInt("MAX_WORLD",0);
		ArrayList listChildElem = mPanel.getChildren();
		for(int c=0;c<listChildElem.Count;c++)
		{
			// Skips the trailing coming-soon sprite. Otherwise, with 3 worlds, c = 15 passes the %
			// 5 test and reads past the end.
			if (c == listChildElem.Count-1)
				continue;
			
			if ((c % nbChildrenOfWorldPanel) == 0)
			{
				// An open world shows its button and a progress label
				// "stars/NB_LEVEL_PER_WORLD*3", read from WORLDn_NB_STAR with n = index + 1. A
				// locked world shows its locked sprite, star icon and the required stars,
				// NB_STAR_TO_UNLOCK_WORLD times the index.
				if((c/nbChildrenOfWorldPanel) <= nbPlayerWorld)
				{
					((ZaltevikGUIImageButton)listChildElem[c]).setVisible(true);

					((ZaltevikGUISprite)listChildElem[c+1]).setVisible(false);
					((ZaltevikGUISprite)listChildElem[c+2]).setVisible(false);
					((ZaltevikGUILabel)listChildElem[c+3]).setVisible(false);

					((ZaltevikGUILabel)listChildElem[c+4]).setVisible(true);
					((ZaltevikGUILabel)listChildElem[c+4]).setText(PlayerPrefs.GetInt("WORLD"+(c/nbChildrenOfWorldPanel+1)+"_NB_STAR",0)+"/"+(ZaltevikGameManager.NB_LEVEL_PER_WORLD*3));
				}
				else
				{
					((ZaltevikGUIImageButton)listChildElem[c]).setVisible(false);
					
					((ZaltevikGUISprite)listChildElem[c+1]).setVisible(true);
					((ZaltevikGUISprite)listChildElem[c+2]).setVisible(true);

					((ZaltevikGUILabel)listChildElem[c+3]).setVisible(true);
					((ZaltevikGUILabel)listChildElem[c+3]).setText(""+ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD*(c/nbChildrenOfWorldPanel));
					((ZaltevikGUILabel)listChildElem[c+4]).setVisible(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a profile fetch only if the account flag is set. It then clears the flag on every
	/// press before passing on the world index.
	/// </summary>
	protected void preOnWorldPressed(object _cmd)
	{
		if(ZaltevikMenuCenter.zaltevikAccountLaunched)
			ZaltevikAccountDataManager.instance.StartGetProfile();
		
		ZaltevikMenuCenter.zaltevikAccountLaunched = false;
		onWorldPressed(_cmd);
	}
	
	/// <summary>
	/// Hook for subclasses; _cmd is the world index given to the button.
	/// </summary>
	public virtual void onWorldPressed(object _cmd)
	{
	}

	/// <summary>
	/// Draws the panel first, so the star, total label and back button are drawn after it.
	/// </summary>
	public override void preDrawScreen()
	{
		mPanel.draw();
		mSpriteStar.draw();
		mLabelTotalStar.draw();
		mIButtonBack.draw();

	}

	public override void preProcessTouch()
	{
		mPanel.processTouch();
		mIButtonBack.processTouch();
	}
}
