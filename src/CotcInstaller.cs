/*
 * Zenject installers that clone two prefabs set on the scene installer and bind the clones as
 * single, non-lazy instances under the ids "COTC" and "COTCFACEBOOK", so other classes inject them
 * by id. The scene installer only forwards its two fields to the nested installer.
 */
using UnityEngine;
using Zenject;
using CotcSdk;

public class CotcInstaller : MonoInstaller<CotcInstaller>
{
	public GameObject cotcGameObject;
	public GameObject cotcFacebook;

	public override void InstallBindings()
	{
		CotcGameObjectInstaller.Install(Container, cotcGameObject, cotcFacebook);
	}
}

public class CotcGameObjectInstaller : Installer<UnityEngine.GameObject, UnityEngine.GameObject, CotcGameObjectInstaller>
{
	CotcGameObject CotcGameObject;
	GameObject cotcFacebook;
	public CotcGameObjectInstaller(GameObject cotcSdkPrefab, GameObject cotcFacebookPrefab)
	{
		// GetComponent returns null if the cloned prefab has no CotcGameObject component, and that
		// null is then bound.
		CotcGameObject = GameObject.Instantiate(cotcSdkPrefab).GetComponent<CotcGameObject>();
		cotcFacebook = GameObject.Instantiate(cotcFacebookPrefab);
	}

	public override void InstallBindings()
	{
		Container.Bind<CotcGameObject>().WithId("COTC").FromInstance(CotcGameObject).AsSingle("COTC").NonLazy();
		Container.Bind<GameObject>().WithId("COTCFACEBOOK").FromInstance(cotcFacebook).AsSingle("COTCFACEBOOK").NonLazy();
	}
}
