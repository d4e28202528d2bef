using UnityEngine;

/// <summary>
/// An object of a level to be found. GameManager makes it SELECTABLE and gives it a label slot.
/// </summary>
public class HiddenObject : MonoBehaviour {

	public OBJECT_TYPE _type;
	public Vector3 label_position;
	public int lable_index;
}
