/*
 * Draws an image button and calls a callback with a stored command object when a press both starts
 * and ends inside its touch area. Every constructor runs initGUI, which sets the base rect, and
 * then initImageButton, which derives the touch and pressed rectangles from that rect. On each
 * call to processTouch, touches or the Fire1 button become click, move and release steps that
 * update isPressed and isTouched. draw reads isTouched to choose the normal image, the over image
 * or an enlarged normal image. changePosition moves all three rectangles by an offset measured
 * from their initial positions.
 */
using UnityEngine;

namespace zaltevik{
public class ZaltevikGUIImageButton : ZaltevikGUIWidget {

	/// <summary>
	/// Drawn in rect when the button is not touched, and drawn in the enlarged pressedRect when it
	/// is touched and there is no over texture.
	/// </summary>
	private Texture2D texture;
	/// <summary>
	/// Drawn in rect while the button is touched; leaving it null switches the touched look to the
	/// enlarged normal texture.
	/// </summary>
	private Texture2D textureOver;
	/// <summary>
	/// Passed unchanged to the callback, so one callback can serve several buttons and tell them
	/// apart by command; the constructors without a command argument store null.
	/// </summary>
	private System.Object command;
	/// <summary>
	/// Touch area before any offset; changePosition adds its offsets to this copy, so repeated
	/// moves do not add up.
	/// </summary>
	private Rect initialTouchRect;
	private Rect touchRect;
	/// <summary>
	/// The rect grown by 20% and kept centred, used only for the touched look when textureOver is
	/// null.
	/// </summary>
	private Rect pressedRect;
	/// <summary>
	/// True when the latest click started inside touchRect; move and release do nothing useful
	/// without it.
	/// </summary>
	private bool isPressed;
	/// <summary>
	/// True while a press that started inside is currently over touchRect; draw uses it to pick the
	/// touched image, and release clears it.
	/// </summary>
	private bool isTouched;
	
	public delegate void buttonPressedCB(System.Object _command);
	protected buttonPressedCB OnButtonPressedCB;
	
	//With Position
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, 
								string _texture, string _textureOver, buttonPressedCB _bp):
		this(_panel, _pos, _dim, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, 
								string _texture, string _textureOver, buttonPressedCB _bp, System.Object _command):
		this(_panel, _pos, _dim, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, _command){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp):
		this(_panel, _pos, _dim, _texture, _textureOver, _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, System.Object _command){
		// initGUI has to run before initImageButton, because initImageButton copies the rect that
		// initGUI sets.
		initGUI(_panel, _pos, _dim);
		initImageButton(_texture, _textureOver, _bp, _command);
	}
	
