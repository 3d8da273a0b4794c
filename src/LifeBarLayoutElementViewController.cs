/*
 * A single life-bar slot: it toggles its filled-life graphic and, when an Animator is assigned,
 * fires its enter or exit trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityCommon;
using Zenject;

public class LifeBarLayoutElementViewController : PrefabBasedMono
{

	public Animator lifeAnimator;
	public GameObject lifeUIObject;

	public override void Reset()
	{
	}

	public void SetLifeActive(bool enabled)
	{
		lifeUIObject.SetActive(enabled);
	}

	public void Animate(bool enter)
	{
		if(lifeAnimator != null)
		{
			if(enter)
			{
				lifeAnimator.SetTrigger("Trigger-Enter");
			}
			else
			{
				lifeAnimator.SetTrigger("Trigger-Exit");
			}
		}
	}
}
