/*
 * Manages four item buttons whose interactable flag marks whether that item is held. OnCasting may
 * grant one random missing item. Each button handler spends its item: it changes BoardManager's
 * next number or turns on bomb mode. Every handler does nothing while the board has IsLockCard
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brilalia;
using UnityEngine;
using UnityEngine.UI;

public class ItemSet : MonoBehaviour
{
    public Button PlusButton;
    public Button MinusButton;
    public Button SwapButton;
    public Button BombButton;

    public AudioClip popSound;
    public AudioClip useItemSound;

    private List<Button> itemButtons;

    /// <summary>
    /// Counts items not held, relying on Awake having filled itemButtons with the four buttons in
    /// order.
    /// </summary>
    private int emptyItemCounter
    {
        get
        {
            int count = 0;
            for (int i = 0; i < 4; i++)
            {
                // 버튼이 안보이는거
                if (!itemButtons[i].interactable)
                {
                    count++;
                }
            }
            return count;
        }
    }

    private void Awake()
    {
        itemButtons = new List<Button>(4);
        itemButtons.Add(PlusButton);
        itemButtons.Add(MinusButton);
        itemButtons.Add(SwapButton);
        itemButtons.Add(BombButton);
    }

    public void Reset()
    {
        PlusButton.interactable = false;
        MinusButton.interactable = false;
        SwapButton.interactable = false;
        BombButton.interactable = false;

    }

    public void OnCasting(bool mustGet = false)
    {
        // 아이템 획득
        if (RTRandom.Random() < 0.03f || mustGet)
        {
            // With all four items held, nothing is granted.
            if (emptyItemCounter > 0)
            {
                List<Button> itemList = new List<Button>(4);

                for (int i = 0; i < 4; i++)
                {
                    if (!itemButtons[i].interactable)
                    {
                        itemList.Add(itemButtons[i]);
                    }
                }

                // itemList holds exactly emptyItemCounter buttons. For example, with Plus and Bomb
                // held it is Minus and Swap, and the index is drawn from a count of 2.
                itemList[RTRandom.RandomTo(emptyItemCounter)].interactable = true;
            }
        }
        else
        {
            // 아무일도 일어나지 않음
        }
    }


    public void btnPlus()
    {
        if (BoardManager.instance.IsLockCard)
            return;

        SoundManager.instance.PlaySingle(useItemSound);

        BoardManager.instance.nextNumber++;
        // Turning interactable off is what marks the item as spent, so it can later be granted
        // again.
        PlusButton.interactable = false;
    }

    public void btnMinus()
    {
        if (BoardManager.instance.IsLockCard)
            return;

        SoundManager.instance.PlaySingle(useItemSound);

        BoardManager.instance.nextNumber--;
        MinusButton.interactable = false;
    }

    public void btnSwap()
    {
        if (BoardManager.instance.IsLockCard)
            return;

        SoundManager.instance.PlaySingle(useItemSound);

        BoardManager.instance.GetNextNumber(true);
        SwapButton.interactable = false;
    }

    public void btnBomb()
    {
        if (BoardManager.instance.IsLockCard)
            return;

        SoundManager.instance.PlaySingle(useItemSound);

        // 폭탄 누를 시
        StartCoroutine(bombUseCoroutine());
    }

    IEnumerator bombUseCoroutine()
    {
        // 클릭되지 않은 카드가 없으면 못 씀
        BoardManager.instance.IsLockCard = true;

        List<Card> bombEnableCard = new List<Card>(9);

        // 비어있지 않은 카드 리스트에 가져오기
        for (int i = 0; i < 9; i++)
        {
            if (!BoardManager.instance.Cards[i].IsEmpty)
            {
                bombEnableCard.Add(BoardManager.instance.Cards[i]);
            }
        }

        // With no filled card the lock is released and the bomb button stays available.
        if (bombEnableCard.Count == 0)
        {
            BoardManager.instance.IsLockCard = false;
            yield break;
        }

        // The board is left locked with IsBombItemMode set, and the button is spent only at this
        // point.
        BoardManager.instance.IsBombItemMode = true;
        BombButton.interactable = false;
    }








}
