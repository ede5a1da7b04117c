/*
 * Makes the window non-fullscreen and instantiates prefab once per run. The static flag stops
 * later loads of this scene from spawning duplicates of the persistent clone.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public GameObject prefab;
    GameObject clone;
    private static bool isHaveClone = false;

    void Awake()
    {
        Screen.fullScreen = false;
    }
    // Use this for initialization
    void Start()
    {
        if (!isHaveClone)
        {
            clone = Instantiate(prefab);
            isHaveClone = true;
            DontDestroyOnLoad(clone);
        }

    }
}
