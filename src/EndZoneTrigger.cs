/*
 * When the player enters, it plays a sound, locks touch input and fades the cutscene in. After
 * delay seconds it plays the sound again and fades the transition in. The results scene loads two
 * seconds after the transition's duration.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndZoneTrigger : MonoBehaviour
{
	public AudioSource audioSource;
	public float delay;

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == Tags.Player)
		{
			TriggerPlayer();
		}
	}

	void TriggerPlayer()
	{
		//end of level
		Invoke("FinishLevel", delay);
		audioSource.Play();
		TouchManager.Instance.Lock();
		Cutscene.Instance.FadeIn();
	}

	void FinishLevel()
	{
		audioSource.Play();
		Transition.Instance.FadeIn();
		Invoke("FinishLevelDelay", Transition.Instance.duration + 2);
	}

	void FinishLevelDelay()
	{
		SceneManager.LoadScene("Menu_Results");
	}

	public void OpenDoor()
	{
	}
}
