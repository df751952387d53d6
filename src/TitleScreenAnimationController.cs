/*
 * Forwards FinishAnimation to the assigned TitleScreen, which then deactivates itself.
 */
using UnityEngine;

public class TitleScreenAnimationController : MonoBehaviour {

	public TitleScreen titleScreen;

	public void FinishAnimation()
	{
		titleScreen.FinishAnimation ();
	}
}
