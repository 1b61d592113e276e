/*
 * Keeps a UI element selected for controller navigation by putting the last selected object back
 * whenever the EventSystem's selection becomes null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControllerRefocus : MonoBehaviour {

    private GameObject latestSelected;

	void Start () {
        latestSelected = EventSystem.current.firstSelectedGameObject;
	}
	
	void Update () {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(latestSelected);
        }
        else { latestSelected = EventSystem.current.currentSelectedGameObject; }
	}
}
