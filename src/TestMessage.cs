/*
 * Unity component with two public log methods; JEJES also triggers CinematicsEvent.OnClicked.
 */
using UnityEngine;
public class TestMessage: MonoBehaviour {
	public TestMessage() {
	}
    public void JEJES(bool value) {
        Debug.Log("Kepanggil " + value);
        // The call runs after the log, whatever the value passed in.
        CinematicsEvent.OnClicked();
    }
    public void TestMsg() {
        Debug.Log("Test Msg");
    }
}
