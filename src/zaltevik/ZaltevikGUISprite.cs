/*
 * Draws one texture inside its rect with a Unity ScaleMode, ScaleToFit by default. Most
 * constructors set the rect through the base initGUI overloads and then store the texture and
 * mode. The proportional constructors instead build the rect from a width fraction and the
 * texture's aspect ratio, so the height follows the image. setTexture can swap the image at any
 * time, and the next draw uses the new one.
 */
using UnityEngine;

namespace zaltevik{
public class ZaltevikGUISprite : ZaltevikGUIWidget {

	//Any GUI Texture2d fits in here.
	private Texture2D texture;
	/// <summary>
	/// Passed to GUI.DrawTexture, so it decides how the texture fits into a rect whose shape may
	/// differ from the image.
	/// </summary>
	private ScaleMode scaleMode;
	
	//Constructors used when the position is needed
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _texture): 
		this(_panel, _pos, _dim, ZaltevikGUIUtil.loadTexture(_texture), ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _texture, ScaleMode _scaleMode): 
		this(_panel, _pos, _dim, ZaltevikGUIUtil.loadTexture(_texture), _scaleMode){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, Texture2D _texture): 
		this(_panel, _pos, _dim, _texture, ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, Texture2D _texture, ScaleMode _scaleMode){
		initGUI(_panel, _pos, _dim);
		initSprite(_texture, _scaleMode);
	}
	
	//Constructors used when RECT_POSITION is needed
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, string _texture): 
		this(_panel, _rectP, _dim, ZaltevikGUIUtil.loadTexture(_texture), ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, string _texture, ScaleMode _scaleMode): 
		this(_panel, _rectP, _dim, ZaltevikGUIUtil.loadTexture(_texture), _scaleMode){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, Texture2D _texture): 
		this(_panel, _rectP, _dim, _texture, ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, Texture2D _texture, ScaleMode _scaleMode){
		initGUI(_panel, _rectP, _dim);
		initSprite(_texture, _scaleMode);
	}
	
	//Constructors used when RECT_TYPE is needed
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, string _texture): 
		this(_panel, _rectT, ZaltevikGUIUtil.loadTexture(_texture), ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, string _texture, ScaleMode _scaleMode): 
		this(_panel, _rectT, ZaltevikGUIUtil.loadTexture(_texture), _scaleMode){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, Texture2D _texture): 
		this(_panel, _rectT, _texture, ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, Texture2D _texture, ScaleMode _scaleMode){
		initGUI(_panel, _rectT);
		initSprite(_texture, _scaleMode);
	}
	
	//Constructors used when rect is needed
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _texture): 
		this(_panel, _rectAbsolute, ZaltevikGUIUtil.loadTexture(_texture), ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _texture, ScaleMode _scaleMode): 
		this(_panel, _rectAbsolute, ZaltevikGUIUtil.loadTexture(_texture), _scaleMode){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D _texture): 
		this(_panel, _rectAbsolute, _texture, ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D _texture, ScaleMode _scaleMode){
		initGUI(_panel, _rectAbsolute);
		initSprite(_texture, _scaleMode);
	}
	
	//Constructors with proportional (used for rapid inclusion of images, the width have to be a ratio)
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _texture): 
		this(_panel, _pos, _width, ZaltevikGUIUtil.loadTexture(_texture), ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _texture, ScaleMode _scaleMode): 
		this(_panel, _pos, _width, ZaltevikGUIUtil.loadTexture(_texture), _scaleMode){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D _texture): 
		this(_panel, _pos, _width, _texture, ScaleMode.ScaleToFit){}
	public ZaltevikGUISprite(ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D _texture, ScaleMode _scaleMode){
		// The texture is stored first because its size is read below, so here it must not be null.
		initSprite(_texture, _scaleMode);
		// defineDimensions(_panel) comes before the width and height values read below.
		defineDimensions(_panel);
		// The aspect ratio is width over height, with a float cast so integer division does not
		// cut it off; a 200x100 texture gives 2.
		float textureProportion = (float)texture.width / texture.height;
		// Position and width are fractions of width and height: with 1000x600, _pos (0.1, 0.5),
		// _width 0.3 and ratio 2, the rect is (100, 300, 300, 150).
		float wLeft = _pos.x*width;
		float wTop = _pos.y*height;
		float wW = _width*width;
		float wH = _width*width/textureProportion;
		// Only an exact 1 lifts the sprite by its height, so its bottom edge sits on the lower
		// edge: in the example the top becomes 600 - 150 = 450.
		if(_pos.y == 1){wTop = wTop - wH;}	//When the position is in the lower part of the screen
		rect = new Rect(wLeft, wTop, wW, wH);
		// Runs after rect is assigned, because this constructor never calls initGUI.
		definePositionAndInitial();
	}
	
	//Constructors used at the end
	private void initSprite (Texture2D _texture, ScaleMode _scaleMode){
		texture = _texture;
		scaleMode = _scaleMode;
	}
	
	public void setTexture(string _texture){
		// The name is loaded with ZaltevikGUIUtil.loadTexture and then handled like a texture
		// passed in directly.
		setTexture(ZaltevikGUIUtil.loadTexture(_texture));
	}
	public void setTexture(Texture2D _texture){
		texture = _texture;
	}
	public Texture2D getTexture(){
		return texture;
	}

	//DRAWING////////////////////////////////////////////////////////////////////////
	public override void draw (){
		if(visible){
			GUI.color = getOpacity(GUI.color);
			// Uses the stored scale mode, unlike the debug overlay below, which always stretches
			// to fill rect.
			GUI.DrawTexture(rect, texture, scaleMode);
			if(ZaltevikGUIUtil.debug){
				GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color);
				GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture5, ScaleMode.StretchToFill);
			}
		}
	}
	//END DRAWING////////////////////////////////////////////////////////////////////

}//end of class
}//end of namespace
