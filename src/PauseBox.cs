/*
 * Pause popup that closes and then resumes, ends the game through BoardManager, or restarts
 * through GameManager.
 */
using Brilalia;
using UnityEngine;

public class PauseBox : RTPopup
{

    public void OpenPauseBox()
    {
        gameObject.SetActive(true);
    }

    public void btnClosePauseBox()
    {
        SoundManager.instance.PlayClick();

        ClosePopup();
    }

    public void btnResume()
    {
        SoundManager.instance.PlayClick();

        ClosePopup();
    }

    public void btnOnGameOver()
    {
        // The popup closes before game over starts, and this path plays no click sound.
        ClosePopup();
        BoardManager.instance.GameOver();
    }

    public void btnRestart()
    {
        SoundManager.instance.PlayClick();

        ClosePopup();
        GameManager.instance.OnRestart();
    }
}
