/*
 * On start, immediately asks SceneLoader to switch to the configured target scene.
 */
using UnityEngine;
using FenveFen;
using UnityEngine.SceneManagement;
public class TestSwitchScene : MonoBehaviour {

	public Scenes target ;
	// Use this for initialization
	void Start () {
		SceneLoader.Instance.SwitchToScene(target);
	}
	
}