	//With RECT_POSITION (rectP)
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, 
								string _texture, string _textureOver, buttonPressedCB _bp):
		this(_panel, _rectP, _dim, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, 
								string _texture, string _textureOver, buttonPressedCB _bp, System.Object _command):
		this(_panel, _rectP, _dim, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, _command){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp):
		this(_panel, _rectP, _dim, _texture, _textureOver, _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, System.Object _command){
		initGUI(_panel, _rectP, _dim);
		initImageButton(_texture, _textureOver, _bp, _command);
	}
	
	//With RECT_TYPE (rectT)
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, 
								string _texture, string _textureOver, buttonPressedCB _bp):
		this(_panel, _rectT, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, 
								string _texture, string _textureOver, buttonPressedCB _bp, System.Object _command):
		this(_panel, _rectT, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, _command){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp):
		this(_panel, _rectT, _texture, _textureOver, _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, System.Object _command){
		initGUI(_panel, _rectT);
		initImageButton(_texture, _textureOver, _bp, _command);
	}
	
	//With rect
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Rect _rectAbsolute, 
								string _texture, string _textureOver, buttonPressedCB _bp):
		this(_panel, _rectAbsolute, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Rect _rectAbsolute, 
								string _texture, string _textureOver, buttonPressedCB _bp, System.Object _command):
		this(_panel, _rectAbsolute, ZaltevikGUIUtil.loadTexture(_texture), ZaltevikGUIUtil.loadTexture(_textureOver), _bp, _command){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Rect _rectAbsolute, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp):
		this(_panel, _rectAbsolute, _texture, _textureOver, _bp, null){}
		
	public ZaltevikGUIImageButton(ZaltevikGUIPanel _panel, Rect _rectAbsolute, 
								Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, System.Object _command){
		initGUI(_panel, _rectAbsolute);
		initImageButton(_texture, _textureOver, _bp, _command);
	}
	
	//Constructors used at the end
	private void initImageButton(Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, System.Object _command){
		setTextures(_texture, _textureOver);
		OnButtonPressedCB = _bp;
		command = _command;
		// By default the touch area is exactly the image rect, and the initial copy matches it.
		touchRect = rect;
		initialTouchRect = rect;
		// For rect (100, 50, 200, 100) this gives (80, 40, 240, 120): 10% of the size is taken off
		// the position and 20% is added to the size, so the centre stays in place.
		pressedRect = new Rect(rect.x - (rect.width * 0.1f), rect.y - (rect.height * 0.1f), rect.width * 1.2f, rect.height * 1.2f);
	}
	
	//Use setTouchableRect to define a rect that could be used to define the touch area. 
	//By default it will use the image rect
	//If the value exceeds the range [0-1] a log (error) will be shown
	//To set the touch area as image + 10 pixels: setTouchableRect(-10/image_width, -10/image_height, (image_width+20)/image_width, (image_height+20)/image_height)
	public void setTouchableRect(float _x, float _y, float _w, float _h){
		// Out-of-range values only log a warning; the rectangle below is still built from them.
		if(_x < 0 || _x > 1){
			Util.showLog("setTouchableRect x need to be between 0 and 1", Util.WARNING);
		}
		if(_y < 0 || _y > 1){
			Util.showLog("setTouchableRect y need to be between 0 and 1", Util.WARNING);
		}
		if(_w < 0 || _w > 1){
			Util.showLog("setTouchableRect w need to be between 0 and 1", Util.WARNING);
		}
		if(_h < 0 || _h > 1){
			Util.showLog("setTouchableRect h need to be between 0 and 1", Util.WARNING);
		}
		// The arguments are fractions of the current rect: for rect (100, 50, 200, 100) and (0.1,
		// 0.2, 0.5, 0.5) the touch area becomes (120, 70, 100, 50).
		float nw = rect.width * _w;
		float nh = rect.height * _h;
		float nx = (_x * rect.width) + rect.x;
		float ny = (_y * rect.height) + rect.y;
		touchRect = new Rect(nx, ny, nw, nh);
		// Resetting the initial copy makes later changePosition offsets start from the new touch
		// area.
		initialTouchRect = touchRect;
	}
	
	public void setTextures(string _texture, string _textureOver){
		// Both names go through ZaltevikGUIUtil.loadTexture, the same path the string constructors
		// use.
		texture = ZaltevikGUIUtil.loadTexture(_texture);
		textureOver = ZaltevikGUIUtil.loadTexture(_textureOver);
	}
	
	public void setTextures(Texture2D _texture, Texture2D _textureOver){
		texture = _texture;
		textureOver = _textureOver;
	}

	//DRAWING////////////////////////////////////////////////////////////////////////
	public override void draw (){
		if(visible){
			GUI.color = getOpacity(GUI.color);
			// The untouched state always uses rect, while the touched state uses either the over
			// texture in rect or the normal texture in the larger pressedRect.
			if(!isTouched){
				GUI.DrawTexture(rect, texture, ScaleMode.ScaleToFit);
			}else{
				if(textureOver == null){
					GUI.DrawTexture(pressedRect, texture, ScaleMode.ScaleToFit);
				}else{
					GUI.DrawTexture(rect, textureOver, ScaleMode.ScaleToFit);
				}
			}
			// In debug mode the image rect and the touch area are tinted with separate textures,
			// so a custom touch area can be seen against the image.
			if(ZaltevikGUIUtil.debug){
				GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color);
				GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture1, ScaleMode.StretchToFill);
				GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color, 0.7f);
				GUI.DrawTexture(touchRect, ZaltevikGUIUtil.debugTexture2, ScaleMode.StretchToFill);
			}
		}
	}
	//END DRAWING////////////////////////////////////////////////////////////////////
	
	//Process touch
	public override void processTouch (){
		if(visible){
			//Mobile
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
				for(int i = 0; i < Input.touchCount; i++){
					if(Input.touches[i].phase == TouchPhase.Began){
						simulateButtonClick(Input.GetTouch(i).position);
					}else if(Input.touches[i].phase == TouchPhase.Ended){
						simulateButtonRelease(Input.GetTouch(i).position);
					}else if(Input.touches[i].phase == TouchPhase.Moved){
						simulateButtonMove(Input.GetTouch(i).position);
					}
				}
			//Non Mobile
			}else{
				// The else-if order matters: in the frame the button goes down, GetButton is also
				// true, but only the click step runs.
				if(Input.GetButtonDown("Fire1")){
					simulateButtonClick(Input.mousePosition);
				}else if(Input.GetButtonUp("Fire1")){
					simulateButtonRelease(Input.mousePosition);
				}else if(Input.GetButton("Fire1")){
					simulateButtonMove(Input.mousePosition);
				}
			}
		}
	}
	
	private void simulateButtonClick(Vector2 position){
		// A click that starts outside leaves isPressed false, so the press is ignored until the
		// next click.
		isPressed = isTouchInRect(position);
		// Running a move step right away sets isTouched, so the touched image shows from the first
		// frame.
		simulateButtonMove(position);
	}
	private void simulateButtonMove(Vector2 position){
		if(isPressed){
			// Dragging off the button clears isTouched and dragging back sets it again, as long as
			// the press started inside.
			isTouched = isTouchInRect(position);
		}
	}
	private void simulateButtonRelease(Vector2 position){
		// The callback fires only when the press started inside, the release is inside, and a
		// callback exists.
		if(isPressed && isTouchInRect(position) && OnButtonPressedCB != null){
			OnButtonPressedCB(command);
		}
		// isTouched is cleared whether or not the callback fired, so the next draw shows the
		// untouched image.
		isTouched = false;
	}
	
	private bool isTouchInRect(Vector2 position){
		// Input positions count y from the bottom and GUI rects count it from the top: with
		// Screen.height 800, an input y of 100 becomes 700.
		position = new Vector2(position.x, Screen.height-position.y);
		return touchRect.Contains(position);
	}
	
	public override void changePosition(float nextValueX, float nextValueY){
		// Offsets are applied to the initial positions, not added to the current ones: calling
		// this twice with 10 leaves the button 10 away from its start.
		rect.x = initialRect.x + nextValueX;
		rect.y = initialRect.y + nextValueY;
		touchRect.x = initialTouchRect.x + nextValueX;
		touchRect.y = initialTouchRect.y + nextValueY;
		// pressedRect is rebuilt from the moved rect with the same 10% margins, and its size is
		// left as it was.
		pressedRect.x = rect.x - (rect.width * 0.1f);
		pressedRect.y = rect.y - (rect.height * 0.1f);
	}

}//end of class
}//end of namespace
