/*
 * Review prompt popup: accepting hands off to UiManager's app review and closes, and closing plays
 * a click.
 */
using Brilalia;
using UnityEngine;

public class ReviewBox : RTPopup
{

    public void OpenReviewBox()
    {
        gameObject.SetActive(true);
    }

    public void btnCloseReviewBox()
    {
        SoundManager.instance.PlayClick();

        ClosePopup();
    }

    public void btnReviewStart()
    {
        UiManager.instance.btnAppReview();

        ClosePopup();
    }

}
