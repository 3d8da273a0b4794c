/// <summary>
/// The environment scene's audio service, bound by EnvironmentAudioInstaller next to the audio prefabs it spawns.
/// Nothing in the game asks it for anything yet.
/// </summary>
public class EnvironmentAudioListener
{
}
