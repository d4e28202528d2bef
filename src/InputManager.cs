using UnityEngine;

/// <summary>
/// Taps of a round: a tap on a selectable hidden object finds it, a tap anywhere else is wrong.
/// Taps on the HUD's buttons are left to the HUD.
/// </summary>
public class InputManager : MonoBehaviour {

	public static int identified_objects_count;
	public static int total_identified_objects_count;
	public static int touch_counter;

	private static InputManager _input = null;

	void Awake()
	{
		if(_input == null)
		{
			_input = this;
		}
	}

	public static InputManager GetInstance()
	{
		return _input;
	}

	public void start()
	{
		touch_counter = 0;
		total_identified_objects_count = 0;
	}

	public void update()
	{
		if(!Input.GetMouseButtonDown(0))
			return;
		RaycastHit hit;
		if(Physics.Raycast(GUI3DSettings.GetInstance().GUICamera.ScreenPointToRay(Input.mousePosition), out hit))
			return;
		touch_counter++;
		GameManager game = GameManager.GetInstance();
		bool sfx = OptionsMenuManager._sfx_state == SFX.ON;
		HiddenObject hidden = null;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
			hidden = hit.collider.GetComponent<HiddenObject>();
		if(hidden != null && hidden._type == OBJECT_TYPE.SELECTABLE)
		{
			GameManager.SCORE += 100;
			GameManager.COINS += 1;
			if(sfx) game._object_correct.Play();
			Instantiate(game.particle_prefab, hidden.transform.position, Quaternion.identity);
			Destroy(game._objects_list[hidden.lable_index]._object);
			Destroy(hidden.gameObject);
			identified_objects_count++;
			total_identified_objects_count++;
		}
		else if(sfx)
		{
			game._object_wrong.Play();
		}
	}
}
