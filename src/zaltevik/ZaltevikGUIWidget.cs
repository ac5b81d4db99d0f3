using UnityEngine;
using System.Collections;

namespace zaltevik{
/// <summary>
/// Base of every GUI widget: a pixel rect (GUI coordinates, origin top left) placed in its parent
/// panel, or in the screen when the panel is null, with visibility, opacity and slide moves.
/// </summary>
public class ZaltevikGUIWidget {

	public enum DIRECTION{TOP, BOTTOM, LEFT, RIGHT};
	public enum INTERPOLATOR{LINEAR, POW, ELASTIC};

	public Rect rect;
	protected Rect initialRect;
	protected bool visible = true;
	// Size of the parent: the panel's rect, or the screen.
	protected float width;
	protected float height;

	private ZaltevikGUIPanel mParentPanel;
	private float mOpacity = 1f;
	private Vector2 mOutsideOffset = Vector2.zero;

	// GUI.color keeps the alpha the last widget applied; an alpha that differs was set by the owner
	// (a screen's fade) and becomes the base every widget multiplies its own opacity with.
	private static float sBaseAlpha = 1f;
	private static float sAppliedAlpha = -1f;

	//Position and dimension are ratios of the parent's size, from the parent's corner
	protected void initGUI(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim){
		defineDimensions(_panel);
		rect = new Rect(_pos.x*width, _pos.y*height, _dim.x*width, _dim.y*height);
		definePositionAndInitial();
	}
	
	//Absolute rect in pixels, as RectQuadrillageInRect gives them
	protected void initGUI(ZaltevikGUIPanel _panel, Rect _rectAbsolute){
		defineDimensions(_panel);
		rect = _rectAbsolute;
		addToPanel();
	}
	
	protected void initGUI(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_POSITION _rectP, Vector2 _dim){
		Vector2 pos = Vector2.zero;
		switch(_rectP){
			case ZaltevikGUIUtil.RECT_POSITION.TOP_RIGHT:
				pos = new Vector2(1f - _dim.x, 0f);
				break;
			case ZaltevikGUIUtil.RECT_POSITION.CENTER:
				pos = new Vector2((1f - _dim.x) / 2f, (1f - _dim.y) / 2f);
				break;
			case ZaltevikGUIUtil.RECT_POSITION.BOTTOM_LEFT:
				pos = new Vector2(0f, 1f - _dim.y);
				break;
			case ZaltevikGUIUtil.RECT_POSITION.BOTTOM_RIGHT:
				pos = new Vector2(1f - _dim.x, 1f - _dim.y);
				break;
		}
		initGUI(_panel, pos, _dim);
	}
	
	//RECT_TYPE.FULL takes the parent's whole rect
	protected void initGUI(ZaltevikGUIPanel _panel, ZaltevikGUIUtil.RECT_TYPE _rectT){
		initGUI(_panel, Vector2.zero, Vector2.one);
	}
	
	protected void defineDimensions(ZaltevikGUIPanel _panel){
		mParentPanel = _panel;
		width = (_panel == null) ? Screen.width : _panel.rect.width;
		height = (_panel == null) ? Screen.height : _panel.rect.height;
	}
	
	/// <summary>
	/// Moves a rect given relative to the parent to the parent's corner, keeps it as the initial rect
	/// and adds the widget to its panel.
	/// </summary>
	protected void definePositionAndInitial(){
		if(mParentPanel != null){
			rect.x += mParentPanel.rect.x;
			rect.y += mParentPanel.rect.y;
		}
		addToPanel();
	}
	
	private void addToPanel(){
		initialRect = rect;
		if(mParentPanel != null){
			mParentPanel.addChildren(this);
		}
	}
	
	public void setVisible(bool _visible){
		visible = _visible;
	}
	
	public void setOpacity(float _opacity){
		mOpacity = _opacity;
	}
	
	/// <summary>
	/// The colour to draw with: the owner's alpha times this widget's and its panels' opacity.
	/// </summary>
	public Color getOpacity(Color _color){
		if(_color.a != sAppliedAlpha){
			sBaseAlpha = _color.a;
		}
		float opacity = mOpacity;
		for(ZaltevikGUIPanel panel = mParentPanel; panel != null; panel = panel.mParentPanel){
			opacity *= panel.mOpacity;
		}
		_color.a = sBaseAlpha * opacity;
		sAppliedAlpha = _color.a;
		return _color;
	}
	
	public virtual void draw(){}
	
	public virtual void processTouch(){}
	
	/// <summary>
	/// The offset applies to the initial rect, so repeated calls do not add up.
	/// </summary>
	public virtual void changePosition(float nextValueX, float nextValueY){
		rect.x = initialRect.x + nextValueX;
		rect.y = initialRect.y + nextValueY;
	}
	
	/// <summary>
	/// Moves the widget just off that side of the screen; MoveBackInside brings it back.
	/// </summary>
	public void setOutside(DIRECTION _direction){
		switch(_direction){
			case DIRECTION.TOP:
				mOutsideOffset = new Vector2(0f, -(rect.y + rect.height));
				break;
			case DIRECTION.BOTTOM:
				mOutsideOffset = new Vector2(0f, Screen.height - rect.y);
				break;
			case DIRECTION.LEFT:
				mOutsideOffset = new Vector2(-(rect.x + rect.width), 0f);
				break;
			case DIRECTION.RIGHT:
				mOutsideOffset = new Vector2(Screen.width - rect.x, 0f);
				break;
		}
		changePosition(mOutsideOffset.x, mOutsideOffset.y);
	}
	
	/// <summary>
	/// Waits the delay, slides back to the initial place over the duration, then calls the callback.
	/// </summary>
	public IEnumerator MoveBackInside(float _duration, Interpolator.OnFinished _cb, float _delay, INTERPOLATOR _interpolator){
		yield return new WaitForSeconds(_delay);
		
		Interpolator interpo;
		switch(_interpolator){
			case INTERPOLATOR.LINEAR:
				interpo = new LinearInterpolator(_duration, mOutsideOffset, Vector2.zero, _cb);
				break;
			case INTERPOLATOR.POW:
				interpo = new PowInterpolator(_duration, mOutsideOffset, Vector2.zero, 2f, _cb);
				break;
			default:
				interpo = new ElasticInterpolator(_duration, mOutsideOffset, Vector2.zero, 10.5f, 2.0f, _cb);
				break;
		}
		// The callback fires from isFinished, once the last step has put the widget in place.
		while(!interpo.isFinished()){
			Vector2 offset = interpo.getValueAsVector2();
			changePosition(offset.x, offset.y);
			yield return 0;
		}
		mOutsideOffset = Vector2.zero;
	}

}//end of class
}//end of namespace
