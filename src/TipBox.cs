/*
 * Tutorial popup that shows its pages one at a time. Each time it opens it restarts at the first
 * page, so pages must hold at least one entry.
 */
using UnityEngine;

public class TipBox : MonoBehaviour {

	private int index;

	public GameObject[] pages;

	public void OpenTipBox()
	{
		this.gameObject.SetActive (true);
	}

	void OnEnable()
	{
		index = 0;
		HideAll ();
		ShowPage (index);
	}

	public void btnNext()
	{
		SoundManager.instance.PlayClick ();

		HideAll ();
		// Moving past the last page closes the box instead of showing a page.
		index ++;
		if( index < pages.Length )
		{
			ShowPage (index);
		}
		else
		{
			this.gameObject.SetActive (false);
		}
	}

	private void ShowPage( int i)
	{
		pages [i].gameObject.SetActive (true);
	}

	private void HideAll()
	{
		for (int i = 0; i < pages.Length; i++)
		{
			pages [i].gameObject.SetActive (false);
		}
	}
}
