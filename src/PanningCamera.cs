/*
 * Eases the gameplay camera each frame toward a target taken from marker children of BG. While the
 * game runs on small devices, a state machine steps through four quadrants. For each, it targets
 * the marker and has GameManager place that quadrant's hidden objects once the camera arrives. It
 * moves on when InputManager's found count reaches the quadrant's quota, resetting the count.
 * After the fourth quadrant, or on big devices after the whole-screen quota, the level is won.
 * Touch releases also nudge the camera.
 */
using UnityEngine;

public class PanningCamera : MonoBehaviour {

	Transform mytransform;
	Vector3 touch_position;
	
	public float speed;
	public float gester_distance;

	public GameObject BG;
	private Vector3 position_1,position_2,position_3,position_4,position_default;
	/// <summary>
	/// Static, so quadrant progress is shared by every instance and persists until Start resets it.
	/// </summary>
	public static CAMERA_PANNING_STATES _panning_state;
	Vector3 camera_position;

	int row=1,column=1;
	Vector3 start_pos,end_pos;
	/// <summary>
	/// Guards set_hidden_objects so it is called once per quadrant; it is cleared when the quadrant
	/// advances.
	/// </summary>
	bool loader;
	// Use this for initialization
	void Start ()
	{
		mytransform = transform;

		position_1 = this.BG.transform.FindChild("1").transform.position;
		position_2 = this.BG.transform.FindChild("2").transform.position;
		position_3 = this.BG.transform.FindChild("3").transform.position;
		position_4 = this.BG.transform.FindChild("4").transform.position;
		position_default = this.BG.transform.FindChild("default").transform.position;

		camera_position =position_default;
		_panning_state = CAMERA_PANNING_STATES.DEFAULT;	
	}
	
	// Update is called once per frame
	void Update ()
	{
		foreach(Touch _event in Input.touches)
		{
			switch(_event.phase)
			{
			    case TouchPhase.Began:
					start_pos = new Vector3(_event.position.x,_event.position.y,0);
					break;
				
				case TouchPhase.Moved:
					end_pos = new Vector3(_event.position.x,_event.position.y,0);
					break;

				case TouchPhase.Ended:
					end_pos = new Vector3(_event.position.x,_event.position.y,0);
					// The offset runs opposite to the finger's drag with length speed; a
					// zero-length tap normalizes to zero and moves nothing.
					Vector3 v1 = (start_pos-end_pos);
					v1= v1.normalized;
					mytransform.position += v1*speed;
					break;
				
				case TouchPhase.Stationary:
					break;
			}
		}
	
		switch(GameManager.GetInstance()._state)
		{
		case GAME_STATE.RUNNING:

			switch(GameManager._device)
			{
			case GAME_PLAY_TYPE.SMALL_DEVICES:
				small_devices_gameplay();
				break;
			case GAME_PLAY_TYPE.BIG_DEVICES:
				big_device_gameplay();
				break;
			}
			break;
		}
		// Lerp clamps t at 1, so with speed 5 at 0.02 s per frame the camera covers 10% of the
		// remaining distance each frame.
		mytransform.position = Vector3.Lerp(mytransform.position,camera_position,Time.deltaTime*speed);
	}

	void big_device_gameplay()
	{
		if(InputManager.identified_objects_count>=GameManager.GetInstance().big_screen_ho_count)
		{
			GameManager.GetInstance()._evolution = EVOLUTION.WIN;
			GameOverManager.GetInstance().level_complete();
			// Leaving RUNNING stops further calls here, so level_complete runs once.
			GameManager.GetInstance()._state = GAME_STATE.GAMEOVER;
		}
	}

	void small_devices_gameplay()
	{
		switch(_panning_state)
		{
		case CAMERA_PANNING_STATES.DEFAULT:
			camera_position = position_default;
			// DEFAULT lasts one frame and hands over straight to Q1.
			_panning_state = CAMERA_PANNING_STATES.Q1;
			break;
		case CAMERA_PANNING_STATES.Q1:
			camera_position = position_1;
			// Being within 1 unit of the marker counts as arrived.
			if(Vector3.Distance(mytransform.position,camera_position)<1 && !loader)
			{
				GameManager.GetInstance().set_hidden_objects(1);
				loader = true;
			}
			if(InputManager.identified_objects_count>=GameManager.GetInstance().top_left_ho_count)
			{
				// The count is reset so the next quadrant's quota starts from zero.
				InputManager.identified_objects_count =0;
				_panning_state  = CAMERA_PANNING_STATES.Q2;
				loader = false;
			}
			break;
			
		case CAMERA_PANNING_STATES.Q2:
			camera_position = position_2;
			if(Vector3.Distance(mytransform.position,camera_position)<1 && !loader)
			{
				GameManager.GetInstance().set_hidden_objects(2);
				loader = true;
			}
			if(InputManager.identified_objects_count>=GameManager.GetInstance().top_right_ho_count)
			{
				_panning_state = CAMERA_PANNING_STATES.Q3;
				InputManager.identified_objects_count = 0;
				loader = false;
			}
			break;
			
		case CAMERA_PANNING_STATES.Q3:
			camera_position = position_3;
			if(Vector3.Distance(mytransform.position,camera_position)<1 && !loader)
			{
				GameManager.GetInstance().set_hidden_objects(3);
				loader = true;
			}
			if(InputManager.identified_objects_count>=GameManager.GetInstance().bottom_right_ho_count)
			{
				_panning_state = CAMERA_PANNING_STATES.Q4;
				InputManager.identified_objects_count = 0;
				loader = false;
			}
			break;
		case CAMERA_PANNING_STATES.Q4:
			camera_position = position_4;
			if(Vector3.Distance(mytransform.position,camera_position)<1 && !loader)
			{
				GameManager.GetInstance().set_hidden_objects(4);
				loader = true;
			}
			if(InputManager.identified_objects_count>=GameManager.GetInstance().bottom_left_ho_count)
			{
				InputManager.identified_objects_count = 0;
				GameOverManager.GetInstance().level_complete();
				GameManager.GetInstance()._evolution = EVOLUTION.WIN;
				GameManager.GetInstance()._state = GAME_STATE.GAMEOVER;
			}
			break;
		}

	}

	/// <summary>
	/// Maps a swipe longer than gester_distance onto a 2x2 grid: row 1 is markers 1 and 2, row 2 is
	/// markers 4 and 3, by column. Differences are begin minus end; e.g. begin (500,300) and end
	/// (300,320) is horizontal with x 200, giving column 1 and, in row 1, marker 1. Short swipes or
	/// equal horizontal and vertical extents return the current target.
	/// </summary>
	Vector3 get_swip_gester(Vector3 touch_begin, Vector3 touch_end)
	{
		if(Vector3.Distance(touch_begin,touch_end)>gester_distance)//swip started
		{
			float x =touch_begin.x-touch_end.x;
			float y = touch_begin.y-touch_end.y;

			if(Mathf.Abs(x)>Mathf.Abs(y))//horizontal
			{
				if(x>0)//left movement
				{
					column =1;
					if(row==1)
					{return position_1;}
					else{return position_4;}
				}
				else if(x<0)//right
				{
					column =2;
					if(row==1)
					{return position_2;}
					else{return position_3;}
				}
			}
			else if(Mathf.Abs(x) < Mathf.Abs(y))//vertical
			{
				if(y>0)//down
				{
					row=1;
					if(column==1)
					{return position_1;}
					else{return position_2;}
				}
				else if(y<0) //up
				{
					row=2;
					if(column==1)
					{return position_4;}
					else{return position_3;}
				}
				
			}
		}
		return camera_position;
	}
}
