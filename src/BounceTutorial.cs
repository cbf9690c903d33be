/*
 * Watches zombies during play. The first time a ready zombie sits in front of the player within
 * the configured horizontal distance, it pauses time and shows a bounce hint over that zombie.
 * With the "Touch" control string, the hint is a left or right blocker chosen by the zombie's
 * side, and a press on the object tagged MainInput ends the step. With any other control string, a
 * plain blocker is shown and its destruction ends the step.
 */
using UnityEngine;

public class BounceTutorial : AbstractTutorial {

	public float minDistance;
	public float maxDistance;
	public GameObject leftBlocker;
	public GameObject rightBlocker;
	public GameObject blocker;
	
	private GameObject _dynamicBlocker;
	private ObjectNotifier notifier;
	private DefaultBehavior player;

	private bool stoppedBySelf;

	private void Show(GameObject target){
		stoppedBySelf = true;
		Time.timeScale = 0;
		
		string key = ControlScheme.GetControlString();
		
		if (key.Equals("Touch")){
			if (target.transform.position.x < player.transform.position.x){
				_dynamicBlocker = UIController.Instance.Show(leftBlocker, target, Localization.Get("tutorial.bounce.label")) as GameObject;
			} else {
				_dynamicBlocker = UIController.Instance.Show(rightBlocker, target, Localization.Get("tutorial.bounce.label")) as GameObject;	
			}
			
			notifier = GameObject.FindGameObjectWithTag("MainInput").AddComponent<ObjectNotifier>();
			notifier.onPressDelegate = this.OnEnd;
		} else {
			_dynamicBlocker = UIController.Instance.Show(blocker, target, Localization.Get("tutorial.bounce.label")) as GameObject;	
			// This local notifier shadows the field, so OnEnd only destroys the notifier added in
			// the touch branch.
			ObjectNotifier notifier = _dynamicBlocker.AddComponent<ObjectNotifier>();
			notifier.onDestroyDelegate = this.OnEnd;
		}
	}
	
	public override void OnStart(){
		controller.RegisterUpdate(this);
		
		GameObject silhouette = GameController.Instance.player;
		this.player = silhouette.GetComponent<DefaultBehavior>();
	}

	public override void OnUpdate(){
		if (_dynamicBlocker == null) {
			Vector3 playerPos = player.transform.position;
			foreach(Zombie zombie in Zombie.zombies) {
				Vector3 zombiePos = zombie.transform.position;
				
				// Only zombies on the side the player is moving toward qualify; any other
				// direction value leaves correctSide false.
				bool correctSide = false;
				switch (player.motion.direction) {
				case Motion.Direction.Left:
					if (zombiePos.x < playerPos.x) correctSide = true;
					break;
				case Motion.Direction.Right:
					if (zombiePos.x > playerPos.x) correctSide = true;
					break;
				}
				
				if (correctSide) {
					float dist = Mathf.Abs(zombie.transform.position.x - player.transform.position.x);
					// Example: with minDistance 2 and maxDistance 5, a ready zombie 3 units ahead
					// triggers the hint and one 6 units ahead does not; both limits are inclusive.
					if (zombie.ready && dist >= minDistance && dist <= maxDistance) {
						Show(zombie.gameObject);
						// Unregistering and breaking stop further triggers, and _dynamicBlocker is
						// now set, which skips the scan if an update still arrives.
						controller.RemoveUpdate(this);
						break;
					}
				}
			}
		}
	}
	
	public override void OnEnd(){
		if (_dynamicBlocker != null) {
			_dynamicBlocker.Recycle();
		}
		
		if (notifier != null) {
			Destroy(notifier);
		}
		
		if (stoppedBySelf) Time.timeScale = 1;
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
