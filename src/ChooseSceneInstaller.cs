/*
 * Zenject installer whose binding step registers nothing for its scene context.
 */
using UnityEngine;
using Zenject;

public class ChooseSceneInstaller : MonoInstaller<ChooseSceneInstaller>
{
    public override void InstallBindings() 
	{
	}
}
