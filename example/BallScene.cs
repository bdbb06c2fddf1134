using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The rolling-ball play scene: the ball at the start of the z axis, a coin ahead of it, then
	/// an obstacle.
	/// </summary>
	public static void GamePlay1() {
		var cam = Child<Camera>(null, "Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 3, -6);
		Child<UISceneLoader>(null, "UISceneLoader");

		var ball = Child<ManagerPlayerJet>(null, "PlayerBall");
		ball.tag = DataConstants.PlayerTag;
		ball.transform.position = new Vector3(0, 0.5f, 0);
		ball.gameObject.AddComponent<SphereCollider>();
		ball.innerBall = Child<MeshRenderer>(ball.transform, "innerBall").gameObject;
		ball.trailParticle = Child<ParticleSystem>(ball.transform, "trailParticle");

		Trigger("coin", 15).tag = "tag_coin";
		Trigger("obstacle", 30);

		GameObject Trigger(string name, float z) {
			var box = Child<BoxCollider>(null, name);
			box.isTrigger = true;
			box.transform.position = new Vector3(0, 0.5f, z);
			return box.gameObject;
		}
	}
}
