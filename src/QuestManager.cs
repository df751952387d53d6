/*
 * Runs a ten-turn quest. StartQuest takes a target from the board and shows it on three cards.
 * CheckQuest either clears the quest on success, granting an item and bursting the effect cards,
 * or spends a turn and ends the quest when turns run out. A finished rewarded ad also reports
 * success through HandleShowResult.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class QuestManager : MonoBehaviour
{
    public Card[] cards;
    public Image gauge;

    private int _leftTurn;
    public int leftTurn
    {
        get => _leftTurn;
        private set
        {
            // Negative values clamp to 0, so extra decrements cannot drive the count below zero.
            _leftTurn = value < 0 ? 0 : value;
            // The gauge shows turns left out of 10; for example, 4 turns gives a 0.4 fill.
            gauge.fillAmount = ((float)_leftTurn / 10);
        }
    }

    private int _targetNumber;
    public int targetNumber
    {
        get => _targetNumber;
        private set
        {
            _targetNumber = value;
            // EndQuest also goes through here with 0, so the three cards stay marked non-empty.
            for (int i = 0; i < 3; i++)
            {
                cards[i].IsEmpty = false;
                cards[i].Number = value;
            }
        }
    }

    public GameObject ActiveObject;
    public GameObject DisableObject;

    public AudioClip questClearSound;

    ShowOptions adOptions = new ShowOptions();

    private void Awake()
    {
        adOptions.resultCallback = HandleShowResult;
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                AdManager.instance.CheckAd();

                // A finished ad counts as a quest success, while skipped or failed ads change
                // nothing.
                CheckQuest(true);

                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    public void OnAd()
    {
        if (Advertisement.IsReady(AdManager.instance.rewardVideoZoneId))
        {
            Advertisement.Show(AdManager.instance.rewardVideoZoneId, adOptions);
        }else
        {
            // Falls back to the AdMob reward video with the same options, so the same callback
            // handles its result.
            AdManager.instance.ShowAdmobRewardVideo(adOptions);
        }
        
    }

    public void btnAdView()
    {
        SoundManager.instance.PlayClick();

        OnAd();
    }


    public void Reset()
    {
        DisableObject.SetActive(true);
        ActiveObject.SetActive(false);

        gauge.fillAmount = 0;
        leftTurn = 0;
    }

    public void StartQuest()
    {
        // 현재 보드판에서 타겟 수를 정해서 바꿔줌
        // 턴 채움
        targetNumber = BoardManager.instance.calcNumber();

        ActiveObject.SetActive(true);
        DisableObject.SetActive(false);

        leftTurn = 10;
    }

    public void CheckQuest(bool isSuccess = false)
    {
        // A success with no turns left falls into the else branch, where the decrement clamps at 0
        // and the quest ends again.
        if (leftTurn > 0 && isSuccess)
        {
            SoundManager.instance.PlaySingle(questClearSound);
            BoardManager.instance.itemSet.OnCasting(true);

            CardEffect();
            EndQuest();
        }
        else
        {
            leftTurn--;
            if (leftTurn <= 0)
            {
                EndQuest();
            }
        }
    }

    public void EndQuest()
    {
        targetNumber = 0;

        ActiveObject.SetActive(false);
        DisableObject.SetActive(true);

        leftTurn = 0;        
    }

    private void CardEffect()
    {
        // 퀘스트 카드 터지기
        for (int i = 0; i < 3; i++)
        {
            // Uses the first three effect cards from EffectManager, one for each quest card.
            EffectManager.instance.questEffectCards[i].OnScoringAnimation();
        }
    }

    /// <summary>
    /// 게임오버 상황에 이펙트 처리를 해야 함
    /// </summary>
    public void EndEffect()
    {
        CardEffect();
        EndQuest();
    }
}
