/*
 * Binds the chocolate, hoppler and initiator controllers as single instances under their own types
 * and all their interfaces.
 */
using UnityEngine;
using Zenject;

public class MatchThreeSpecialEntityInstaller : Installer<MatchThreeSpecialEntityInstaller> {

	public override void InstallBindings()
	{
		Container.BindInterfacesAndSelfTo<ChocolateTileController>().AsSingle();
		Container.BindInterfacesAndSelfTo<HopplerController>().AsSingle();
		Container.BindInterfacesAndSelfTo<MatchThreeSpecialEntityInitiator>().AsSingle();
	}

}
