/*
 * View for the environment-select screen. It listens to one debugger toggle and four environment
 * buttons and re-raises each as a plain C# event, which AppDevSetupSceneController subscribes to.
 * The listeners exist only while the component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISelectAppEnv : MonoBehaviour
{
	#region Fields: Callbacks

	public event Action<bool>	OnDebuggerToggled_Evt;

	public event Action 		OnDevelopmentSelected_Evt;
	public event Action 		OnSandboxSelected_Evt;
	public event Action 		OnStagingSelected_Evt;
	public event Action 		OnProductionSelected_Evt;

    #endregion

    #region Fields: UI

    [SerializeField] public Toggle	toggleDebugger;
	[SerializeField] Button			buttonDevelopment;
	[SerializeField] Button			buttonSandbox;
	[SerializeField] Button			buttonStaging;
	[SerializeField] Button			buttonProduction;

	#endregion

	#region Unity Methods

	void OnEnable()
	{
		// Each AddListener here has a matching RemoveListener in OnDisable, so re-enabling never
		// doubles a handler.
		toggleDebugger.onValueChanged.AddListener(HandleDebuggerToggled);
		buttonDevelopment.onClick.AddListener(HandleDevelopmentClicked);
		buttonSandbox.onClick.AddListener(HandleSandboxClicked);
		buttonStaging.onClick.AddListener(HandleStagingClicked);
		buttonProduction.onClick.AddListener(HandleProductionClicked);
	}

	void OnDisable()
	{
		toggleDebugger.onValueChanged.RemoveListener(HandleDebuggerToggled);
		buttonDevelopment.onClick.RemoveListener(HandleDevelopmentClicked);
		buttonSandbox.onClick.RemoveListener(HandleSandboxClicked);
		buttonStaging.onClick.RemoveListener(HandleStagingClicked);
		buttonProduction.onClick.RemoveListener(HandleProductionClicked);
	}

	#endregion

	#region Public Methods
	
	public void SetDebuggerValue(bool value)
	{
		// Setting isOn fires onValueChanged when the value changes, so while the component is
		// enabled this also raises OnDebuggerToggled_Evt.
		toggleDebugger.isOn = value;
	}

	#endregion

	#region Private Methods

	private void HandleDebuggerToggled(bool value)
	{
		OnDebuggerToggled_Evt.SafeInvokeCallback(value);
	}

	private void HandleDevelopmentClicked()
	{
		OnDevelopmentSelected_Evt.SafeInvokeCallback();
	}

	private void HandleSandboxClicked()
	{
		OnSandboxSelected_Evt.SafeInvokeCallback();
	}

	private void HandleStagingClicked()
	{
		OnStagingSelected_Evt.SafeInvokeCallback();
	}

	private void HandleProductionClicked()
	{
		OnProductionSelected_Evt.SafeInvokeCallback();
	}
	
	#endregion
}
