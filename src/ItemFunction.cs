/*
 * Catchable item component: Start looks up its config by ConfigID, and BeCatched applies the
 * effect chosen by Type to GameManager using the config's first two Quota values, then removes the
 * object after delay2Destory seconds.
 */
using UnityEngine;

public class ItemFunction : MonoBehaviour {

	public GlobalDefine.EItemType Type = GlobalDefine.EItemType.EIT_COIN;
	public uint ConfigID;
	public float delay2Destory;
	private PropConfig.SPropData propData;
	// Use this for initialization
	void Start () {
		if (!PropConfig.GetInstance().GetPropConfigByID(ConfigID, ref propData))
		{
			Debug.Log("Can't find ItemConfig with config ID = " + ConfigID + " in Prop.xml!!");
		}
	}

	public void BeCatched()
	{
		DoFunction();
		// Invoke finds the method by its string name, so renaming Destroy silently stops the
		// removal.
		Invoke("Destroy", delay2Destory);
	}

	void DoFunction()
	{
		switch (Type)
		{
		case GlobalDefine.EItemType.EIT_COIN:
			// Every case reads Quota[0] and Quota[1], so the config needs at least two entries.
			GameManager.instance.CatchCoin((int)propData.Quota[0], (int)propData.Quota[1]);
			break;
		case GlobalDefine.EItemType.EIT_Score:
			GameManager.instance.CatchScore((int)propData.Quota[0], (int)propData.Quota[1]);
			break;
		case GlobalDefine.EItemType.EIT_GetNode:
			GameManager.instance.ReproducedByItem((int)propData.Quota[0], (int)propData.Quota[1]);
			break;
		}
	}

	void Destroy()
	{
		GameObject.Destroy(gameObject);
	}
}
