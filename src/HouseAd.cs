/*
 * Popup shown by activating its object; it closes through RTPopup's ClosePopup.
 */
using Brilalia;

public class HouseAd : RTPopup
{
	public void OpenHouseAd()
	{
		gameObject.SetActive(true);
	}
}
