/*
 * A system step that initializes the chocolate tile controller and then the hoppler controller
 * when the system executes.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class MatchThreeSpecialEntityInitiator : BaseSystem
{
	[Inject] private ChocolateTileController chocolateTileController;
	[Inject] private HopplerController hopplerController;


	protected override void ExecuteSystem()
	{
		chocolateTileController.Initialize();
		// HopplerController.Initialize reads the board pool's specials and the board tiles, so it
		// needs both to be populated by this point.
		hopplerController.Initialize();
	}
}
