/*
 * Startup scene logic. UISelectAppEnv reports a choice, this controller tells the injected
 * AppEnvironmentManager which environment to use, optionally brings up SRDebugger with cheat
 * prefabs, and loads the next scene. The debugger flag starts on in Start and then follows the
 * toggle. Picking any environment ends the scene, so the flag's value at that click decides
 * whether the debugger objects are created.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using AdvancedInspector;
using SRDebugger;
using Fentaza.Dreamscapes;
using UnityEngine.SceneManagement;

public class AppDevSetupSceneController : MonoBehaviour
{
	#region Fields: Dependencies

	[Inject] AppEnvironmentManager appEnvironmentManager;

	#endregion

	#region Fields: References

	public GameObject cheatMediatorPrefab;
    public GameObject cheatScriptPrefab;
    public GameObject canvasSaveLoadIndicatorPrefab;

	#endregion

	#region Fields: View

	[SerializeField] UISelectAppEnv uiSelectAppEnv;

	#endregion

	#region Fields: Vars

	private	bool	IsDebuggerEnabled;

	#endregion

	#region Unity Methods

	void OnEnable() 
	{
		// These subscriptions are paired with the removals in OnDisable, so a disabled controller
		// reacts to no UI events.
		uiSelectAppEnv.OnDebuggerToggled_Evt += UpdateDebuggerValue;
		uiSelectAppEnv.OnDevelopmentSelected_Evt += SetToDevelopmentMode;
		uiSelectAppEnv.OnSandboxSelected_Evt += SetToSandboxMode;
		uiSelectAppEnv.OnStagingSelected_Evt += SetToStagingMode;
		uiSelectAppEnv.OnProductionSelected_Evt += SetToProductionMode;

	}

	void OnDisable() 
	{
		uiSelectAppEnv.OnDebuggerToggled_Evt -= UpdateDebuggerValue;
		uiSelectAppEnv.OnDevelopmentSelected_Evt -= SetToDevelopmentMode;
		uiSelectAppEnv.OnSandboxSelected_Evt -= SetToSandboxMode;
		uiSelectAppEnv.OnStagingSelected_Evt -= SetToStagingMode;
		uiSelectAppEnv.OnProductionSelected_Evt -= SetToProductionMode;
	}

	void Start()
	{
		IsDebuggerEnabled = true;
		// Pushes the initial true into the toggle so the UI matches the field.
		uiSelectAppEnv.SetDebuggerValue(IsDebuggerEnabled);
	}

	#endregion

	#region Private Methods

	private void UpdateDebuggerValue(bool value)
	{
		IsDebuggerEnabled = value;
	}

	private void SetToDevelopmentMode()
	{
		appEnvironmentManager.SetToDevelopment();
		GotoNextScene();

	}

	private void SetToSandboxMode()
	{
		appEnvironmentManager.SetToSandbox();
		GotoNextScene();
	}

	private void SetToStagingMode()
	{
		appEnvironmentManager.SetToStaging();
		GotoNextScene();
	}

	private void SetToProductionMode()
	{
		appEnvironmentManager.SetToProduction();
		GotoNextScene();
	}

	private void GotoNextScene()
	{

		// Runs before LoadScene, so the persistent debugger objects already exist when the scene
		// changes.
		ActivateDebugger();
        SceneManager.LoadScene("Announcement Date Setter");
	}

    private void ActivateDebugger()
    {
	    if (!IsDebuggerEnabled)
	    {
			return;
		}
		
		SRDebug.Init();
		
		// Instantiated through the project-wide container so the prefab receives injections, and
		// kept with DontDestroyOnLoad so it survives the scene load. Of the three prefabs, only
		// the save/load indicator may be left unassigned.
		GameObject cheatMediator = ProjectContext.Instance.Container.InstantiatePrefab(cheatMediatorPrefab);
        DontDestroyOnLoad(cheatMediator);

        GameObject cheatScript = ProjectContext.Instance.Container.InstantiatePrefab(cheatScriptPrefab);
        DontDestroyOnLoad(cheatScript);

        if (canvasSaveLoadIndicatorPrefab != null)
        {
            GameObject canvasSaveLoadIndicator = ProjectContext.Instance.Container.InstantiatePrefab(canvasSaveLoadIndicatorPrefab);
            DontDestroyOnLoad(canvasSaveLoadIndicator);
            
        }
	}


	#endregion

}
