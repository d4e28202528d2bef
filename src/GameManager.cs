/*
 * Runs one round of a hidden-object scene as a frame-driven state machine and records its results
 * in PlayerPrefs. Awake picks a small or big device layout from the screen width. Start loads
 * saved settings, sets six on-screen label slots and decides how many objects each screen quadrant
 * will hide. Picked objects are flagged SELECTABLE, added to _selectable_objects and given a
 * numbered label slot. On big screens this happens all at once in Start; on small screens it
 * happens per quadrant through set_hidden_objects. Update moves from INITIALIZE to RUNNING, drives
 * input and the HUD while running, and on GAMEOVER saves score, coins and counters once before
 * settling in GAMEEND.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	
	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged, and GetInstance
	/// returns it.
	/// </summary>
	private static GameManager _gameManager;
	
	/// <summary>
	/// Static, so other classes can read the layout chosen in Awake without a reference to this
	/// object.
	/// </summary>
	public  static GAME_PLAY_TYPE _device;
	
	public Camera _main_camera;
	public int small_device_orthosize;
	public int big_device_orthosize;
	
	/// <summary>
	/// SCORE is reset to zero in each Start, while COINS is loaded from the COINS preference and
	/// saved back to it.
	/// </summary>
	public static int SCORE;
	public static int COINS;
	
	public GAME_STATE _state;
	public EVOLUTION _evolution;
	
	private GUI3DManager.GUI3DStyle _object_list_style;
	
	public GameObject particle_prefab;
	public GameObject hint_paritcles_prefab;
	private GameObject hint_obj_particles;
	
	public int Timer=0;
	
	
		public List<GameObject> Top_left = new List<GameObject>();
	public List<GameObject> Top_right = new List<GameObject>();
	public List<GameObject> bottom_left  = new List<GameObject>();
	public List<GameObject> bottom_right  = new List<GameObject>();
	
	/// <summary>
	/// Objects picked as this round's targets, in the order they were picked; hint_system walks the
	/// list from the front.
	/// </summary>
	public List<GameObject> _selectable_objects = new List<GameObject>();
	
	/// <summary>
	/// Six label slots indexed by lable_counter, with the parallel _objects_list_rect holding each
	/// slot's screen rect, so at most six labels can be placed.
	/// </summary>
	public GUI3DManager.GUI3DLabel[] _objects_list = new GUI3DManager.GUI3DLabel[6];
	private Rect[] _objects_list_rect = new Rect[6];
	
	public AudioSource _bgm;
	public AudioSource _hint_audiosource;
	public AudioSource _object_wrong;
	public AudioSource _object_correct;
	
	
	/// <summary>
	/// How many objects each quadrant hides this round; chosen in Start and read by the selection
	/// loops as their pick counts.
	/// </summary>
	public int top_left_ho_count = 0;
	public int top_right_ho_count = 0;
	public int bottom_left_ho_count = 0;
	public int bottom_right_ho_count = 0;
	public int big_screen_ho_count = 0;
	
	public int level_score=0;
	
	
	void Awake()
	{
		if(_gameManager==null)
		{
			_gameManager=this;
		}
		
		// A width of 1024 pixels or more selects the big layout, and the else branch covers every
		// narrower screen. Both branches need Top_left to have a first entry whose parent carries
		// LevelScaling.
		if(Screen.width>=1024){
			_device =GAME_PLAY_TYPE.BIG_DEVICES;
			_main_camera.orthographicSize = big_device_orthosize;
			Top_left[0].transform.parent.GetComponent<LevelScaling>().level_scaling_big_devices();
		}
		else if(Screen.width<1024)
		{
			_device =GAME_PLAY_TYPE.SMALL_DEVICES;
			_main_camera.orthographicSize = small_device_orthosize;
				Top_left[0].transform.parent.GetComponent<LevelScaling>().level_scaling();
		}
	}
	
	void OnApplicationPause(bool focus)
	{
		// Unity passes true when the app is being paused. Only a running round is switched to
		// PAUSE and shows the pause menu, so pausing on a menu or after game over changes nothing.
		if(focus==true && _state == GAME_STATE.RUNNING)
		{
			this._state = GAME_STATE.PAUSE;
			PauseMenuManager.GetInstance().gameObject.SetActiveRecursively(true);	
			PauseMenuManager.GetInstance().transform.localScale = Vector3.one;
			PauseMenuManager.GetInstance().alpha_layer_scale_one();
		}
		
	}
	
	public static GameManager GetInstance()
	{
		return _gameManager;
	}
	
	/// <summary>
	/// Next free label slot; each selected object takes the current value and then increments it.
	/// </summary>
	private int lable_counter=0;
	
	void Start()
	{
		// A first run is detected by the EXPLORER key alone; when it is missing, every tally and
		// per-level total is set to zero.
		if(!PlayerPrefs.HasKey("EXPLORER")){
		PlayerPrefs.SetInt("EXPLORER",0);
		PlayerPrefs.SetInt("Adventurer",0);
		PlayerPrefs.SetInt("Journeyman",0);
		PlayerPrefs.SetInt("APPRENTICE",0);
		PlayerPrefs.SetInt("PRIEST",0);
		
		PlayerPrefs.SetInt("LEVEL_1_START",0);
		PlayerPrefs.SetInt("LEVEL_2_START",0);
		PlayerPrefs.SetInt("LEVEL_3_START",0);
		PlayerPrefs.SetInt("LEVEL_4_START",0);
		PlayerPrefs.SetInt("LEVEL_5_START",0);
		PlayerPrefs.SetInt("SCORE",0);
		}
		SCORE =  0;
		COINS=PlayerPrefs.GetInt("COINS");
		// A stored 0, which is also what GetInt returns for a missing key, means on; any other
		// value means off.
		OptionsMenuManager._sfx_state = PlayerPrefs.GetInt("SFX")==0? SFX.ON: SFX.OFF;
		OptionsMenuManager._music_state = PlayerPrefs.GetInt("MUSIC")==0? MUSIC.ON: MUSIC.OFF;
		
		_object_list_style = new GUI3DManager.GUI3DStyle();
		_object_list_style.alignment = TextAlignment.Center;
		_object_list_style.anchor = TextAnchor.MiddleCenter;
		_object_list_style.font = HUD.GetInstance().hud_font;
		_object_list_style.Font_Material = HUD.GetInstance().hud_font.material;
		
		
		
		
		// The slots form a grid of three columns and two rows in the 2048 by 1536 design space set
		// below. Slots 0 to 2 sit on the upper row and 3 to 5 on the lower.
		_objects_list_rect[0] = new Rect(585.8f,1344.6f,100,27);
		_objects_list_rect[1] = new Rect(1047.8f,1344.6f,100,27);
		_objects_list_rect[2] = new Rect(1456.8f,1344.6f,100,27);
		_objects_list_rect[3] = new Rect(585.8f,1435.6f,100,27);
		_objects_list_rect[4] = new Rect(1047.8f,1435.6f,100,27);
		_objects_list_rect[5] = new Rect(1456.8f,1435.6f,100,27);
		
		HUD.GetInstance().start();
		
		InputManager.GetInstance().start();
		
		GUI3DSettings.GetInstance().DESIGN_WIDTH = 2048f;
		GUI3DSettings.GetInstance().DESIGN_HEIGHT = 1536f;
		
		switch(_device)
		{
			case GAME_PLAY_TYPE.SMALL_DEVICES:
			// Small screens draw 1 to 3 objects per quadrant here; the objects themselves are
			// picked later, one quadrant at a time, by set_hidden_objects.
			top_left_ho_count = random_pick_3();
			top_right_ho_count = random_pick_3(); 
			bottom_left_ho_count = random_pick_3();
			bottom_right_ho_count = random_pick_3();
				break;
			case GAME_PLAY_TYPE.BIG_DEVICES:
			// Big screens start at one per quadrant. Two coin flips then add one to a top quadrant
			// and one to a bottom quadrant, so the total is always 6 and fills every label slot.
			// Example: draws of 200 and 800 give top-left 2, top-right 1, bottom-left 1 and
			// bottom-right 2.
			top_left_ho_count = 1;
			top_right_ho_count = 1;
			bottom_left_ho_count = 1; 
			bottom_right_ho_count = 1;
			int temp = UnityEngine.Random.Range(1, 1000);
			if(temp > 0 && temp <500)
			top_left_ho_count++;
				else
			top_right_ho_count++;	
			
			temp = UnityEngine.Random.Range(1, 1000);
			
			if(temp > 0 && temp <500)
			bottom_left_ho_count++;
				else
			bottom_right_ho_count++;		
			
			 big_screen_ho_count = top_left_ho_count + top_right_ho_count + bottom_left_ho_count + bottom_right_ho_count;
				set_hidden_objects_big_screen();
				break;
				
		}
		// Static counters survive scene loads, so this round's found count is set back to zero
		// here.
		InputManager.identified_objects_count =0;
		
		// INITIALIZE makes the first Update start the music and switch to RUNNING.
		_state = GAME_STATE.INITIALIZE;
	}
	
	void Update()
	{
		switch(_state)
		{
			case GAME_STATE.INITIALIZE:
			if(OptionsMenuManager._music_state == MUSIC.ON)
			{
				_bgm.Play();
			}
			
			_state = GAME_STATE.RUNNING;
			break;
			
		case GAME_STATE.LOADING:
			
			break;
			
		case GAME_STATE.RUNNING:
			
			InputManager.GetInstance().update();
			
			HUD.GetInstance().update();
			break;
		case GAME_STATE.PAUSE:
			
			break;
		// This case runs for one frame only: it shows the game-over panel, writes all results and
		// then moves to GAMEEND, so nothing is tallied twice.
		case GAME_STATE.GAMEOVER:
			
			GameOverManager.GetInstance().gameObject.SetActiveRecursively(true);
			InputManager.touch_counter = 0;
			switch(this._evolution)
			{
			case EVOLUTION.WIN:
				
				// A win adds this round's SCORE to the lifetime total and to the per-level total,
				// then pushes the leaderboard; a loss only increments the APPRENTICE count.
				int scores = PlayerPrefs.GetInt("SCORE");
				scores += SCORE;
				PlayerPrefs.SetInt("SCORE",scores);
				
				PlayerPrefs.SetInt("COINS",COINS);
				
				level_score_save(SCORE);
				
				LeaderboardManager.update_score();
				break;
			case EVOLUTION.LOSS:
				
				int prevscore = PlayerPrefs.GetInt("APPRENTICE");
				PlayerPrefs.SetInt("APPRENTICE",prevscore+1);
				break;
			}
			// Win or lose, the objects found this round are added to the three tally keys and
			// coins are stored; Save then writes all pending preferences to storage.
			int exp = PlayerPrefs.GetInt("EXPLORER");
			exp += InputManager.total_identified_objects_count ;
			PlayerPrefs.SetInt("EXPLORER",exp);
			
			int adv = PlayerPrefs.GetInt("Adventurer");
			adv += InputManager.total_identified_objects_count ;
			PlayerPrefs.SetInt("Adventurer",adv);
			
			int jou = PlayerPrefs.GetInt("Journeyman");
			jou += InputManager.total_identified_objects_count ;
			PlayerPrefs.SetInt("Journeyman",jou);
			
			PlayerPrefs.SetInt("COINS",COINS);
			PlayerPrefs.Save();
			
			// Both static counters are zeroed after they are tallied so the next round starts from
			// zero.
			InputManager.identified_objects_count = 0;
			InputManager.total_identified_objects_count = 0;
			// The interstitial is shown unless REMOVEADS holds exactly YES.
			if(PlayerPrefs.GetString("REMOVEADS")!="YES")
			{
			HZInterstitialAd.show("default");
			}
			_state = GAME_STATE.GAMEEND;	
			break;
			
		
		case GAME_STATE.GAMEEND:
			
			break;
			
		}
	}
	
	/// <summary>
	/// Draws 1 to 999, since the integer Range excludes its upper bound. Draws of 1 to 299 give 2,
	/// 301 to 649 give 3 and 651 to 999 give 1, while the boundary values 300 and 650 fall through
	/// to 2. Example: a draw of 420 returns 3.
	/// </summary>
	private int random_pick_3()
	{		
		
		int temp = UnityEngine.Random.Range(1, 1000);
		if(temp > 0 && temp <300)
		{
			return 2;
		}
		else  if(temp > 300 && temp <650)
		{
			return 3;
		}
		else  if(temp > 650 && temp <1000)
		{
			return 1;
		}
		return 2;
	}
	
	/// <summary>
	/// Draws 1 to 999: 1 to 499 gives 1 and 501 to 999 gives 2, with the value 500 reaching the
	/// final return of 2.
	/// </summary>
	private int random_pick_2()
	{
		int temp = UnityEngine.Random.Range(1, 1000);
		if(temp > 0 && temp <500)
		{
			return 1;
		}
		else if(temp > 500 && temp <1000)
		{
			return 2;
		}
		return 2;
	}
	
	/// <summary>
	/// Picks top_left_ho_count, top_right_ho_count, bottom_right_ho_count or bottom_left_ho_count
	/// objects for quadrant 1, 2, 3 or 4 respectively. An IDLE pick becomes SELECTABLE, gets its
	/// collider enabled, joins _selectable_objects and takes a label slot. A non-IDLE pick is
	/// retried by undoing the loop step, so the quadrant must hold enough IDLE objects or the loop
	/// does not end.
	/// </summary>
	public void set_hidden_objects(int quadent)
	{
		switch(quadent)
		{
		case 1:
			
				// A null entry skips without a retry, so it uses up one of the quadrant's picks
				// and fewer objects are chosen.
				for(int i=0;i<top_left_ho_count;i++)
				{
					int ren_val = UnityEngine.Random.Range(0,Top_left.Count);
					if(Top_left[ren_val] == null)	continue;
					if(Top_left[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
					{
						Top_left[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
						Top_left[ren_val].GetComponent<MeshCollider>().enabled = true;
						_selectable_objects.Add(Top_left[ren_val]);
						
						Top_left[ren_val].GetComponent<HiddenObject>().label_position = label_setting(lable_counter,Top_left[ren_val].name);
					
						Top_left[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
						lable_counter++;
					}
					else
					{
						i--;
					        
					}
				}
			break;
		case 2:
			// Quadrants 2 to 4 restart label numbering at 0, so their labels reuse the slots from
			// the start; quadrant 1 continues from the current counter.
			lable_counter=0;
			for(int i=0;i<top_right_ho_count;i++)
			{
				int ren_val = UnityEngine.Random.Range(0,Top_right.Count);
				if(Top_right[ren_val] == null)	continue;
				if(Top_right[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
				{
					Top_right[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
					Top_right[ren_val].GetComponent<MeshCollider>().enabled = true;
					_selectable_objects.Add(Top_right[ren_val]);
					
					Top_right[ren_val].GetComponent<HiddenObject>().label_position = label_setting(lable_counter,Top_right[ren_val].name);
					
					Top_right[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
					lable_counter++;
				}
				else
				{
					i--;
				}
			}
			break;
		case 3:
			lable_counter=0;
				for(int i=0;i<bottom_right_ho_count;i++)
				{
					int ren_val = UnityEngine.Random.Range(0,bottom_right.Count);
					if(bottom_right[ren_val] == null)	continue;
					if(bottom_right[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
					{
						bottom_right[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
						bottom_right[ren_val].GetComponent<MeshCollider>().enabled = true;
						_selectable_objects.Add(bottom_right[ren_val]);
						
						bottom_right[ren_val].GetComponent<HiddenObject>().label_position = label_setting(lable_counter,bottom_right[ren_val].name);
					
						bottom_right[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
						lable_counter++;
					}
					else
					{
						i--;
					}
				}
			break;
		case 4:
			lable_counter=0;
			for(int i=0;i<bottom_left_ho_count;i++)
			{
				int ren_val = UnityEngine.Random.Range(0,bottom_left.Count);
				if(bottom_left[ren_val] == null)	continue;
				if(bottom_left[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
				{
					bottom_left[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
					bottom_left[ren_val].GetComponent<MeshCollider>().enabled = true;
					_selectable_objects.Add(bottom_left[ren_val]);
					
					bottom_left[ren_val].GetComponent<HiddenObject>().label_position = label_setting(lable_counter,bottom_left[ren_val].name);
					
					bottom_left[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
					lable_counter++;
				}
				else
				{
					i--;
				}
			}
			break;
			
		}
	}
	
	/// <summary>
	/// Builds label OBJECT_index in that slot's rect, with the object's name as its text and
	/// parented to the GUI camera's object. It returns the label's world position for the object to
	/// keep, and index must be below 6.
	/// </summary>
	private Vector3 label_setting(int index,string name){
	
		_objects_list[index] = new GUI3DManager.GUI3DLabel("OBJECT_"+index,_objects_list_rect[index],name,_object_list_style,2,GUI3DSettings.GetInstance().GUICamera.gameObject);	
		return _objects_list[index].worldposition;
	}
	
	/// <summary>
	/// Makes the same selection as set_hidden_objects, but for all four quadrants at once with one
	/// running label counter. The six objects therefore take slots 0 to 5 in the order top-left,
	/// top-right, bottom-right, bottom-left. It neither enables colliders nor skips null entries.
	/// </summary>
	private void set_hidden_objects_big_screen()
	{
		for(int i=0;i<top_left_ho_count;i++)
				{
					int ren_val = UnityEngine.Random.Range(0,Top_left.Count);
					if(Top_left[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
					{
						Top_left[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
						_selectable_objects.Add(Top_left[ren_val]);
						
						Top_left[ren_val].GetComponent<HiddenObject>().label_position = label_setting(lable_counter,Top_left[ren_val].name);
						Top_left[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
						lable_counter++;
					}
					else
					{
						i--;
					}
				}
				
				for(int i=0;i<top_right_ho_count;i++)
				{
					int ren_val = UnityEngine.Random.Range(0,Top_right.Count);
					if(Top_right[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
					{
						Top_right[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
						_selectable_objects.Add(Top_right[ren_val]);
					 	
						Top_right[ren_val].GetComponent<HiddenObject>().label_position =label_setting(lable_counter,Top_right[ren_val].name);
					
						Top_right[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
						lable_counter++;
					}
					else
					{
						i--;
					}
				}
				
				for(int i=0;i<bottom_right_ho_count;i++)
				{
					int ren_val = UnityEngine.Random.Range(0,bottom_right.Count);
					if(bottom_right[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
					{
						bottom_right[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
						_selectable_objects.Add(bottom_right[ren_val]);
						
						bottom_right[ren_val].GetComponent<HiddenObject>().label_position = label_setting(lable_counter,bottom_right[ren_val].name);
						bottom_right[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
						lable_counter++;
						
					}
					else
					{
						i--;
					}
				}
				
				for(int i=0;i<bottom_left_ho_count;i++)
				{
					int ren_val = UnityEngine.Random.Range(0,bottom_left.Count);
					if(bottom_left[ren_val].GetComponent<HiddenObject>()._type == OBJECT_TYPE.IDLE)
					{
						bottom_left[ren_val].GetComponent<HiddenObject>()._type = OBJECT_TYPE.SELECTABLE;
						_selectable_objects.Add(bottom_left[ren_val]);
						
						bottom_left[ren_val].GetComponent<HiddenObject>().label_position = label_setting(lable_counter,bottom_left[ren_val].name);
						
						bottom_left[ren_val].GetComponent<HiddenObject>().lable_index = lable_counter;
						lable_counter++;
						
					}
					else
					{
						i--;
					}
				}
	}
	
	/// <summary>
	/// Hints at the first non-null target only. It attaches a hint particle effect as that target's
	/// child, plays the hint sound when the SFX setting is 0, takes 5 coins, and then stops.
	/// </summary>
	public void hint_system()
	{
		for(int i=0;i<_selectable_objects.Count;i++)
		{
			if(_selectable_objects[i] != null)
			{
				hint_obj_particles =	Instantiate(hint_paritcles_prefab,_selectable_objects[i].transform.position,Quaternion.identity)as GameObject;
				hint_obj_particles.transform.parent = _selectable_objects[i].transform;
				if(PlayerPrefs.GetInt("SFX")==0)
				{
				_hint_audiosource.Play();
				}
				COINS -= 5;
				break;
			}
		}
	}

	/// <summary>
	/// Adds score to the running total of the current scene's level; each level has two scenes that
	/// share one key. The new total is kept in level_score for the game-over panel. Example:
	/// LEVEL_3_START at 120 and a score of 30 in level_3b store and show 150.
	/// </summary>
	private void level_score_save(int score){
		
		string level = string.Empty;
		switch(Application.loadedLevelName){
		case "Level1_1v2":
			level = "LEVEL_1_START";
			break;
		case "Level2_1v2":
			level = "LEVEL_1_START";
			break;
		case "level_2":
			level = "LEVEL_2_START";
			break;
		case "level_2b":
			level = "LEVEL_2_START";
			break;
		case "level_3a":
			level = "LEVEL_3_START";
			break;
		case "level_3b":
			level = "LEVEL_3_START";
			break;
		case "level_4a":
			level = "LEVEL_4_START";
			break;
		case "level_4b":
			level = "LEVEL_4_START";
			break;
		case "level_5a":
			level = "LEVEL_5_START";
			break;
		case "level_5b":
			level = "LEVEL_5_START";
			break;
		
		
		
		}
		int score2 = PlayerPrefs.GetInt(level);
		score2 += score;
		PlayerPrefs.SetInt(level,score2);
		level_score=score2;
	}
}
