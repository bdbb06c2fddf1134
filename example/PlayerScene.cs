using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The GamePlay3 player, standing on the first platform, with a child holding the character's look.
	/// </summary>
	static ManagerPlayerJump Player(SpawnObjectL3 spawner, ManagerGameCam gameCam) {
		var player = Child<ManagerPlayerJump>(null, "Player");
		player.tag = DataConstants.PlayerTag;
		player.gameObject.AddComponent<SphereCollider>();
		player.spawner = spawner;
		player.gameCam = gameCam;
		player.look = Child<SpriteRenderer>(player.transform, "Look").transform;
		return player;
	}
}
