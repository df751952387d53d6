/*
 * Plays a short scoring effect that copies another card's number. OnScoringAnimation takes
 * targetCard's number, resets and replays the animator, and starts a coroutine. The coroutine
 * slides the card sideways for about 0.84 seconds, then hides it and puts it back at
 * defaultPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectCard : Card
{
    public Card targetCard;
    private int _effectNumber;
    /// <summary>
    /// The setter also refreshes the shown text and color, so assign through Number rather than the
    /// field.
    /// </summary>
    public int Number { get => _effectNumber;
        set
        {
            _effectNumber = value;
            NumberText.text = _effectNumber.ToString();
            
            UpdateColor(_effectNumber);
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void OnScoringAnimation()
    {

        // Stopping any running slide first keeps two coroutines from moving the same transform at
        // once.
        this.StopAllCoroutines();
        ani.gameObject.transform.localPosition = defaultPosition;
        
        UpdateCardNumber();

        ani.Rebind();
        gameObject.SetActive(true);
        ani.Play("Card_scoring");

        StartCoroutine(RandomSideMoveCoroutine());
    }

    private void UpdateCardNumber()
    {
        Number = targetCard.Number;
    }



    IEnumerator RandomSideMoveCoroutine()
    {
        float t = 0;
        // One random step is drawn per run and added every frame, so distance grows with frame
        // rate: about 50 frames at 60 fps with r = 10 moves roughly 500 units.
        float r = UnityEngine.Random.Range(-30f, 30f);

        while (t <= 0.84f)
        {
            t += Time.deltaTime;

            ani.gameObject.transform.localPosition 
                = new Vector2(ani.gameObject.transform.localPosition.x + r , ani.gameObject.transform.localPosition.y);
             
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
        ani.gameObject.transform.localPosition = defaultPosition;
    }


}
