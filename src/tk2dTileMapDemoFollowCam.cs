/*
 * Moves a camera through a zoom-and-pan sequence or, when idle, moves this object toward a target.
 * Public zoomin and zoomout start a sequence. FixedUpdate runs at most one state per step, checked
 * in the order zoom-out, zoom-in, move-left, move-right, follow. Zoom-out ends by starting the
 * move-left pan and zoom-in by starting the move-right pan. Following resumes only once all four
 * flags are false.
 */
using UnityEngine;

public class tk2dTileMapDemoFollowCam : MonoBehaviour {
	public tk2dCamera cam;
	public Transform target;
	public float moveTime = 3f;
	public float zoomInOutTime = 3f;
	public float minZoomFactor = 0.01f;
	public float maxZoomFactor = 0.2f;
	public float minZoomX = 9.8f;
	public float maxZoomX = 500f;
	private bool zoominState = false;
	private bool zoomoutState = false;
	private bool moveLeftState =false;
	private bool moveRightState=false;
	private float zoomTime = 0f;
	private float currentMoveTime = 0f;
	private float followSpeed = 1000f;
	private GameObject BikeBody;
	private void Awake() {
	}
	
	void Start() {
		BikeBody=GameObject.FindWithTag("bikebody");
	}
	
	void FixedUpdate() {
	if(zoomoutState == true )
	{
		// Grows by deltaTime / zoomInOutTime, so the Lerp covers its range in zoomInOutTime
		// seconds; at 3 s with a 0.02 s step that is about 150 steps.
		zoomTime += Time.deltaTime / zoomInOutTime;
			cam.ZoomFactor = Mathf.Lerp(maxZoomFactor, minZoomFactor, zoomTime);	
			if (cam.ZoomFactor <= minZoomFactor)
			{
					zoomoutState = false;					
					Debug.Log("############# positionX111:"+cam.transform.position.x);	
					Debug.Log("############# positionX222:"+Camera.main.transform.position.x);
					//开始向左移动
					currentMoveTime = 0f;
					zoomTime = 0f;
					moveLeftState = true;			
				}		
	}
	else if(zoominState == true )
	{
		zoomTime += Time.deltaTime / zoomInOutTime;
		cam.ZoomFactor = Mathf.Lerp(minZoomFactor, maxZoomFactor,zoomTime);
		float X1 = Mathf.Lerp(minZoomX, maxZoomX, zoomTime);
		if (cam.ZoomFactor >= maxZoomFactor)
		{
				zoominState = false;
				//开始向右移动
				currentMoveTime = 0f;
				moveRightState = true;		
		} 
	}
	else if(moveLeftState == true)
	{		
			currentMoveTime += Time.deltaTime / moveTime;
			float MX = Mathf.Lerp(minZoomX, maxZoomX, currentMoveTime);
			Debug.Log("############# positionX:"+MX);			
			// Pans from minZoomX to maxZoomX over moveTime.
			cam.transform.position = new Vector3 (MX,cam.transform.position.y,cam.transform.position.z);
			if( cam.transform.position.x >= maxZoomX )
			{
				moveLeftState = false;			
			}					
	}
	else if(moveRightState == true )
	{
			// A fixed 5 units per physics step, not scaled by time; going from 500 back to 9.8
			// takes about 99 steps.
			cam.transform.position -= new Vector3 (5,0,0);
			if( cam.transform.position.x <= minZoomX )
			{
					moveRightState = false;
			}					
	}
	else
	{
        Vector3 oldPosition = transform.position;
		Vector3 newPosition = Vector3.MoveTowards(oldPosition, target.position, followSpeed * Time.deltaTime);	
		// Keeps this object's own depth so only x and y follow the target.
		newPosition.z = oldPosition.z;
		transform.position = newPosition;
	}	
	}
	
	public void zoomin()
		{
			Debug.Log("######### zoom in Start !!!");
			zoominState = true;
			zoomTime = 0f;
		}
		
	public void zoomout()
		{
			Debug.Log("######### zoom out Start !!!");
			zoomoutState = true;
			zoomTime = 0f;
		}
}
