/*
 * Quit-confirmation popup whose buttons close it or quit the application, each with a click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Brilalia;

public class ExitBox : RTPopup
{
	public void OpenExitBox()
	{
		gameObject.SetActive( true );
	}

	public void btnCloseExitBox()
	{
		SoundManager.instance.PlayClick();
		ClosePopup();
	}

	public void btnExit()
	{
		SoundManager.instance.PlayClick();
		Application.Quit();
	}

}
