using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace SelbeRio.Interface.DebugUtils
{
	[ExecuteInEditMode]
	public class DebugSceneButton : MonoBehaviour
	{
		public void Awake()
		{
			transform.GetChild(0).GetComponent<Text>().text = gameObject.name;
			GetComponent<Button>().onClick.AddListener(doClick);
		}

		private void doClick()
		{
			DebugBuildGameEndState.lastState = -1;
			SceneManager.LoadScene(gameObject.name);
		}
	}
}
