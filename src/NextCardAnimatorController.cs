/*
 * Passes the end of the next-card animation on to nextCard as an animation event.
 */
using UnityEngine;

public class NextCardAnimatorController : MonoBehaviour
{
    public Card nextCard;
    public void FinishEndAnimation()
    {
        nextCard.NextNumberAnimatiorHandler();
    }
}
