/*
 * After a 0.7 s delay that ignores time scale, the scene is chosen by a PlayerPrefs flag: the
 * intro cutscene until the flag is 1, the map after it.
 */
using DG.Tweening;
using FenveFen;
using UnityEngine;

public class MainMenuPlayButton : MonoBehaviour
{

	private string key = "isShow";
	public void Click()
	{
		DOVirtual.DelayedCall(.7f, () =>
		{
			if (PlayerPrefs.GetInt(key) != 1)
			{
				SceneLoader.Instance.SwitchToScene(Scenes.StartAnimCut);
			}
			else
				SceneLoader.Instance.SwitchToScene(Scenes.Map);

			PlayerPrefs.SetInt(key, 1);
		}, true);
	}

}
