/*
 * When this runs in edit mode, Awake turns numerically named children into alternating lesson and
 * game Elements and then removes itself. The children are sorted by number. Even positions become
 * lessons with a box collider and odd positions become games with a circle collider. Each lesson
 * and the game after it share an ID, counting from 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelbeRio.Common;
using UnityEngine;

namespace SelbeRio.Interface.InterfacePlayList
{
[ExecuteInEditMode]
public class CapButtonResolver : MonoBehaviour
{

	// Use this for initialization

	public void Awake () {
		List <GameObject> childs = new List <GameObject> ();
		foreach (Transform child in gameObject.transform) {
			int anyVal = 0;
			// Children whose names are not whole numbers are skipped and get no Element.
			if (int.TryParse (child.name, out anyVal)) {
				childs.Add (child.gameObject);
			}
		}
		// Only this component is destroyed, not its GameObject; the rest of the method still runs.
		DestroyImmediate (this);
		childs.Sort (compareNumberName);
		Debug.Log (ArrayUtils.ArrayToString(childs.ToArray()));
		// For children named "1" to "5": lesson 1, game 1, lesson 2, game 2, lesson 3; n advances
		// only after a game.
		int n = 1;
		for (int i = 0; i < childs.Count; i++) {
            GameObject current = childs [i];
			CapitolInterface.Element el =  current.AddComponent<CapitolInterface.Element> ();
			if (i == 0 || i % 2 == 0) {
				el.type = CapitolInterface.CapElementType.LESSON;
				el.ElementID = n;
				current.AddComponent<BoxCollider2D> ();
			} else {
				el.type = CapitolInterface.CapElementType.GAME;
				el.ElementID = n;
				current.AddComponent<CircleCollider2D> ();
				n += 1;
			}
		}
	}

	/// <summary>
	/// Called only on children whose names already passed TryParse, so Parse succeeds here.
	/// </summary>
	private int compareNumberName(GameObject a, GameObject b){
		int na = int.Parse (a.name);
		int nb = int.Parse (b.name);
		if (na == nb)
			return 0;
		if (na < nb)
			return -1;
		return 1;
	}
}
}
