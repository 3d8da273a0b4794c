/// <summary>
/// Base of the serialization test class D: a name, hit points and a level.
/// </summary>
[System.Serializable]
public class B {
	public string name;
	public int hp;
	public int level;
}
