/*
 * Names two splash states, INIT and MAIN.
 */
namespace Fentaza.Dreamscapes
{
	public enum SplashState
	{
		INIT,
		MAIN
	}
}
