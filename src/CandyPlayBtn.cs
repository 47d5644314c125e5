/*
 * Turns presses and drags on this button into horizontal positions for CandyGameSet. A press
 * starts the children running and moves them to the pointer, a drag keeps moving them, and a
 * release stops them.
 */
using UnityEngine;

public class CandyPlayBtn : MonoBehaviour {
	
	public CandyGameSet m_gameSet;
	public Camera	m_camera;
	
	private float m_pixWidth;
	private float m_pixWidth_half;
	
	void Start() {
		m_pixWidth = m_camera.pixelWidth;	
		m_pixWidth_half = m_pixWidth/2;
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	/// <summary>
	/// 設定按鈕可不可以按
	/// </summary>
	/// <param name="isCanClick"></param>
	public void setClickEnable(bool isCanClick){
		// Disabling also stops the children, because OnPress ignores a release once the collider
		// is off.
		gameObject.GetComponent<Collider>().enabled = isCanClick;
		if(!isCanClick){
			m_gameSet.updateChildIsRun(false);
		}
	}
	
	private void OnPress(bool isDown){
		if(!gameObject.GetComponent<Collider>().enabled){
			return;	
		}
		
		m_gameSet.updateChildIsRun((isDown));
		
		if(isDown){
			updateChildrenPos();
		}
	}
	
	private void OnDrag(Vector2 delta){
		updateChildrenPos();
	}
	
	private void updateChildrenPos(){
		Vector3 viewPos = new Vector3(0,0,0);
		if(Input.touchCount > 0){
		    // Get input
		    Vector2 pos = Input.GetTouch(0).position;
		    Vector3 n_pos = new Vector3(pos.x,pos.y,0);
		    viewPos = m_camera.ScreenToViewportPoint(n_pos);
		}else{
			viewPos = m_camera.ScreenToViewportPoint(Input.mousePosition);
		}
		
		// Converts to an x centered on the camera; on an 800-pixel camera, viewport 0.75 gives 200
		// and the left edge gives -400.
		float posX = viewPos.x*m_pixWidth - m_pixWidth_half;
		
		m_gameSet.updateChildrenPos(posX);
	}
}
