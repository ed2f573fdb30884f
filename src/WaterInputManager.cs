/*
 * Spawns a water effect where this object's collider is clicked, at most once per 0.2 s. It
 * converts the mouse position with the home or friends camera depending on the scene. Instance
 * exposes the most recently enabled component.
 */
using UnityEngine;
using System;

public class WaterInputManager : MonoBehaviour {

	private static WaterInputManager instance;    
	void OnEnable()
    {
        instance = this;
        // Resetting the timer on enable means a click within 0.2 s of enabling is ignored.
        addedTime = Time.time;
    }
    
    float addedTime;
    void OnMouseUpAsButton() {

        // Debounce: a click counts only after more than 0.2 s since the last accepted click or
        // enable.
        if(Time.time - addedTime > 0.2f)
        {
            addedTime = Time.time;
            Vector3 pos1 = Input.mousePosition;

            if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                pos1 = CameraController.mainCamera.ScreenToWorldPoint(pos1);
            }
            else
            {
                pos1 = FriendsCameraController.mainCamera.ScreenToWorldPoint(pos1);
            }
            
            GameObject obj = Instantiate(waterEffetObject);
            // z is forced to 0 after conversion so the effect sits on the map plane rather than at
            // the camera's depth.
            pos1.z = 0;
            obj.transform.position = pos1;
            // Parented to this object with unit local scale. The effect destroys itself afterward.
            obj.transform.parent = transform;
            obj.transform.localScale = Vector3.one;
        }        
    }

	public UnityEngine.GameObject waterEffetObject;
	public static WaterInputManager Instance {
		get {
			return instance;
		}
	}

}
