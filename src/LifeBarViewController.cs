/*
 * Builds and fills the life bar. SetMaxLife rebuilds one prefab slot per maximum life under the
 * container, and SetLife shows the filled graphic in the leading slots. SetMaxLife must run first,
 * because SetLife only touches slots that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeBarViewController : MonoBehaviour
{

	List<LifeBarLayoutElementViewController> lifeElements;
	public Transform lifeLayoutElementContainer;
	public GameObject lifeLayoutElementPrefab;

	void Awake()
	{
		lifeElements = new List<LifeBarLayoutElementViewController>();
	}

	public void ClearLife()
	{
		lifeLayoutElementContainer.DestroyChildren(false);
		lifeElements.Clear();
	}

	public void SetLife(int life)
	{
		int maxLife = lifeElements.Count;
		for(int i =0;i<maxLife;i++)
		{
			// With 5 slots and life 3, slots 0 to 2 are filled and slots 3 and 4 are empty. A life
			// above the slot count fills every slot; a life of zero or below fills none.
			bool filled = i+1<=life;
			lifeElements[i].SetLifeActive(filled);
		}
	}

	public void SetMaxLife(int maxLife)
	{ 
		ClearLife();

		for(int i =0;i<maxLife;i++)
		{
			var lifeViewObject = Instantiate<GameObject>(lifeLayoutElementPrefab);

			var lifeElement = lifeViewObject.GetComponent<LifeBarLayoutElementViewController>();
			lifeElement.transform.SetParent(lifeLayoutElementContainer, false);
			lifeElements.Add(lifeElement);
		}
	}
}
