using Slate;
using UnityEngine;

/// <summary>
/// Simple debug script to load cutscene upon pressing space key
/// </summary>
public class CutsceneLoader : MonoBehaviour {

    public Cutscene CutsceneToLoad;
    [SerializeField] private Cutscene refCutscene;

    private bool isCutsceneRunning = false;

	// Use this for initialization
	void Start () {
		// Plays a copy of CutsceneToLoad, not the asset itself.
		refCutscene = Instantiate(CutsceneToLoad);
	}
	
	// Update is called once per frame
	void Update () {
	    // The flag blocks a second Play until the completion callback clears it.
	    if (Input.GetKeyDown(KeyCode.Space) && !isCutsceneRunning)
	    {
            if (refCutscene != null)
            {
                isCutsceneRunning = true;
                refCutscene.Play(() =>
                {
                    isCutsceneRunning = false;
                    Debug.Log("Cutscene finished");
                });
            }
	    }
	}
}
