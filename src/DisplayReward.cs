/*
 * Reward popup. Display activates the group, sets the animator's Opened flag and cancels any
 * pending hide. EndAnimation clears Opened and hides the group one second later. The L key also
 * calls Display, and Start hides the group at launch.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayReward : MonoBehaviour
{
	public static DisplayReward Instance;
	public GameObject group;
	public Animator animator;

	void Awake()
	{
		Instance = this;
	}

    // Use this for initialization
    void Start()
    {
		Hide();
	}

    // Update is called once per frame
    void Update()
    {
		if(Input.GetKeyDown(KeyCode.L))
			Display();
	}

	public void Display()
	{
		group.SetActive(true);
		CancelInvoke("Hide");
		animator.SetBool("Opened", true);
	}

	public void EndAnimation()
	{
		animator.SetBool("Opened", false);
		CancelInvoke("Hide");
		Invoke("Hide", 1);
	}

	public void Hide()
	{
		group.SetActive(false);
	}
}
