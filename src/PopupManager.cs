/*
 * Queues popup texts; Update is static and not a component, so something must call it each frame,
 * and it shows the oldest entry on the snake's head body at most once per Interval seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager  {

	public struct SPopData
	{
		public GlobalDefine.EPopType popType;
		public string popText;
	}
	private static List<SPopData> PopupList = new List<SPopData>();
	private static float Interval = 0.3f;
	/// <summary>
	/// Starting at Interval lets the first queued popup show on the first Update.
	/// </summary>
	private static float CurTimer = Interval;
	public static void AddPop(string strText, GlobalDefine.EPopType type)
	{
		SPopData data = new SPopData();
		data.popText = strText;
		data.popType = type;
		PopupList.Add(data);
	}

	public static void Update()
	{
		CurTimer += Time.deltaTime;
		if (PopupList.Count > 0 && CurTimer >= Interval)
		{
            if (PopupList[0].popType == GlobalDefine.EPopType.EPT_Score)
            {
                GameManager.instance.Snake.HeadBody.CreateScorePopup(PopupList[0].popText);
            }
            else if(PopupList[0].popType == GlobalDefine.EPopType.EPT_Coin)
            {
                GameManager.instance.Snake.HeadBody.CreateCoinPopup(PopupList[0].popText);
            }
            else if (PopupList[0].popType == GlobalDefine.EPopType.EPT_ContinuityEliminate)
            {
                GameManager.instance.Snake.HeadBody.CreateEliminatePopup(PopupList[0].popText);
            }
            PopupList.RemoveAt(0);
			// Resetting to zero drops leftover time, so three pops queued together appear at about
			// 0, 0.3 and 0.6 seconds or later.
			CurTimer = 0;
		}
	}
}
