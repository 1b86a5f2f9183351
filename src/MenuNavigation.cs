/*
 * Copies the inspector's MusicType into GameplayMusicManager during Awake, before any Start runs.
 */
using UnityEngine;

public class MenuNavigation : MonoBehaviour {
	public MusicType MenuNav;
	void Awake() {
		GameplayMusicManager.menuNav = MenuNav;
	}
}
