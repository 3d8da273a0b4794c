/// <summary>
/// I match three tile view.
/// </summary>
public interface IMatchThreeTileView {
	void SetViewEnabled (bool enabled);
}
