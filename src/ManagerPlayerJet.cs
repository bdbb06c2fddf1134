/*
 * Moves the player forward along z at a fixed speed each frame, while touch drags or mouse
 * movement roll it around z. Any trigger other than a coin ends the run.
 */
using UnityEngine;
using UnityEngine.UI; 

public class ManagerPlayerJet : MonoBehaviour {		
	ParticleSystem PT_system;
	public static ManagerPlayerJet instance=null;
	public GameObject innerBall;
	public ParticleSystem trailParticle;

	float forwardSpeed=10;
	float timeCounter;
	bool Direction;
	float posZ;
	float roatationSpeed;

	public static Vector3 playerCurrenPosition; 

	/// <summary>
	/// Keeps the first instance as the shared one, and any later copy destroys its own game object.
	/// </summary>
	void Awake(){		
		if (!instance){
			instance = this;
		}
		else {
			Destroy(this.gameObject);
		}
	}
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		innerBall.transform.Rotate(new Vector3(Time.deltaTime*200,0,0));

		// The position is stored before this frame's move, so other code reads where the player
		// ended the previous frame.
		playerCurrenPosition = transform.position;
		posZ += forwardSpeed*Time.deltaTime;

		if(Input.touchCount==1){
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Moved){
				// A 10-pixel drag in one frame turns the player 4.2 degrees. A touch held still
				// gives no turn.
				roatationSpeed =  touch.deltaPosition.x * 0.42f;
			}else{
				roatationSpeed =  0;
			}
		}else{
			roatationSpeed =  Input.GetAxis("Mouse X") * Time.deltaTime * 120;
		}
		transform.Rotate(new Vector3(0,0,roatationSpeed));
		transform.position = new Vector3(transform.position.x,transform.position.y,posZ);
	}	
	void OnTriggerEnter(Collider coll){
		Debug.Log("Tester55----: " + coll.gameObject.tag);
		// A coin is taken and adds one coin; any other trigger contact ends the run and destroys
		// the player.
		if (coll.gameObject.CompareTag ("tag_coin")) {
			coll.gameObject.SetActive(false);
			ManagerUIScore.instance.addToTotalCoinWithAnim(1, 0, false); 
			return;
		}
		forwardSpeed = 0;
		ManagerUI.instance.onPlayerDie();
		Destroy(this.gameObject);
	}
}
