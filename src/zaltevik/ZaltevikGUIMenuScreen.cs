/*
 * Base class for menu screens, holding position, opacity and a back link. It runs a fixed call
 * order: Awake calls preDefineScreen, then defineScreen, then registers with the menu. Start calls
 * preInitScreen, then initScreen. draw calls preDrawScreen, then drawScreen. An intermediate class
 * can use the pre hooks, leaving the plain hooks to the final subclass.
 */
using UnityEngine;
 
namespace zaltevik
{
	public abstract class ZaltevikGUIMenuScreen : MonoBehaviour
	{	
	    Vector2 screenPosition;
	    float	screenOpacity;
	    ZaltevikGUIMenuScreen	previousScreen = null;
	    
	    public void setPreviousScreen(ZaltevikGUIMenuScreen _screen)
	    {
			previousScreen = _screen;
	    }
	    
	    public ZaltevikGUIMenuScreen getPreviousScreen()
	    {
			return previousScreen;
	    }

		public void setScreenOpacity(float _opacity)
		{
			screenOpacity = _opacity;
		}

		public float getScreenOpacity()
		{
			return screenOpacity;
		}

		public void setScreenPosition(float _positionX, float _positionY)
		{
			// Negates X: setScreenPosition(1,0) stores (-1,0).
			screenPosition = new Vector2(-_positionX,_positionY);
		}

		public Vector2 getScreenPosition()
		{
			return screenPosition;
		}
		
		public void Awake()
		{
			preDefineScreen();
			defineScreen();
			// Runs after the define hooks, so a subclass can set its position first.
			ZaltevikGUIMenu.instance.addScreen(this);
		}

		public void Start()
		{
			preInitScreen();
			initScreen();
		}
		
		public void draw()
		{
		    preDrawScreen();
		    drawScreen();
		}

		public void alwaysDraw()
		{
		    drawForever();
		}

		public virtual void drawForever() {}
		public virtual void preDefineScreen() {}
		public virtual void defineScreen() {}
		public virtual void preDrawScreen() {}
		public virtual void drawScreen() {}
		public virtual void preInitScreen() {}
		public virtual void initScreen() {}
		
	    public virtual void preProcessTouch() {}
	    public virtual void processTouch() {}
	    
	    protected void onBackButtonPressed(object _command)
	    {
	    	ZaltevikGUIMenu.instance.startBackToPreviousScreen();
	    }
	}
}
