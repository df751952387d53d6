/*
 * Shows one numbered card cell: setting Number and IsEmpty updates its label, colour and animation
 * together. A tap places the upcoming number on an empty cell, or in bomb mode scores an occupied
 * cell and has BoardManager clear it. Cards flagged IsNextCardSet preview the next number and
 * ignore taps. Scoring plays on a reparented child that drifts sideways and then returns to the
 * position captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Card : MonoBehaviour
{
	public int Index;
	public bool IsNextCardSet = false;
	public Animator ani;
	public Image backColor;
	public Button button;
	public Text NumberText;

	public Transform aniGroupTransform;

	public Vector2 defaultPosition;

	private bool _isEmpty;
	private int _number;

	public bool IsEmpty {
		get { return _isEmpty; }
		// Setting true reassigns Number to its own value so that the Number setter's empty branch
		// runs, which blanks the text, zeroes the value and applies colour 0. Setting false
		// changes nothing on screen until Number is assigned.
		set {
			_isEmpty = value;
			if (_isEmpty) {
				Number = _number;
			}
		}
	}

	public int Number {
		get { return _number; }
		set {
			_number = value;
			if (IsEmpty) {
				NumberText.text = string.Empty;
				_number = 0;
				UpdateColor(_number);
			} else {
				if (!IsNextCardSet) {
					NumberText.text = _number.ToString();
					UpdateColor(_number);
					if (GameManager.instance.gameMode == Brilalia.GameMode.kInGame) {
						ani.Rebind();
						ani.Play("Card_start");
					}
				} else {
					// For the preview card in game, only Card_end plays here and the text is not
					// updated. Outside the game, the new value is shown at once through
					// NextNumberAnimatiorHandler.
					if (GameManager.instance.gameMode == Brilalia.GameMode.kInGame) {
						ani.Rebind();
						ani.Play("Card_end");
					} else {
						ani.Rebind();
						ani.Play("Card_start");
						NextNumberAnimatiorHandler();
					}
				}
			}
		}
	}

	public void NextNumberAnimatiorHandler() {
		NumberText.text = _number.ToString();
		UpdateColor(_number);
		ani.Rebind();
		ani.Play("Card_start");
	}

	void Awake() {
		defaultPosition = ani.gameObject.transform.localPosition;
	}

	public void Reset(int _index) {
		Index = _index;
		// Number is set before IsEmpty, so the final IsEmpty = true pass blanks the card whatever
		// number it held before.
		Number = 0;
		IsEmpty = true;
	}

	public void btnPlaceCard() {
		if (!BoardManager.instance.IsBombItemMode) {
			if (BoardManager.instance.IsLockCard) return;

			SoundManager.instance.PlayClick();

			if (IsEmpty && !IsNextCardSet) {
				// IsEmpty is cleared first so that the Number assignment takes the visible branch
				// and plays Card_start. TurnEnd runs only after the card holds its value.
				IsEmpty = false;
				Number = BoardManager.instance.nextNumber;
				BoardManager.instance.TurnEnd();
			}
		} else {
			if (IsEmpty == false && !IsNextCardSet) {
				SoundManager.instance.PlayClick();

				BoardManager.instance.score += Number;
				// Index picks which of the nine flags is true; for example, Index 4 sets only the
				// fifth argument. An Index outside 0 to 8 adds the score but starts no clear.
				switch (Index) {
					case 0: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(true, false, false, false, false, false, false, false, false)); break;
					case 1: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, true, false, false, false, false, false, false, false)); break;
					case 2: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, false, true, false, false, false, false, false, false)); break;
					case 3: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, false, false, true, false, false, false, false, false)); break;
					case 4: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, false, false, false, true, false, false, false, false)); break;
					case 5: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, false, false, false, false, true, false, false, false)); break;
					case 6: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, false, false, false, false, false, true, false, false)); break;
					case 7: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, false, false, false, false, false, false, true, false)); break;
					case 8: StartCoroutine(BoardManager.instance.ClearCheckCoroutine(false, false, false, false, false, false, false, false, true)); break;
				}
			}
		}
	}

	public void OnScoringAnimationSelf() {
		ani.gameObject.transform.SetParent(aniGroupTransform);
		ani.Rebind();
		ani.Play("Card_scoring");
		StartCoroutine(RandomSideMoveCoroutine());
	}

	IEnumerator RandomSideMoveCoroutine() {
		float t = 0;
		// r is drawn once and added to x on every frame, so the drift grows with the frame count.
		// At 60 frames per second about 51 frames pass before t exceeds 0.84, which moves the card
		// up to roughly 1500 units.
		float r = Random.Range(-30f, 30f);
		while (t <= 0.84f) {
			t += Time.deltaTime;
			ani.gameObject.transform.localPosition = new Vector2(ani.gameObject.transform.localPosition.x + r, ani.gameObject.transform.localPosition.y);
			yield return new WaitForEndOfFrame();
		}
		ani.gameObject.transform.SetParent(transform);
		ani.gameObject.transform.localPosition = defaultPosition;
	}

	protected void UpdateColor(int colorNumber) {
		// Values 0 to 9 set both the background and text colours. Any other value leaves the
		// previous colours in place.
		switch (colorNumber) {
			case 0: backColor.color = new Color32(90, 94, 109, 255); break;	//회색
			case 1: backColor.color = new Color32(234, 84, 66, 255); break;	//빨강
			case 2: backColor.color = new Color32(244, 183, 68, 255); break;	//주황
			case 3: backColor.color = new Color32(87, 160, 189, 255); break;	//하늘색
			case 4: backColor.color = new Color32(126, 62, 203, 255); break;	//보라
			case 5: backColor.color = new Color32(111, 199, 63, 255); break;	//초록
			case 6: backColor.color = new Color32(194, 41, 49, 255); break;	//진빨강
			case 7: backColor.color = new Color32(43, 87, 88, 255); break;	//녹색
			case 8: backColor.color = new Color32(48, 67, 178, 255); break;	//파랑
			case 9: backColor.color = new Color32(204, 129, 20, 255); break;	//진주황
		}

		switch (colorNumber) {
			case 0: NumberText.color = new Color32(255, 255, 255, 255); break;
			case 1: NumberText.color = new Color32(255, 255, 255, 255); break;
			case 2: NumberText.color = new Color32(156, 42, 33, 255); break;
			case 3: NumberText.color = new Color32(16, 31, 58, 255); break;
			case 4: NumberText.color = new Color32(76, 222, 220, 255); break;
			case 5: NumberText.color = new Color32(33, 67, 33, 255); break;
			case 6: NumberText.color = new Color32(255, 230, 92, 255); break;
			case 7: NumberText.color = new Color32(255, 100, 166, 255); break;
			case 8: NumberText.color = new Color32(164, 250, 125, 255); break;
			case 9: NumberText.color = new Color32(62, 00, 00, 255); break;
		}
	}
}
