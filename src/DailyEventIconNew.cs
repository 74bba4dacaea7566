/*
 * Every half second of frame time, asks EventService whether the attend time has come and shows or
 * hides newIcon by scaling it to one or zero, swallowing any exception.
 */
using UnityEngine;
using System;

public class DailyEventIconNew : MonoBehaviour {
	public GameObject newIcon;
	
	protected static DailyEventIconNew _instance;
	
	bool old_value;
	float tick;
	// Use this for initialization
	void Start () 
	{
	}
	
	void showNewEffect(bool isShow)
	{
		if (isShow) {
			newIcon.transform.localScale = Vector3.one;
		} else {
			newIcon.transform.localScale = Vector3.zero;
		}
	}
	
	void Update(){
		try{
			tick +=Time.deltaTime;
			if( tick > 0.5f ){
				showNewEffect( EventService.instance.AvailableTest() );
				tick = 0; 
			}
		}catch(Exception){
		}
	}
}
