/*
 * Answers talk-balloon target requests for this object. While enabled it hears every broadcast id,
 * and when the id equals isometric_id it sends back its transform and offset.
 */
using Fentaza.Dreamscapes.Cinematics.Manager;
using UnityEngine;

public class IsometricObjectIdentifier : MonoBehaviour {
    [SerializeField] public string isometric_id;
    [SerializeField] private float offset;

    void OnEnable () {
        TalkballoonEvent.OnTargetSet_Event += SetTarget;
    }
	
	void OnDisable () {
        TalkballoonEvent.OnTargetSet_Event -= SetTarget;
    }

    void SetTarget (string targetId) {
        if (isometric_id == targetId)
        {
            TalkballoonEvent.Fire_OnTargetSetTransform(this.gameObject.transform, offset);
        }
    }
}
