/*
 * Declares the UI and dialogue signals, spawns one UI prefab and exposes four of its components.
 * In the environment scene it also binds the LevelData for the player's current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Dreamscapes.UI;

#pragma warning disable 0618
/// <summary>
/// Use this installer to install a prefab MonoBehaviour that contains everything necessary
/// to act as a UI base.
/// </summary>
public class UIFrameworkInstaller : MonoInstaller<UIFrameworkInstaller>
{
    /// <summary>
    /// Injected from a parent container before InstallBindings runs. It is read only when the
    /// active scene is the environment scene.
    /// </summary>
    [Inject]
    private PlayerStateData playerStateData;

    public GameObject uiPrefab;
    public Transform uiParentTransform;

    public override void InstallBindings()
    {
        InstallSignals();

        // When no parent is set in the inspector, the UI goes under this object's root transform.
        if(uiParentTransform == null)
        {
            uiParentTransform = transform.root;
        }

        // One prefab instance serves all four types. Each type is looked up as a component on that
        // same new instance, so the prefab must carry all four.
        Container.Bind(new [] { typeof(UIModel), typeof(UIEventHandler), typeof(UIEvent), typeof(DialogueUIController) }).FromComponentInNewPrefab(uiPrefab).UnderTransform(uiParentTransform).AsSingle();

        // level.Value is cast to int for the lookup, so level 3 binds the result of
        // GetLevelFromLevelNumber(3).
        if(SceneManager.GetActiveScene().name == SOLLERIOConstants.Scenes.Productions.ENVIRONMENT)
            Container.BindInstance<LevelData>(LevelDataContainer.GetLevelFromLevelNumber((int)playerStateData.level.Value));
    }

    void InstallSignals()
    {
        Container.DeclareSignal<ChangeStateSignal>();
        Container.DeclareSignal<ChangeWindowSignal>();
        Container.DeclareSignal<ChangeTabSignal>();
        Container.DeclareSignal<SetMainCanvasVisibilitySignal>();
        Container.DeclareSignal<SetModalSignal>();
        Container.DeclareSignal<UIModelStateChangedSignal>();
        Container.DeclareSignal<ShowModalSignal>();
        Container.DeclareSignal<CloseModalSignal>();
        Container.DeclareSignal<ShowUISignal>();
        Container.DeclareSignal<HideUISignal>();

        Container.DeclareSignal<AddDialogueSignal>();
        Container.DeclareSignal<DialogueFinishedSignal>();
        Container.DeclareSignal<CloseDialogueSignal>();
        Container.DeclareSignal<UpdateDialogueSignal>();
        Container.DeclareSignal<ChangeDialogueTextSignal>();
    }
}
