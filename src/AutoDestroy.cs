using UnityEngine;

/// <summary>
/// 自动删除
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    /// <summary>
    /// Seconds lived since Start, or since the last time the lifetime was shortened.
    /// </summary>
    private float fCurLife;

    /// <summary>
    /// The large default keeps the object alive until UpdateLeftTime sets a shorter time.
    /// </summary>
    public float fRecycleTime = 1000000f;//销毁时间

    // Start is called before the first frame update
    void Start()
    {
        fCurLife = 0f;
    }

    /// <summary>
    /// 更新销毁时间
    /// </summary>
    public void UpdateLeftTime(float fLeftTime)
    {
        // Only shortens the lifetime and restarts the count; a longer value is ignored.
        if (fRecycleTime > fLeftTime)
        {
            fCurLife = 0f;
            fRecycleTime = fLeftTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        fCurLife += Time.deltaTime;
        if (fCurLife >= fRecycleTime)//时间到了销毁
        {
            Destroy(this.gameObject);
        }
    }
}
