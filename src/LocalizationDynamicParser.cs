#if UNITY_EDITOR
using UnityEditor;
#endif

using UnityEngine;
using I2.Loc;

public class LocalizationDynamicParser : MonoBehaviour
{
	Localize localize;

	private void Awake ()
	{
		localize = this.GetComponent<Localize> ();
	}

	private void Reset ()
	{
		localize = this.GetComponent<Localize> ();
		localize.LocalizeCallBack.Target = this;
		localize.LocalizeCallBack.MethodName = "OnModifyLocalization";
	}

	public void OnModifyLocalization ()
	{
        if (string.IsNullOrEmpty(Localize.MainTranslation))
            return;
		Localize.MainTranslation = Fentaza.Dreamscapes.LocalizationWrapper.ParseTranslation (Localize.MainTranslation);
	}
}
