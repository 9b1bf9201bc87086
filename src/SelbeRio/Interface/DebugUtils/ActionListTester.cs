using UnityEngine.UI;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace SelbeRio.Interface.DebugUtils
{
	public class ActionListTester : MonoBehaviour
	{
	}
}
