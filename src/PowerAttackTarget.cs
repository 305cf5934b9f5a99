using UnityEngine;

// Mark data set by Controller.placePointonBody (not called in the game).
public class PowerAttackTarget : MonoBehaviour {

	public string inSidePlacement;
	public GameObject Target;
}
