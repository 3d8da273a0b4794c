/*
 * Unity component that holds an initial active-state flag and a quest model field; Zenject injects
 * the quest data mutator and the quest-finished signal.
 */
using Zenject;

using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;

using AdvancedInspector;

public class EnableGameObjectAfterQuest : UnityEngine.MonoBehaviour
{
    public bool InitialStateIsActive = false;
    [Inject] PlayerQuestDataMutator playerData;
    [Inject] QuestFinishedSignal questFinishedSignal;
    [DontAllowSceneObject] public QuestModel model;

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    private void CheckQuestAndActivate()
    {
    }
}
