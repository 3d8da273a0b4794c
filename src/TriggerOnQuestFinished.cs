/*
 * Invokes the inspector-assigned onQuestFinish event whenever the injected QuestSystem raises
 * onQuestRemoved, subscribing in Start and unsubscribing in OnDestroy.
 */
using Dreamscapes.Quest;
using UnityEngine;
using Zenject;

public class TriggerOnQuestFinished : MonoBehaviour
{
	[Inject]
	QuestSystem questSystem;

	public UnityEngine.Events.UnityEvent onQuestFinish;
    
	void Start()
	{
		questSystem.onQuestRemoved += OnQuestFinish;
	}

	private void OnDestroy()
	{
		questSystem.onQuestRemoved -= OnQuestFinish;
	}

	private void OnQuestFinish(string questId)
	{
		onQuestFinish.Invoke(); 
	}
}
