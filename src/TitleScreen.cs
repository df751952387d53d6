/*
 * Title screen that plays its closing animation and starts the game once per activation. The lock
 * resets when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreen : MonoBehaviour {

	public Animator ani;

	private bool lockButton;

	public void btnStartGame(){
		
		if (lockButton)
			return;
		lockButton = true;

		ani.Rebind();
		ani.Play ("titleclosing");
		GameManager.instance.OnStartGame ();
	}

	/// <summary>
	/// Reached through TitleScreenAnimationController, and hides the title after the closing
	/// animation.
	/// </summary>
	public void FinishAnimation()
	{
		this.gameObject.SetActive (false);
	}

	void OnDisable()
	{
		lockButton = false;
	}

	void OnEnable()
	{
		ani.Rebind();
		ani.Play ("default");
	}
}
