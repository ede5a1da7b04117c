/*
 * Runs a level of the snake game as one persistent object, reached through a static instance. It
 * loads a map scene and builds obstacles, items, the player snake and AI enemies from config
 * tables, and it tracks score, coins and the enemies still to catch. StartGame sets the Loading
 * state, and Update polls the async load until it is done. It then requests Playing, which spawns
 * the level and immediately pauses until UI code resumes it. While Playing, each frame advances
 * the snake, a timed ghost spawner and popups, and catching the last enemy pauses the game and
 * advances CurLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Client;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake. Other classes reach the manager through it.
	/// </summary>
	public static GameManager					instance;
	/// <summary>
	/// Live AI enemies on the map. CatchAI counts only objects found here toward the enemy total,
	/// and ReleaseAI destroys them and empties the list.
	/// </summary>
	private List<GameObject> AIObjs = new List<GameObject>();
	
	//当前关卡配表信息
	public uint									CurLevel = 1;					//关卡ID
	public uint									CurLeaderID = 1;				//当前主角ID
	public float								HeadScale = 1.3f;
	public string 								CurSceneName = string.Empty;	//加载的场景Name
	
	//关卡全局配置
	public int									CheckPoint = 1000;				//闯关规定得分
	public float								Coefficient = 0.5f;				//随着闯关难度，得分增加系数（每关增加系数之和得分）
	
	//常规UI界面上的数据
	public int									Eliminate = 50;					//常规消除
	public float								Combo = 0.5f;					//连击加分附加系数
	public int									Glod = 5;						//每金币加分数
	public int									Collect = 20;					//每道具加分数
	
	private MapDataManager						MapData = null;					//地图数据
	
	private GlobalDefine.GameState				CurState;			    	//游戏进程状态
	
	public SnakeController						Snake;							//玩家对象
	
	private uint                                    CurGameMapID;				//当前地图ID
	private int                                     CurScore;					//当前分数
	
	/// <summary>
	/// Number of enemies kept alive at once, taken from the checkpoint's Max.
	/// </summary>
	public uint										AimEnemyNum;				//目标敌人
	/// <summary>
	/// Enemies still to catch this level, taken from NumEnemy. Reaching zero in CatchAI ends the
	/// level.
	/// </summary>
	private int										AimEnemyTotalNum;			//总共敌人
	
	private List<GameObject>						DynamicObstack = new List<GameObject>(); 	//记录一下游戏中随机生成block
	private List<GameObject>						DynamicItem = new List<GameObject>(); 		//记录一下游戏中随机生成Item
	
	private float								fGhostInterval = 5.0f;			//刷新小怪的时间间隔
	private float								fGhostRate = 0.5f;				//刷新小怪的几率
	private float								fGhostSpeed = 5.0f;				//刷新移动小怪的速度
	private float								fGhostWarningTime = 1.0f;		//预警时间
	/// <summary>
	/// Accumulates only while Playing, because TryMakeGhost runs from Update in that state. It is
	/// zeroed on entering Loading and after each spawn roll.
	/// </summary>
	private float 								fGhostTimer = 0.0f;				//计时
	
	private int                                 EliminateCount;                //消除次数
	
	/// <summary>
	/// Set by the scene-load coroutine and polled by Update during Loading. It is cleared once the
	/// load completes, so the Playing transition is requested only once per load.
	/// </summary>
	private AsyncOperation                      loadingRate;					//读取进度
	
	private GameObject cameraObj;
	
	
	private int CalEliminateScore(int Count)
	{
		// The chain bonus grows linearly with Count and is truncated. With Eliminate 50 and Combo
		// 0.5, Count 1 gives 50, Count 2 gives 75 and Count 4 gives 125.
		return (int)(Eliminate + Eliminate * (Count - 1) * Combo);
	}
		
	void Awake()
	{
		SetLogInfo();
		
		// Kept across scene loads, since StartGame replaces the active scene.
		DontDestroyOnLoad(gameObject);
		instance = this;
		this.MapData = new MapDataManager();
		CurSceneName = SceneManager.GetActiveScene().name;
	}
	
	void SetLogInfo()
	{
		NetHttp.HttpClient.GameName = "GameName=WZYXDLD_GARTATIA";
		NetHttp.HttpClient.channel = "channel=DB";
		NetHttp.HttpClient.version = "version=2.0";
		
		// Reads the server address from the Resources text asset Data/Server. If the asset is
		// missing, the cast yields null and the .text access throws.
		NetHttp.HttpClient.serverURL = (Resources.Load("Data/Server") as TextAsset).text.Trim();
		
		NetHttp.HttpClient.LogEnter();
	}
	
	public void ResetLevelAndScore()
	{
		CurLevel = 1;
		CurScore = 0;
		EliminateCount = 0;
		CheckpointConfig.SCheckPointData checkpointData = new CheckpointConfig.SCheckPointData();
		// Ghost spawn settings come from the level 1 checkpoint entry. If that lookup fails, the
		// previous values stay.
		if( CheckpointConfig.GetInstance().GetCheckPointConfigByID(CurLevel, ref checkpointData) )
		{
			fGhostInterval = checkpointData.RefreshInterval;
			fGhostRate = checkpointData.RefreshRange;
			fGhostSpeed = checkpointData.RefreshInterval;
			fGhostWarningTime = checkpointData.TipsTime;
		}	
	}
	
	public void StartGame(uint MapID, uint RoleID)
	{
		// LoadScene starts the async load only when the map ID exists in MapConfig. Update leaves
		// Loading only after loadingRate reports done.
		LoadScene(MapID);
		MapDataManager.LoadMapCollision(MapID);
		CurLeaderID = RoleID;
		
		// Entering Loading also reloads ghost settings for CurLevel, so CurLevel must already hold
		// the intended level.
		ChangeGameState(GlobalDefine.GameState.EGS_Loading);
	}
	
	public bool CanMove()
	{
		return CurState == GlobalDefine.GameState.EGS_Playing;
	}

	public void GamePause()
	{
		ChangeGameState(GlobalDefine.GameState.EGS_Paused);
	}
	
	public void GameResume(bool bInvicible = false)
	{
		ChangeGameState(GlobalDefine.GameState.EGS_Playing);
		
		// Invincibility is applied only when a snake exists and the caller asks for it, with an
		// item given as the reason.
		if (Snake && bInvicible)
		{
			Snake.HeadBody.ChangeState(GlobalDefine.EBodyState.EHS_Invincible, GlobalDefine.EStateChangeReason.ESCR_Item);
		}
		
		// Cached for SetFollow, which hands it to the last few enemies as their follow target.
		cameraObj = GameObject.Find("Main Camera");
	}
	
	public void ChangeScore(int nScore)
	{
		CurScore += nScore;
		
		// Negative changes are allowed, but the total floors at zero: a score of 30 plus -50 gives
		// 0.
		if (CurScore < 0)
		{
			CurScore = 0;
		}
		
		if (UIGame.instance)
		{
			UIGame.instance.SetScore(CurScore);
		}
	}
	
	//参数为变化金币量
	public void ChangeCoin(int nCoin)
	{
		GlobalData.totalCoin += nCoin;
		
		// Coins live in GlobalData and are not reset by ResetLevelAndScore. Like the score, the
		// total floors at zero.
		if(GlobalData.totalCoin < 0)
		{
			GlobalData.totalCoin = 0;
		}
		
		if (UIGame.instance)
		{
			UIGame.instance.SetCoin(GlobalData.totalCoin);
		}
	}
	
	//返回总共分数
	public int GetScore()
	{
		return CurScore;
	}
	
	public int GetLeftEnemyNum()
	{
		// Returns the enemies still to catch, not the number currently alive.
		return AimEnemyTotalNum;
	}
	
	//获取主角节点个数
	public int GetHeroNum()
	{
		// Requires Snake to be set, which CreateSnake does when the level is built.
		return Snake.GetBodyNodes();
	}
	
	public void CatchCoin(int min, int max)
	{
		// Integer Random.Range excludes max, so CatchCoin(1, 5) awards 1 to 4 coins, and equal
		// bounds give min.
		int ScoreNum = Random.Range(min, max);
		ChangeCoin(ScoreNum);
		
		UIManager.instance.CreateFlyCoin(ScoreNum);
		
		SoundManager.instance.PlaySound("prefab/music/Gold");
		
		PopupManager.AddPop("+" + ScoreNum.ToString(), GlobalDefine.EPopType.EPT_Coin);
	}
	
	public void CatchScore(int min, int max)
	{
		int ScoreNum = Random.Range(min, max);
		ChangeScore(ScoreNum);
		
		SoundManager.instance.PlaySound("prefab/music/AddTeam");
		
		PopupManager.AddPop("+" + ScoreNum.ToString(), GlobalDefine.EPopType.EPT_Score);
	}
	
	public void ReproducedByItem(int min, int max)
	{
		int ProduceNum = Random.Range(min, max);
		
		Snake.ReproduceFirstBody(ProduceNum);
	}

	public void CatchAI(GameObject AIObj, int ScoreNum)
	{
		ChangeScore(ScoreNum);
		SoundManager.instance.PlaySound("prefab/music/AddTeam");
		SoundManager.instance.PlayVoice(MsgType.AICollect);
					
			
		// The score above is added even when AIObj is not tracked. Only tracked objects count
		// toward the enemy total.
		int nDex = AIObjs.FindIndex(e => e == AIObj);
		if ( nDex >= 0 )
		{
			// SetFollow runs on the survivors before any refill, and SupplementAI tests the total
			// before it is decremented. Take AimEnemyNum 3 with 4 left: a catch leaves 2 alive, 4
			// > 3 spawns one, and the total drops to 3. On the next catch, 3 > 3 spawns none, so
			// the live count matches the remaining total.
			AIObjs.RemoveAt(nDex);
			//让随机移动的敌人倍数追踪
			SetFollow();			
			//补充敌人
			SupplementAI();
			
			//判断是否已经消灭所有敌人
			if(--AimEnemyTotalNum == 0)
			{
				GamePause();
				UIManager.instance.ShowOrHideUI(UIType.UIBalance,UIType.UIGame, true);
				UIBalanceMenu.instance.ShowBalanceInfo(true);
				
				// Advanced after the balance UI is shown. The next Loading transition uses the new
				// level's checkpoint config.
				++CurLevel;
				EliminateCount = 0;
				UIGame.instance.ClearHintObj();
			}
			if (UIGame.instance)
			{
				UIGame.instance.SetEnemyNum(AimEnemyTotalNum);
			}
		}
	}
	
	//剩余的几个敌人追踪
	private void SetFollow()
	{
		// Each enemy gets the cached camera as its follow target only once three or fewer remain.
		if (AIObjs.Count > 3)
		{
			return;
		}
		for( int i=0; i<AIObjs.Count; ++i )
		{
			AIObjs[i].GetComponent<Body>().SetFollow(cameraObj);
		}
	}
	
	//补充敌人
	private void SupplementAI()
	{
		// Refills up to AimEnemyNum live enemies, but only while more enemies remain to catch than
		// fit on the map at once.
		while(AIObjs.Count < AimEnemyNum && AimEnemyTotalNum > AimEnemyNum)
		{
			CreateAIObj();
		}		
	}
	
	private void CreateAIObj()
	{
		// Picks a random enemy ID from the level's list; integer Random.Range excludes the count,
		// so every index is reachable. It then resolves the enemy and avatar configs, and if any
		// lookup fails nothing is spawned.
		CheckpointConfig.SCheckPointData checkpointConfig = new CheckpointConfig.SCheckPointData();
		//获取该关卡出怪物配置
		if ( CheckpointConfig.GetInstance().GetCheckPointConfigByID(CurLevel, ref checkpointConfig) )
		{
			//随机获取一个怪物配置Id
			uint walkAiID = checkpointConfig.EnemyId[Random.Range(0, checkpointConfig.EnemyId.Count)];

			EnemyConfig.SEnemyData EnemyData = new EnemyConfig.SEnemyData();
			if ( EnemyConfig.GetInstance().GetEnemyConfigByID(walkAiID, ref EnemyData) )
			{
				if ( EnemyData.EnemyID > 0 )
				{
					AvatarConfig.SAvatarData AvatarData = new AvatarConfig.SAvatarData();

					if ( AvatarConfig.GetInstance().GetAvatarConfigByID(EnemyData.AvatarID, ref AvatarData) )
					{
						//随机建立小怪兽
						GameObject TargetObj = ResourceCache.CreateObj(AvatarData.Res, MapDataManager.GenerateRandomPosition());
						
						// Objects without a Body still go into AIObjs; only the Body setup is
						// skipped.
						if( TargetObj.GetComponent<Body>() )
						{
							TargetObj.GetComponent<Body>().AvatarID = EnemyData.AvatarID;
							TargetObj.GetComponent<Body>().IconPath = AvatarData.HeadIcon;
							
							TargetObj.GetComponent<Body>().ResetSpeed(EnemyData.Speed);
						}
			
					    AIObjs.Add(TargetObj);
					}
				}
			}
		}
	}
	
	public void ChangeGameState(GlobalDefine.GameState nextState)
	{
		// Each case checks the current state, so the same request can do different work depending
		// on where the game is.
		switch (nextState)
		{
			case GlobalDefine.GameState.EGS_Loading:
				CurState = GlobalDefine.GameState.EGS_Loading;
				this.fGhostTimer = 0f;
				CheckpointConfig.SCheckPointData checkpointData = new CheckpointConfig.SCheckPointData();
				if( CheckpointConfig.GetInstance().GetCheckPointConfigByID(CurLevel, ref checkpointData) )
				{
					fGhostInterval = checkpointData.RefreshInterval;
					fGhostRate = checkpointData.RefreshRange;
					fGhostSpeed = checkpointData.RefreshInterval;
					fGhostWarningTime = checkpointData.TipsTime;
				}
				break;
			case GlobalDefine.GameState.EGS_Playing:
				// Coming from Loading builds the level. Old obstacles, items and AI are destroyed,
				// new ones are spawned from the checkpoint config, and the snake and AI are
				// created. The state then ends as Paused through GamePause rather than Playing.
				// From Paused or Choosing the game just resumes; from any other state nothing
				// changes.
				if (CurState == GlobalDefine.GameState.EGS_Loading)
				{				
					ClearAllSceneDynamicObstack();
					ClearAllSceneDynamicItem();
					
					ReleaseAI();
					
					CreateSceneDynamicBlock();
					CreateSceneDynamicItem();
					
					CreateSnake(CurLeaderID);
					
					CreateAI();
					
					//切换场景后先Pause，当界面读取完毕再让Snake走
					GamePause();
					
				}
				else if (CurState == GlobalDefine.GameState.EGS_Paused)
				{
					CurState = GlobalDefine.GameState.EGS_Playing;
	
				}
				else if (CurState == GlobalDefine.GameState.EGS_Choosing)
				{
					CurState = GlobalDefine.GameState.EGS_Playing;
				}
				break;
			case GlobalDefine.GameState.EGS_Choosing:
				// Coming from Playing, the snake picks a direction. Coming from End, a snake that
				// still has a head also picks a direction and is revived. Either way the state
				// becomes Choosing.
				if (CurState == GlobalDefine.GameState.EGS_Playing)
				{
					Snake.ChooseDirection();
				}
				else if (CurState == GlobalDefine.GameState.EGS_End)
				{	
					if (Snake.HeadBody)
					{
						Snake.ChooseDirection();
						Snake.HeadBody.Relive();
					}
				}
				CurState = GlobalDefine.GameState.EGS_Choosing;
				break;
			case GlobalDefine.GameState.EGS_Paused:
				CurState = GlobalDefine.GameState.EGS_Paused;
				break;
			case GlobalDefine.GameState.EGS_End:
				CurState = GlobalDefine.GameState.EGS_End;
				// Levels 1 and 2 end on the balance screen with a false flag; later levels show
				// the death screen.
				if (CurLevel <= 2)
				{
					UIManager.instance.ShowOrHideUI(UIType.UIBalance,UIType.UIGame, true);
					UIBalanceMenu.instance.ShowBalanceInfo(false);
					UIGame.instance.ClearHintObj();
				}
				else
				{
					UIManager.instance.ShowOrHideUI(UIType.UIDeath,UIType.UIGame, true);
				}
				break;
				
			default:
				break;
		}
	}
	
	public GlobalDefine.GameState GetGameState()
	{
		return CurState;
	}
	
	private void LoadScene(uint MapID)
	{
		MapConfig.SMapData MapData = new MapConfig.SMapData();
		
		// An unknown MapID leaves CurGameMapID and CurSceneName unchanged and starts no load.
		if (MapConfig.GetInstance().GetMapConfigByID(MapID, ref MapData))
		{	
			CurGameMapID = MapID;
			
			CurSceneName = MapData.ResName;
			StartCoroutine(LoadScene(CurSceneName));
		}
	}
	
	private IEnumerator LoadScene(string sceneName)
	{
		loadingRate = SceneManager.LoadSceneAsync(sceneName);
		// The handle is kept in a field so Update can read its progress while this coroutine
		// waits.
		yield return loadingRate;
	}
	
	private IEnumerator UnloadScene(string sceneName)
	{
		AsyncOperation async = SceneManager.UnloadSceneAsync(sceneName);
		yield return async;       
		// Garbage is collected only after the unload has finished.
		System.GC.Collect();  
	}
	
	private void CreateSnake(uint RoleID)
	{
		if (Snake)
		{
			// The old snake is destroyed first. The new head prefab gets a SnakeController added
			// at runtime and must carry its own Body component, which becomes HeadBody.
			Destroy(Snake.gameObject);
		}
		HeroConfig.SHeroData CurHero = new HeroConfig.SHeroData();
		if (HeroConfig.GetInstance().GetHeroConfigByID(RoleID, ref CurHero))
		{
			AvatarConfig.SAvatarData CurAvatar = new AvatarConfig.SAvatarData();
			if(AvatarConfig.GetInstance().GetAvatarConfigByID(CurHero.Res, ref CurAvatar))
			{
				GameObject HeadObj = ResourceCache.CreateObj(CurAvatar.Res, Vector3.zero);
				Snake = HeadObj.AddComponent<SnakeController>();
				
				HeadObj.tag = "herobody";
				
				Snake.HeadBody = HeadObj.GetComponent<Body>();
				Snake.HeadBody.BodyType = GlobalDefine.EBodyType.EHS_Head;
				Snake.HeadBody.AvatarID = CurHero.Res;
				Snake.HeadBody.CurScale = HeadScale;
				Snake.HeadBody.Relocated(MapDataManager.GenerateRandomPositionEx(3));
				
			}
		}
	}
	
	private void CreateAI()
	{
		CheckpointConfig.SCheckPointData checkpointConfig = new CheckpointConfig.SCheckPointData();
		if (CheckpointConfig.GetInstance().GetCheckPointConfigByID(CurLevel, ref checkpointConfig))
		{
			// Max is how many enemies stay alive at once and NumEnemy how many must be caught. Max
			// enemies are spawned at the start.
			AimEnemyNum = checkpointConfig.Max;
			AimEnemyTotalNum = (int)(checkpointConfig.NumEnemy);
			
			for (uint i = 0; i < AimEnemyNum; ++i)
			{
				CreateAIObj();
			}
		}
	}
	
	private void ReleaseAI()
	{
		for (int i = 0; i < AIObjs.Count; ++i)
		{
			// Unity objects that are already destroyed test false, so only live ones are destroyed
			// before the list is emptied.
			if (AIObjs[i])
			{
				Object.Destroy(AIObjs[i]);
			}
		}
		
		AIObjs.Clear();
	}
	
	private void CreateSceneDynamicItem()
	{
		CheckpointConfig.SCheckPointData checkpointConfig = new CheckpointConfig.SCheckPointData();
		int cellX, cellY;
		if (CheckpointConfig.GetInstance().GetCheckPointConfigByID(CurLevel, ref checkpointConfig))
		{
			for (int i = 0; i < checkpointConfig.PropNum.Count; ++i)
			{
				// Spawns Num copies of each listed prop type and marks each copy's map cell as an
				// item cell.
				for (int count = 0; count < checkpointConfig.PropNum[i].Num; ++count)
				{		
					cellX = 0;
					cellY = 0;
					PropConfig.SPropData propConfig = new PropConfig.SPropData();
					PropConfig.GetInstance().GetPropConfigByID(checkpointConfig.PropNum[i].TypeID, ref propConfig);
					// A prop ID of 0 means there is no usable entry, so nothing is spawned for
					// this copy.
					if (propConfig.ID > 0)
					{
						Vector3 pos = MapDataManager.GenerateRandomPosition();
						GameObject itemObj = ResourceCache.CreateObj(propConfig.Res, pos);
						itemObj.tag = "Item";
						
						ItemFunction itemFunc = itemObj.AddComponent<ItemFunction>();
						itemFunc.ConfigID = propConfig.ID;
						itemFunc.Type = (GlobalDefine.EItemType)propConfig.Type;
						
						MapDataManager.Position2Cell(pos, out cellX, out cellY);
						
						MapData.SetMapBlock(cellX, cellY, GlobalDefine.EMapBlockType.EMBT_Item);
						
						DynamicItem.Add(itemObj);
					}
				}

			}
		}
	}
	
	public void ClearAllSceneDynamicItem()
	{
		for (int i=0; i<DynamicItem.Count; ++i)
		{
			if (DynamicItem[i])
			{
				Object.Destroy(DynamicItem[i]);
			}
		}
		
		DynamicItem.Clear();
	}
	
	private void CreateSceneDynamicBlock()
	{
		CheckpointConfig.SCheckPointData checkpointConfig = new CheckpointConfig.SCheckPointData();
		int cellX, cellY;
		if (CheckpointConfig.GetInstance().GetCheckPointConfigByID(CurLevel, ref checkpointConfig))
		{
			// This local MapData is the map config and shadows the field; this.MapData below is
			// the block grid being marked. Obstacle types are drawn at random from the map's
			// Obstacle list.
			MapConfig.SMapData MapData = new MapConfig.SMapData();
			if (MapConfig.GetInstance().GetMapConfigByID(CurGameMapID, ref MapData))
			{
				for(uint i=0; i< checkpointConfig.NumObstack; ++i)
				{
					cellX = 0;
					cellY = 0;
					uint obstackID = MapData.Obstacle[Random.Range(0, MapData.Obstacle.Count)];
					ObstacleConfig.SObstacleData Obstack = new ObstacleConfig.SObstacleData();
					if( ObstacleConfig.GetInstance().GetObstacleConfigByID(obstackID, ref Obstack) )
					{
						Vector3 pos = MapDataManager.GenerateRandomPosition();
						GameObject blockObj = ResourceCache.CreateObj(Obstack.Res, pos);
						blockObj.tag = "block";
						MapDataManager.Position2Cell(pos, out cellX, out cellY); 
						this.MapData.SetMapBlock(cellX, cellY, GlobalDefine.EMapBlockType.EMBT_DynamicBlock);
						
						DynamicObstack.Add(blockObj);
					}					
				}
			}
		}
	}
	
	public void ClearAllSceneDynamicObstack()
	{
		for (int i=0; i<DynamicObstack.Count; ++i)
		{
			if (DynamicObstack[i])
			{
				// Each tracked obstacle's cell is set back to Normal before the object is
				// destroyed, and then the list is emptied.
				RemoveSceneDynamicObstack(DynamicObstack[i]);
			}
		}
		
		DynamicObstack.Clear();	
	}
	
	public void RemoveSceneDynamicObstack(GameObject obj)
	{
		int cellX, cellY;
		// The cell is derived from the object's current position, so the object must still sit
		// where it was placed for the right cell to be cleared.
		MapDataManager.Position2Cell(obj.transform.position, out cellX, out cellY); 
		MapData.SetMapBlock(cellX, cellY, GlobalDefine.EMapBlockType.EMBT_Normal);//刷新地图阻挡数据
		
		Object.Destroy(obj);
	}
	
	public int GetEliminated()
	{
		SoundManager.instance.PlaySound("prefab/music/Three");
		SoundManager.instance.PlayVoice(MsgType.Eliminate);
		
		// The count is incremented first, so the first clear of a chain scores from a count of 1.
		int ele = CalEliminateScore(++EliminateCount);
		// With the defaults, successive calls score 50, 75 and 100 until ResetEliminatedCount
		// zeroes the chain. The returned value is the score just added.
		ChangeScore(ele);
		return ele;
	}
	
	public int GetEliminatedCount()
	{
		return EliminateCount;
	}
	
	public void ResetEliminatedCount()
	{
		EliminateCount = 0;
	}
	
	void Update()
	{
		// Only Playing advances ghosts and popups. Choosing still updates the snake, and other
		// states do nothing here.
		if (CurState == GlobalDefine.GameState.EGS_Playing)
		{
			if (Snake)
			{
				Snake.ActiveUpdate();
			}
			
			TryMakeGhost();
			
			PopupManager.Update();
		}
		else if (CurState == GlobalDefine.GameState.EGS_Loading)
		{
			if (loadingRate != null)
			{
				UIManager.instance.UILoading.GetComponent<UILoadingMenu>().ShowProgress(loadingRate.progress);
			}
			
			// Swaps the loading UI for the free-death UI and then builds the level. Nulling
			// loadingRate makes any later Loading wait for a new load.
			if (loadingRate != null && loadingRate.isDone)
			{
				UIManager.instance.ShowFreeDieInfo();
				
				UIManager.instance.ShowOrHideUI(UIType.UIFreeDeath, UIType.UILoading, true);
				
				ChangeGameState(GlobalDefine.GameState.EGS_Playing);
				
				loadingRate = null;
			}

		}
		else if (CurState == GlobalDefine.GameState.EGS_Choosing)
		{
			if (Snake)
			{
				Snake.ActiveUpdate();
			}
		}
	}
	
	public void CheckMouseClick()
	{
		//响应鼠标左键点击
		if (Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// On left click, a raycast of up to 100 units kills any Body it hits. On right click,
			// the collision lines are drawn.
			if (Physics.Raycast(ray, out hit, 100f))
			{
				if (hit.collider.gameObject.GetComponent<Body>())
				{
					hit.collider.gameObject.GetComponent<Body>().ChangeState(GlobalDefine.EBodyState.EHS_Dead, GlobalDefine.EStateChangeReason.ESCR_None);
				}
			}
		}
		else if(Input.GetMouseButtonUp(1))
		{
			MapDataManager.DrawCollisionLine();
		}
	}
	
	
	private void TryMakeGhost()
	{
		fGhostTimer += Time.deltaTime;
		
		// Makes one roll per interval, and the timer resets whether or not a ghost appears. With a
		// 5 s interval and a rate of 0.5, a ghost appears on average once every 10 s of play.
		if (fGhostTimer > fGhostInterval)
		{
			float rate = Random.Range(0f, 1f);
			if (rate < fGhostRate)
			{
				MakeGhost();
			}
			
			fGhostTimer = 0f;
		}
	}
	
	private void MakeGhost()
	{
		// Picks one of four sides. The ghost starts 6 units ahead of or behind the head's next
		// position on z, or 8 units to either side on x. The warning marker sits on the same line
		// with that axis set to 0. The yaw turns the ghost's +z forward toward the head: 180 for
		// the +z side, 0 for -z, 90 for -x and -90 for +x.
		int nPos = Random.Range(0, 4);

		Vector3 warnPos = Vector3.zero;
		Vector3 ghostPos = Vector3.zero;
		Vector3 ghostAngle = Vector3.zero;
		Vector3 warnAngle = Vector3.zero;
		switch(nPos)
		{

			case 0:
				ghostPos.x = Snake.HeadBody.nextPos.x;
				ghostPos.y = 0;
				ghostPos.z = Snake.HeadBody.nextPos.z + 6;
				
				warnPos = ghostPos;
				warnPos.z = 0f;
				
				ghostAngle.y = 180f;
				
				warnAngle.y = 0;
				break;
			case 1:
				ghostPos.x = Snake.HeadBody.nextPos.x;
				ghostPos.y = 0;
				ghostPos.z = Snake.HeadBody.nextPos.z - 6;
				
				warnPos = ghostPos;
				warnPos.z = 0f;

				warnAngle.y = 180;
				break;
			case 2:
				ghostPos.x = Snake.HeadBody.nextPos.x - 8;
				ghostPos.y = 0;
				ghostPos.z = Snake.HeadBody.nextPos.z;
				
				warnPos = ghostPos;
				warnPos.x = 0f;

				ghostAngle.y = 90f;
				warnAngle.y = -90;
				break;
			case 3:
				ghostPos.x = Snake.HeadBody.nextPos.x + 8;
				ghostPos.y = 0f;
				ghostPos.z = Snake.HeadBody.nextPos.z;
				
				warnPos = ghostPos;
				warnPos.x = 0;

				ghostAngle.y = -90;
				warnAngle.y = 90f;
				break;
			default:
				break;
		}

		GameObject warnObj = ResourceCache.CreateObj("prefab/effect/effect_jinggao", warnPos);
		SoundManager.instance.PlayVoice(MsgType.GhostWarn);
		warnObj.transform.Rotate(warnAngle);
		StartCoroutine(CreateGhost(ghostPos, ghostAngle));
	}
	
	private IEnumerator CreateGhost(Vector3 pos, Vector3 roteAngle)
	{
		yield return new WaitForSeconds(fGhostWarningTime);
		
		// Waits out the warning first and spawns only if the game is still Playing, so a pause
		// during the warning drops this ghost.
		if (CurState == GlobalDefine.GameState.EGS_Playing)
		{
			GameObject ghostObj = ResourceCache.CreateObj("prefab/item/item_rongyanjuren", pos);
			ghostObj.transform.Rotate(roteAngle);
		}
	}
}
