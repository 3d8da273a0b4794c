/*
 * Plain record for one dialogue line: its line id, actor and expression.
 */
using UnityEngine;

public class DialogueData {

	public string lineID;
	public string actor;
	public string expression;

}
