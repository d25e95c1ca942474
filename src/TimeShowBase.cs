/*
 * Each frame, once the subclass's CheckNull returns false, shows Root with GetTime formatted by
 * TUtility when positive and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TimeShowBase : MonoBehaviour 
{
	public GameObject Root;

	public Text Label_Time;

	protected abstract bool CheckNull();
    protected abstract int GetTime();

	private void Update()
	{
		if(CheckNull())
		{
			return;
		}

		if(GetTime() > 0)
		{
			Root.SetActive(true);
			Label_Time.text = TUtility.GetTimeLED_DayToHour(GetTime());
		}
		else
		{
			Root.SetActive(false);
		}
	}
}
