/*
 * Displays one tournament round: IsPass picks label colour and background sprite, and
 * PlayAnimation starts the flag animation after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentItem : MonoBehaviour {
	public int Index;
	public Image Im_BG;
	public Image Im_Crown;
	public Text Label_Round;
	public Sprite[] SP_BG;
	public Animation m_AnimationFlag;

	public bool IsPass{
		set{
			Label_Round.color = (value == false ? new Color (0.5411765f, 0.627451f, 0.8f) : Color.white);
			// SP_BG needs at least two sprites: 0 unpassed, 1 passed.
			Im_BG.sprite = SP_BG [value == false ? 0 : 1];
		}
	}

	void Start()
	{
		if(Im_Crown != null && Index < 5){
			Im_Crown.gameObject.SetActive (false);
		}
	}

	public void PlayAnimation(float delay)
	{
		// Invoke finds Play by name; renaming it breaks this.
		this.Invoke ("Play", delay);
	}

	void Play()
	{
		m_AnimationFlag.Play ();
	}
}
