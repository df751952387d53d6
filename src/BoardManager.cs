/*
 * Runs a nine-card number board: it keeps the score, draws the next card number, scores completed
 * lines after each turn, clears the scored cards and ends the game once no card is empty. TurnEnd
 * calls CheckRule, which marks each full line of three whose numbers sum to GameManager's
 * targetNum or are all equal. It then adds each marked card's number to the score once, reports to
 * the quest manager and starts ClearCheckCoroutine. That coroutine locks the cards, draws the next
 * number, animates and empties the marked cards, may start a quest, unlocks, and finally checks
 * for game over. Reset must run before play so that min and max are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Brilalia;

public class BoardManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; any later instance leaves it unchanged and never captures its
    /// own default sheet color.
    /// </summary>
    public static BoardManager instance = null;

    public Image backSheet;
    /// <summary>
    /// Captured in Awake and restored whenever bomb mode is switched off through the property.
    /// </summary>
    Color32 backSheetDefaultColor;

    public QuestManager questManager;

    private bool _isBombItemMode = false;
    /// <summary>
    /// The setter also recolors the back sheet, so assigning the property and assigning the backing
    /// field are not interchangeable.
    /// </summary>
    public bool IsBombItemMode
    {
        get { return _isBombItemMode; }
        set
        {
            _isBombItemMode = value;
            if (_isBombItemMode == true)
            {
                backSheet.color = new Color32(255, 249, 151, 255);
            }
            else
            {
                backSheet.color = backSheetDefaultColor;
            }
        }
    }

    public Card[] Cards;
    public Card NextNumberCard;
    public Text scoreText;
    /// <summary>
    /// True while ClearCheckCoroutine or ClearFieldAndRestartCoroutine is running, and false
    /// otherwise.
    /// </summary>
    public bool IsLockCard = false;
    public ItemSet itemSet;

    /// <summary>
    /// Holds the score from the start of CheckRule, so the coroutine can tell whether this turn
    /// crossed a multiple of 50.
    /// </summary>
    private int beforeScore;
    private int _score;
    public int score
    {
        get { return _score; }
        // Every assignment refreshes the text, which turns cyan only while the score is strictly
        // above the stored best. For example, with a best of 120, a score of 120 stays white and
        // 121 turns cyan.
        set
        {
            _score = value;
            if (_score > DataManager.instance.bestScore) { scoreText.color = new Color32(0, 255, 255, 255); }
            else { scoreText.color = Color.white; }
            scoreText.text = "" + _score;
        }
    }


    private int _nextNumber = 0;
    public int nextNumber
    {
        get { return _nextNumber; }
        // Keeps the preview card in step with the value, so draws must go through this property.
        set
        {
            _nextNumber = value;
            NextNumberCard.Number = _nextNumber;
        }
    }

    public AudioClip popSound;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            backSheetDefaultColor = backSheet.color;
        }
    }

    private int min;
    private int max;
    /// <summary>
    /// Assigning score through the property zeroes the displayed text. Bomb mode is cleared through
    /// its field, so the sheet color is not changed here.
    /// </summary>
    public void Reset(int _min, int _max)
    {
        itemSet.Reset();
        _isBombItemMode = false;
        beforeScore = score = 0;

        min = _min;
        max = _max;
        for (int i = 0; i < 9; i++)
        {
            Cards[i].Reset(i);
        }
        questManager.StartQuest();
    }

    /// <summary>
    /// With isDifferentNumber set, it keeps drawing until the result differs from the current
    /// preview number.
    /// </summary>
    public void GetNextNumber(bool isDifferentNumber = false)
    {
        if (isDifferentNumber == false)
        {
            nextNumber = calcNumber();
        }
        else
        {
            int tmpNum = nextNumber;
            int tmpNum2 = 0;
            while (true)
            {
                tmpNum2 = calcNumber();
                if (tmpNum != tmpNum2) break;
            }
            nextNumber = tmpNum2;
        }
    }

    public int calcNumber()
    {
        // Integer division makes the upper bound grow with the score, and that bound is capped at
        // 8. For example, with score 150 and cutDifficulty 100, (150+50)/100 = 2. With max 5 the
        // bound is 7, while with max 7 it would be 9 and is capped to 8.
        int scoreDifficulty = (score + 50) / GameManager.instance.cutDifficulty;
        return RTRandom.RandomRangeInt(min, (max + scoreDifficulty >= 8) ? 8 : max + scoreDifficulty);
    }

    public void TurnEnd()
    {
        CheckRule();
    }

    /// <summary>
    /// One flag per line of three: G for {0,1,2}, {3,4,5} and {6,7,8}, S for {0,3,6}, {1,4,7} and
    /// {2,5,8}, and X for {0,4,8} and {2,4,6}. All are cleared at the start of every check.
    /// </summary>
    private bool G1;
    private bool G2;
    private bool G3;
    private bool S1;
    private bool S2;
    private bool S3;
    private bool X1;
    private bool X2;
    private void CheckRule()
    {
        G1 = G2 = G3 = S1 = S2 = S3 = X1 = X2 = false;
        // Captured before any points are added this turn.
        beforeScore = score;

        bool numberGain = false;

        #region 세로 체크
        // A line is only tested when all three of its cards are filled.
        if (!Cards[0].IsEmpty && !Cards[1].IsEmpty && !Cards[2].IsEmpty)
        {
            if (Cards[0].Number + Cards[1].Number + Cards[2].Number == GameManager.instance.targetNum) { G1 = true; }
            // A line can be marked by either rule, but numberGain comes only from three equal
            // numbers that match the quest's target number.
            if (Cards[0].Number == Cards[1].Number && Cards[1].Number == Cards[2].Number)
            {
                G1 = true;
                if (Cards[0].Number == questManager.targetNumber) { numberGain = true; }
            }
        }
        if (!Cards[3].IsEmpty && !Cards[4].IsEmpty && !Cards[5].IsEmpty)
        {
            if (Cards[3].Number + Cards[4].Number + Cards[5].Number == GameManager.instance.targetNum) { G2 = true; }
            if (Cards[3].Number == Cards[4].Number && Cards[4].Number == Cards[5].Number)
            {
                G2 = true;
                if (Cards[3].Number == questManager.targetNumber) { numberGain = true; }
            }
        }
        if (!Cards[6].IsEmpty && !Cards[7].IsEmpty && !Cards[8].IsEmpty)
        {
            if (Cards[6].Number + Cards[7].Number + Cards[8].Number == GameManager.instance.targetNum) { G3 = true; }
            if (Cards[6].Number == Cards[7].Number && Cards[7].Number == Cards[8].Number)
            {
                G3 = true;
                if (Cards[6].Number == questManager.targetNumber) { numberGain = true; }
            }
        }

        if (!Cards[0].IsEmpty && !Cards[3].IsEmpty && !Cards[6].IsEmpty)
        {
            if (Cards[0].Number + Cards[3].Number + Cards[6].Number == GameManager.instance.targetNum) { S1 = true; }
            if (Cards[0].Number == Cards[3].Number && Cards[3].Number == Cards[6].Number)
            {
                S1 = true;
                if (Cards[0].Number == questManager.targetNumber) { numberGain = true; }
            }
        }
        if (!Cards[1].IsEmpty && !Cards[4].IsEmpty && !Cards[7].IsEmpty)
        {
            if (Cards[1].Number + Cards[4].Number + Cards[7].Number == GameManager.instance.targetNum) { S2 = true; }
            if (Cards[1].Number == Cards[4].Number && Cards[4].Number == Cards[7].Number)
            {
                S2 = true;
                if (Cards[1].Number == questManager.targetNumber) { numberGain = true; }
            }
        }
        if (!Cards[2].IsEmpty && !Cards[5].IsEmpty && !Cards[8].IsEmpty)
        {
            if (Cards[2].Number + Cards[5].Number + Cards[8].Number == GameManager.instance.targetNum) { S3 = true; }
            if (Cards[2].Number == Cards[5].Number && Cards[5].Number == Cards[8].Number)
            {
                S3 = true;
                if (Cards[2].Number == questManager.targetNumber) { numberGain = true; }
            }
        }

        if (!Cards[0].IsEmpty && !Cards[4].IsEmpty && !Cards[8].IsEmpty)
        {
            if (Cards[0].Number + Cards[4].Number + Cards[8].Number == GameManager.instance.targetNum) { X1 = true; }
            if (Cards[0].Number == Cards[4].Number && Cards[4].Number == Cards[8].Number)
            {
                X1 = true;
                if (Cards[0].Number == questManager.targetNumber) { numberGain = true; }
            }
        }
        if (!Cards[2].IsEmpty && !Cards[4].IsEmpty && !Cards[6].IsEmpty)
        {
            if (Cards[2].Number + Cards[4].Number + Cards[6].Number == GameManager.instance.targetNum) { X2 = true; }
            if (Cards[2].Number == Cards[4].Number && Cards[4].Number == Cards[6].Number)
            {
                X2 = true;
                if (Cards[2].Number == questManager.targetNumber) { numberGain = true; }
            }
        }
        #endregion

        //Punch data init
        bool C1 = false;
        bool C2 = false;
        bool C3 = false;

        bool C4 = false;
        bool C5 = false;
        bool C6 = false;

        bool C7 = false;
        bool C8 = false;
        bool C9 = false;

        //Punch Sum at Card
        #region Punch Data Sum
        if (G1)
        {
            // Each C flag stands for one card position, and a card shared by several marked lines
            // is set once.
            C1 = true;
            C2 = true;
            C3 = true;
        }
        if (G2)
        {
            C4 = true;
            C5 = true;
            C6 = true;
        }
        if (G3)
        {
            C7 = true;
            C8 = true;
            C9 = true;
        }

        if (S1)
        {
            C1 = true;
            C4 = true;
            C7 = true;
        }
        if (S2)
        {
            C2 = true;
            C5 = true;
            C8 = true;
        }
        if (S3)
        {
            C3 = true;
            C6 = true;
            C9 = true;
        }

        if (X1)
        {
            C1 = true;
            C5 = true;
            C9 = true;
        }
        if (X2)
        {
            C7 = true;
            C5 = true;
            C3 = true;
        }
        #endregion

        //Calcuray score
        #region Sum Calculate
        if (C1)
        {
            // Every flagged card's number is added once, however many lines it belongs to. For
            // example, with targetNum 9, if cards 0–2 are 3,3,3 and cards 0,3,6 are 3,2,4, then
            // C1, C2, C3, C4 and C7 are set and the score gains 3+3+3+2+4 = 15.
            score += Cards[0].Number;
        }
        if (C2)
        {
            score += Cards[1].Number;
        }
        if (C3)
        {
            score += Cards[2].Number;
        }

        if (C4)
        {
            score += Cards[3].Number;
        }
        if (C5)
        {
            score += Cards[4].Number;
        }
        if (C6)
        {
            score += Cards[5].Number;
        }

        if (C7)
        {
            score += Cards[6].Number;
        }
        if (C8)
        {
            score += Cards[7].Number;
        }
        if (C9)
        {
            score += Cards[8].Number;
        }
        #endregion

        // The quest is checked before any card is emptied, and the coroutine receives the flags
        // because it empties the cards later.
        questManager.CheckQuest(numberGain);
        StartCoroutine(ClearCheckCoroutine(C1, C2, C3, C4, C5, C6, C7, C8, C9));
    }

    public IEnumerator ClearCheckCoroutine(bool card1, bool card2, bool card3, bool card4, bool card5, bool card6, bool card7, bool card8, bool card9)
    {
        IsLockCard = true;

        // In bomb mode the preview number is kept for the next turn, and turning the mode off
        // restores the sheet color.
        if (IsBombItemMode == false)
        {
            GetNextNumber();
        }
        else
        {
            IsBombItemMode = false;
        }

        // The draw happens first, so the new preview is shown before the scoring effects begin.
        yield return new WaitForSeconds(0.1f);

        if (card1) { EffectManager.instance.effectCards[0].OnScoringAnimation(); }
        if (card2) { EffectManager.instance.effectCards[1].OnScoringAnimation(); }
        if (card3) { EffectManager.instance.effectCards[2].OnScoringAnimation(); }

        if (card4) { EffectManager.instance.effectCards[3].OnScoringAnimation(); }
        if (card5) { EffectManager.instance.effectCards[4].OnScoringAnimation(); }
        if (card6) { EffectManager.instance.effectCards[5].OnScoringAnimation(); }

        if (card7) { EffectManager.instance.effectCards[6].OnScoringAnimation(); }
        if (card8) { EffectManager.instance.effectCards[7].OnScoringAnimation(); }
        if (card9) { EffectManager.instance.effectCards[8].OnScoringAnimation(); }

        // Cards are emptied only after their animations have been triggered, and they are emptied
        // during the same frame.
        if (card1) { Cards[0].IsEmpty = true; }
        if (card2) { Cards[1].IsEmpty = true; }
        if (card3) { Cards[2].IsEmpty = true; }

        if (card4) { Cards[3].IsEmpty = true; }
        if (card5) { Cards[4].IsEmpty = true; }
        if (card6) { Cards[5].IsEmpty = true; }

        if (card7) { Cards[6].IsEmpty = true; }
        if (card8) { Cards[7].IsEmpty = true; }
        if (card9) { Cards[8].IsEmpty = true; }

        if (card1 || card2 || card3 || card4 || card5 || card6 || card7 || card8 || card9)
        {
            SoundManager.instance.PlaySingle(popSound, 1f, 1f);

            bool isQuestStart = false;
            // Integer division detects crossing a multiple of 50. For example, beforeScore 45 and
            // score 60 give 0 and 1, so a new quest starts, but only if no turns remain on the
            // current one.
            if ((beforeScore / 50) != (score / 50))
            {
                if (questManager.leftTurn <= 0)
                {
                    isQuestStart = true;
                }
            }

            if(isQuestStart == true)
            {
                questManager.StartQuest();
            }
        }

        // The cards are unlocked before the game-over test, which fails as long as scoring has
        // left any card empty.
        yield return new WaitForSeconds(0.24f);

        IsLockCard = false;

        if (IsGameOver() == true)
        {
            GameOver();
        }
    }

    /// <summary>
    /// The best score is saved and submitted only when it is strictly beaten. GameManager is
    /// notified in every case.
    /// </summary>
    public void GameOver()
    {
        if (DataManager.instance.bestScore < score)
        {
            DataManager.instance.bestScore = score;
            DataManager.instance.saveLocalFixed();
            RTGameCenter.instance.saveBestScoreLeaderboard();
        }

        GameManager.instance.OnGameOver();
    }
    /// <summary>
    /// Returns true only when none of the nine cards is empty.
    /// </summary>
    private bool IsGameOver()
    {
        bool end = true;
        for(int i=0; i<9; i++)
        {
            if (Cards[i].IsEmpty)
            {
                end = false;
                break;
            }
        }

        return end;
    }

    public void ClearFieldAndRestart()
    {
        StartCoroutine(ClearFieldAndRestartCoroutine());
    }

    IEnumerator ClearFieldAndRestartCoroutine()
    {
        IsLockCard = true;

        // Zeroing through the property also resets the displayed text.
        score = 0;
        for (int i = 0; i < 9; i++)
        {
            // Only filled cards are animated and emptied.
            if (Cards[i].IsEmpty == false)
            {
                EffectManager.instance.effectCards[i].OnScoringAnimation();
                Cards[i].IsEmpty = true;
            }
        }
        NextNumberCard.OnScoringAnimationSelf();
        // A quest that still has turns left has its effect ended here.
        if (questManager.leftTurn > 0)
        {
            questManager.EndEffect();
        }
        // Cards stay locked for the length of the effects, and then GameManager starts a new game.
        yield return new WaitForSeconds(0.84f);

        IsLockCard = false;
        GameManager.instance.OnStartGame();
    }

    public void OnCardSelectMode()
    {
        // Uses the same color as bomb mode but does not set the bomb flag, so the sheet is
        // restored only when IsBombItemMode is later set to false.
        backSheet.color = new Color32(255, 249, 151, 255);
    }
}
