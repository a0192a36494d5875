/*
 * Single shared preview for raisable blocks. Awake stores this object in `Instance`, so the last
 * one to wake wins. Show and Hide toggle `group`.
 */
using UnityEngine;

public class RaisableBlockFeedback : MonoBehaviour
{
    public GameObject group;
    public static RaisableBlockFeedback Instance;
    public Transform _transform;
    public Renderer _renderer;
    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        group.SetActive(true);
    }

    public void Hide()
    {
        group.SetActive(false);
    }
}
