/*
 * A singleton kept across scenes that hides every effect card and quest effect card when it wakes,
 * so that all of them start invisible.
 */
using UnityEngine;
using Brilalia;

public class EffectManager : MonoBehaviour {

	public static EffectManager instance;

	public EffectCard[] effectCards;
	public EffectCard[] questEffectCards;

	void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}

		Init();

		DontDestroyOnLoad(gameObject);
	}

	private void Init() {
		for (int i = 0; i < effectCards.Length; i++) {
			effectCards[i].Hide();
		}
		for (int i = 0; i < questEffectCards.Length; i++) {
			questEffectCards[i].Hide();
		}
	}
}
