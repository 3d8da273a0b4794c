/// <summary>
/// Holds explosive combo entries and finds them by an unordered pair of types. The index search
/// backs both the existence check and the getter.
/// </summary>
[System.Serializable]
public class MatchThreeBombComboDataCollection {
	public System.Collections.Generic.List<MatchThreeBombComboData> matchThreeBombComboDataList;

	public MatchThreeBombComboDataCollection() {
		matchThreeBombComboDataList = new System.Collections.Generic.List<MatchThreeBombComboData>();
	}

	/// <summary>
	/// Either argument order matches, so (A,B) and (B,A) find the same entry. The first matching
	/// entry in the list wins, and -1 means none.
	/// </summary>
	public int IndexOfCombo(ExplosiveType type1, ExplosiveType type2) {
		for (int i = 0, count = matchThreeBombComboDataList.Count; i < count; i++) {
			if ((matchThreeBombComboDataList[i].explosiveType1 == type1 && matchThreeBombComboDataList[i].explosiveType2 == type2)) {
				return i;
			} else if ((matchThreeBombComboDataList[i].explosiveType1 == type2 && matchThreeBombComboDataList[i].explosiveType2 == type1)) {
				return i;
			}
		}
		return -1;
	}

	public bool ContainCombo(ExplosiveType type1, ExplosiveType type2) {
		return (IndexOfCombo (type1, type2) != -1);
	}

	/// <summary>
	/// Returns null when no entry holds this pair in either order.
	/// </summary>
	public MatchThreeBombComboData GetCombo(ExplosiveType type1, ExplosiveType type2) {
		int i = IndexOfCombo (type1, type2);
		if (i != -1) {
			return matchThreeBombComboDataList [i];
		} else {
			return null;
		}
	}
}
