/*
 * Attaches a character to the player with physics joints and detaches it again. JoinObject moves
 * PlayerObject to the player's DragPoint offset and turns off its animator, behaviour tree and
 * collider. It then makes the rigidbody non-kinematic without gravity, connects both joints to the
 * player's rigidbody and flags the player as sneaking. UnJoinObject disconnects the joints,
 * restores this object's animator and clears the flag.
 */
using UnityEngine;

public class GrabObject : MonoBehaviour {
	public CharacterJoint GrabJoin;
	public CharacterJoint PelvisisJoint;
	public GameObject PlayerObject;
	public GameObject PelvisisObject;

	public Animator ObjectAnimator;
	Vector3 GrabPosition;

	public bool isDragAble;
	public void JoinObject(){
		// Parenting briefly lets the DragPoint's local offset be applied relative to the player;
		// unparenting then keeps the resulting world position.
		PlayerObject.transform.parent = GameObject.FindWithTag("Player").transform;
		PlayerObject.transform.localPosition = GameObject.FindWithTag("Player").transform.FindChild("DragPoint").transform.localPosition;
		PlayerObject.transform.parent = null;
		ObjectAnimator.enabled = false;
		if(PlayerObject.GetComponent<Charactor>())
		PlayerObject.GetComponent<Charactor>().enabled = false;
		PlayerObject.GetComponent<Animator>().enabled = false;
		PlayerObject.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
		PlayerObject.GetComponent<Rigidbody>().isKinematic = false;
		PlayerObject.GetComponent<Rigidbody>().useGravity = false;
		PlayerObject.GetComponent<CapsuleCollider>().enabled = false;
		PelvisisObject.SetActive(true);
		GrabJoin.gameObject.SetActive(true);
	
		GrabJoin.connectedBody = GameObject.FindWithTag("Player").GetComponent<Rigidbody>();

		PelvisisJoint.connectedBody = GameObject.FindWithTag("Player").GetComponent<Rigidbody>();
		GameObject.FindWithTag ("Player").GetComponent<PlayerCollisionSystem>().isSneak = true;
	}
	public void UnJoinObject(){
		PlayerObject.transform.localPosition =new Vector3( transform.localPosition.x, transform.localPosition.y-.4f,transform.localPosition.z);
		// Only objects whose name contains Cub get their components and kinematic rigidbody
		// restored; others keep them disabled.
		if(gameObject.name.Contains("Cub")){
			if(PlayerObject.GetComponent<Charactor>())
			PlayerObject.GetComponent<Charactor>().enabled = true;
			PlayerObject.GetComponent<Animator>().enabled = true;
			PlayerObject.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = true;
			PlayerObject.GetComponent<Rigidbody>().isKinematic = true;
			PlayerObject.GetComponent<Rigidbody>().useGravity = true;
			PlayerObject.GetComponent<CapsuleCollider>().enabled = true;
			PelvisisObject.SetActive(false);
		}	
		GrabJoin.connectedBody = null;
		PelvisisJoint.connectedBody = null;
		PelvisisObject.SetActive(false);
		ObjectAnimator.enabled = true;
		GameObject.FindWithTag ("Player").GetComponent<PlayerCollisionSystem>().isSneak = false;
	}
}
