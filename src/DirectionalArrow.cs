using UnityEngine;

public class DirectionalArrow : MonoBehaviour {

    public Transform Target;

    private BaseParkingLevelManager theLevelManager;

    private void Awake() {
        if(! UtilityFunctions.IsInGame()) {
            this.renderer.enabled = false;
            this.enabled = false;
        }
    }

    private void FixedUpdate() {
        if(Target != null) {
            this.transform.LookAt(Target.position);
            // LookAt aims local +Z at the target; the half turn leaves local -Z facing it.
            this.transform.Rotate(new Vector3(0,-180,0));
        }
    }

}
