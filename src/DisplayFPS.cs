/*
 * Shows frames per second from a smoothed frame time that moves a tenth of the way toward each new
 * frame's duration, then rounds up.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayFPS : MonoBehaviour {
	public Text fpsText;
	public float deltaTime;

    // Update is called once per frame
    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float fps = 1.0f / deltaTime;
        fpsText.text = "FPS : " + Mathf.Ceil(fps).ToString();
    }
}
