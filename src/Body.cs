/*
 * Moves one grid-walking actor, which is a snake head, a snake body segment or a roaming enemy, by
 * interpolating from prePos to nextPos over fCellTime seconds and then picking the next cell. The
 * head and enemies pick that cell from NextDirection and the collision grid in MapDataManager.
 * Body segments take consecutive entries of the snake's MovePathNodes, which the head extends with
 * each new target cell. ChangeState applies visual state changes, while NextState lets a timer or
 * other code request a change that Update applies on its next frame. Enemies also place a hint
 * icon on an ellipse around the screen centre, pointing toward themselves, once SetFollow has
 * created it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Body : MonoBehaviour
{
    #region 成员变量
    //皮肤Id
    [HideInInspector]
    public uint AvatarID = 0;
    //没有切换状态时尽量不要用NextState去修改状态，建议通过调用ChangeState方法进行赋值
    //当前状态
    public GlobalDefine.EBodyState CurState;
    //下一个状态(当前状态处理完成之后就会处理此状态)
    public GlobalDefine.EBodyState NextState;

    //身体部分类型：Head，Body
    public GlobalDefine.EBodyType BodyType;

    //正在走的方向
    public GlobalDefine.Direction CurDirection;
    //下一步应该走的方向
    public GlobalDefine.Direction NextDirection;

    /// <summary>
    /// CurBodyIndex picks the path entry a body segment walks toward (nextPos =
    /// MovePathNodes[CurBodyIndex], prePos the entry after it); while it differs from AimBodyIndex
    /// the segment moves at moveScale 2 to catch up.
    /// </summary>
    public int CurBodyIndex = 1;
    public int AimBodyIndex = 1;

    //已经移动的时间
    public float fMovedTime = 0f;

    Transform HookTrans;
    Transform HUDHookTrans;

    GameObject RunningEffect;
    GameObject DeadEffect;
    GameObject InvincibleEffect;
    GameObject SpeedLineEffect;
    
    Animator animator;

    public string IconPath = string.Empty;//人物图标路径

    /// <summary>
    /// Enemies wait a random time between ActiveRoundMin and ActiveRoundMax seconds, held in
    /// ActiveCountdown, before trying a random turn at a cell boundary.
    /// </summary>
    public float ActiveRoundMin = 3f;
    public float ActiveRoundMax = 7f;
    float ActiveCountdown = 5f;

    /// <summary>
    /// Only 1 or 2 in this class: 2 while a body segment catches up with AimBodyIndex.
    /// </summary>
    int moveScale = 1;              //移速倍数相关

    public float moveSpeed = 1f;
    /// <summary>
    /// Seconds to cross one cell, 1 / (moveSpeed * moveScale); speed 4 at scale 2 gives 0.125 s.
    /// </summary>
    float fCellTime = 1f;

    /// <summary>
    /// Animator rate per unit of move speed: speed 4 plays animations at 2x.
    /// </summary>
    float Speed2AimRate = 0.5f;

    /// <summary>
    /// A positive DeathDelay arms a countdown in Update; CurfCoutdown2Death accumulates toward it,
    /// and both reset to 0 when the dead state is requested.
    /// </summary>
    float CurfCoutdown2Death = 0;
    float DeathDelay = 0f;

    /// <summary>
    /// Stops Impacted from starting a second shield countdown while Change2Normal is still pending.
    /// </summary>
    bool bChangingInvicible = false;

    public Vector3 prePos;
    public Vector3 nextPos;

    int CurX;
    int CurZ;

    int NextX;
    int NextZ;

    //缩放因子
    public float CurScale = 1f;

    /// <summary>
    /// True while this object's renderer is on screen; UpdateFollow hides the hint icon then.
    /// </summary>
    bool bShowHintUI = false;

    /// <summary>
    /// _img is the rotated child of the hint icon; a and b are the ellipse half-widths, 50 less
    /// than half the screen size.
    /// </summary>
    RectTransform _img = null;
    GameObject cameraObject;
    float a;
    float b;
    float angle;
    float rayAngle;
    GameObject hintIconObj;
    #endregion
    void Start()
    {
        transform.localScale = new Vector3(CurScale, CurScale, CurScale);
        // The prefab needs a child named root, because HUD is looked up under it without a null
        // check; HUD itself is optional and is shown only on the head.
        HookTrans = gameObject.transform.Find("root");
        HUDHookTrans = HookTrans.Find("HUD");
        if (HUDHookTrans)
        {
            if (BodyType == GlobalDefine.EBodyType.EHS_Head)
                HUDHookTrans.gameObject.SetActive(true);
            else
                HUDHookTrans.gameObject.SetActive(false);
        }
        fCellTime = 1f / (moveSpeed * moveScale);
        
        animator = gameObject.GetComponent<Animator>();
        animator.speed = moveSpeed * moveScale * Speed2AimRate;

        // A speed above 5 adds SpeedLineEffect; ResetSpeed later adds or removes it using the same
        // threshold.
        if (moveSpeed > 5f && !SpeedLineEffect && HookTrans)
        {
            SpeedLineEffect = ResourceCache.CreateObj("prefab/effect/effect_suduxian", Vector3.zero, HookTrans);
        }

        // Applies whatever state was assigned to NextState before Start.
        ChangeState(NextState);

        if (BodyType == GlobalDefine.EBodyType.EHS_Enemy)
        {
            tag = "aihero";
            ActiveCountdown = UnityEngine.Random.Range(ActiveRoundMin, ActiveRoundMax);
            // Range(0, 4) with ints excludes 4, so any of the four real Direction values is picked.
            CurDirection = (GlobalDefine.Direction)(UnityEngine.Random.Range(0, 4));
            NextDirection = CurDirection;

            // Picks the first target cell from the random direction, turning at once if that cell
            // is blocked.
            RecalLocationInfo();
        }

        // Integer division: a width of 1280 gives a = 590.
        a = Screen.width / 2 - 50;
        b = Screen.height / 2 - 50;
    }

    //新的速度传进来
    public void ResetSpeed(float fNewSpeed, bool isRelated2Head = false)
    {
        moveSpeed = fNewSpeed;
        if (!isRelated2Head)
        {
            // Rescales the elapsed time so the step keeps the same fraction done. With a 0.5 s
            // cell and 0.25 s moved, doubling the speed gives a 0.25 s cell and 0.125 s moved,
            // still 50%.
            float fOldCellTime = fCellTime;
            fCellTime = 1f / (moveSpeed * moveScale);
            fMovedTime = fMovedTime / fOldCellTime * fCellTime;
        }
        //直接使用与头部相同的时间戳
        else
        {
            fCellTime = 1f / (moveSpeed * moveScale);
            // Copying the head's elapsed time keeps this segment's steps in lockstep with the
            // head.
            fMovedTime = GameManager.instance.Snake.HeadBody.fMovedTime;
        }


        if (animator)
        {
            animator.speed = moveSpeed * Speed2AimRate;
        }

        if(fNewSpeed > 5f)
        {
            if (!SpeedLineEffect && HookTrans)
            {
                SpeedLineEffect = ResourceCache.CreateObj("prefab/effect/effect_suduxian", Vector3.zero, HookTrans);
            }
        }
        else
        {
            Destroy(SpeedLineEffect);
        }
    }

    //重新定位到某个位置，并重刷方面（复活的时候需要，不能刷新delta值）
    public void Relocated(Vector3 newPOS)
    {
        transform.position = newPOS;
        MapDataManager.Position2Cell(transform.position, out CurX, out CurZ);
        RecalLocationInfo();
    }

    /// <summary>
    /// Dropping back to scale 1 takes the head's elapsed time and resyncs with it; switching to 2
    /// rescales the elapsed time as ResetSpeed does.
    /// </summary>
    void ChangeMoveScale(int scale)
    {
        if(scale != moveScale)
        {
            moveScale = scale;
            float fOldCellTime = fCellTime;
            fCellTime = 1f / (moveSpeed * moveScale);
            if(scale == 1)
            {
                fMovedTime = GameManager.instance.Snake.HeadBody.fMovedTime;
            }
            else
            {
                fMovedTime = fMovedTime / fOldCellTime * fCellTime;
            }
        }
    }

    //不需要循环里面判断它们的距离，而是可以等它们下一次走动的时候纠错
    public void ForceReDirection(GlobalDefine.Direction nextDirection, Vector3 nextPos, int nextX, int nextZ)
    {
        // Only the head can be redirected mid-step. prePos and fMovedTime stay as they are, so the
        // rest of the interpolation bends toward the new target cell.
        if (BodyType == GlobalDefine.EBodyType.EHS_Head)
        {
            NextDirection = nextDirection;
            this.nextPos = nextPos;
            transform.forward = nextPos - prePos;

            NextX = nextX;
            NextZ = nextZ;
        }
    }

    #region 更新
    void Update()
    {
        if (GameManager.instance && GameManager.instance.CanMove())
        {
            fMovedTime += Time.deltaTime;
            // t is the fraction of the step done. Vector3.Lerp clamps it to 1, so once past the
            // end the object rests exactly on nextPos.
            float t = fMovedTime / fCellTime;

            transform.position = Vector3.Lerp(prePos, nextPos, t);

            if(BodyType == GlobalDefine.EBodyType.EHS_Enemy)
            {
                ActiveCountdown -= Time.deltaTime;
            }

            // The step completes on the first frame past full time, when the position equals
            // nextPos, so the recalculation reads that exact cell.
            if (t > 1f)
            {
                // The head and enemies derive the next cell from direction and map; body segments
                // read it from the snake's path.
                if(BodyType == GlobalDefine.EBodyType.EHS_Enemy || BodyType == GlobalDefine.EBodyType.EHS_Head)
                    RecalLocationInfo();
                else
                    RecalWithIndex();

                if (BodyType == GlobalDefine.EBodyType.EHS_Enemy)
                {
                    ActiveCountdown -= Time.deltaTime;
                    // When the countdown runs out, the enemy tries a random turn from its current
                    // cell and faces the new target.
                    if (ActiveCountdown < 0)
                    {
                        AI_Try2ChangeDirection();
                        transform.forward = nextPos - prePos;
                    }
                }

                // Time beyond fCellTime is dropped: with a 0.25 s cell and 0.26 s elapsed, the
                // extra 0.01 s is lost.
                fMovedTime = 0;

                if(BodyType == GlobalDefine.EBodyType.EHS_Head)
                {
                    // The head records each new target cell so that segments and CheckIfImpactBody
                    // can follow the trail.
                    GameManager.instance.Snake.AddPathNode(nextPos);
                }
            }
        }

        // Set by SetDelay2Dead. The dead state is requested here, and the check below applies it
        // in the same frame.
        if(DeathDelay > 0f)
        {
            CurfCoutdown2Death += Time.deltaTime;

            if(CurfCoutdown2Death >= DeathDelay)
            {
                NextState = GlobalDefine.EBodyState.EHS_Dead;
                CurfCoutdown2Death = 0;
                DeathDelay = 0;
            }
        }

        if (CurState != NextState)
            ChangeState(NextState);

        // _img is set only by SetFollow and cleared by WasCatched, so this runs only for enemies
        // that have a hint icon.
        if (_img != null && BodyType == GlobalDefine.EBodyType.EHS_Enemy)
        {
            UpdateFollow();
        }
    }
    /// <summary>
    /// Moves the icon's container on an ellipse of half-widths a and b, in the direction of this
    /// enemy from the snake measured against the camera's forward.
    /// </summary>
    private void UpdateFollow()
    {
        if (!GameManager.instance.CanMove())
        {
            return;
        }
        if (bShowHintUI)
        {
            _img.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _img.transform.parent.gameObject.SetActive(true);
        }

        // Only the horizontal direction from the snake to this enemy is used.
        Vector3 distance = this.transform.position - GameManager.instance.Snake.transform.position;

        distance.y = 0;
        distance = distance.normalized;

        angle = Vector3.Dot(distance, cameraObject.transform.forward);

        Vector3 crossResult = Vector3.Cross(distance, cameraObject.transform.forward);

        // Clamping keeps Mathf.Acos from returning NaN when rounding pushes the dot product past
        // ±1.
        if (angle > 1)
        {
            angle = 1;
        }
        if (angle < -1)
        {
            angle = -1;
        }
        angle = Mathf.Acos(angle) * Mathf.Rad2Deg;

        // crossResult.y tells which side of the camera's forward the enemy is on and gives the
        // angle its sign; the 10 degree offset is added on both sides.
        _img.rotation = Quaternion.Euler(new Vector3(0, 0, 10 + angle * ((crossResult.y > 0) ? 1 : -1)));
        Vector3 pos = Vector3.zero;

        // Straight ahead (0) puts the icon at the top of the ellipse and straight behind (180) at
        // the bottom, the two cases where slope k below would be infinite.
        if (angle == 0)
        {
            pos = new Vector3(0, b, 0);
        }
        else if (angle == 180)
        {
            pos = new Vector3(0, -b, 0);
        }
        else
        {
            // Intersects the ray y = k*x with the ellipse x²/a² + y²/b² = 1, giving x = ab /
            // sqrt(b² + a²k²). At angle 90, k = 0 and x = a, so the icon sits on a side edge, on
            // the left when crossResult.y > 0.
            rayAngle = 90 - angle;
            float k = Mathf.Tan(Mathf.Deg2Rad * rayAngle);
            pos.x = (a * b) * Mathf.Sqrt(1f / (b * b + a * a * k * k));
            pos.y = k * pos.x;
            pos.z = 0;
            if (crossResult.y > 0)
            {
                pos.x = pos.x * -1;
            }
        }
        _img.transform.parent.localPosition = pos;
    }
    /// <summary>
    /// Does nothing if an icon named after the last segment of IconPath already exists. After
    /// creation IconPath keeps only that segment (icons/x becomes x); LastIndexOf then returns -1,
    /// so the check compares against the whole string.
    /// </summary>
    public void SetFollow(GameObject cameraObj)
    {
        if (hintIconObj != null && hintIconObj.name == IconPath.Substring(IconPath.LastIndexOf("/") + 1))
        {
            return;
        }
       
        hintIconObj = ResourceCache.CreateObj(IconPath, Vector3.zero, UIGame.instance.GetHintParentObj().transform);
        IconPath = IconPath.Substring(IconPath.LastIndexOf("/") + 1);
        hintIconObj.name = IconPath;
        hintIconObj.transform.localScale = Vector3.one;
        // The icon prefab must contain this child with a RectTransform; UpdateFollow rotates the
        // child and moves its parent.
        _img = hintIconObj.transform.Find("renwu_jiaotou").GetComponent<RectTransform>();
        cameraObject = cameraObj;
    }
    /// <summary>
    /// Visibility is recorded only while CanMove is true; during a pause the flag keeps its last
    /// value.
    /// </summary>
    void OnBecameVisible()
    {
        if (GameManager.instance.CanMove())
        {
            bShowHintUI = true;
        }
    }
    void OnBecameInvisible()
    {
        if (GameManager.instance.CanMove())
        {
            bShowHintUI = false;
        }
    }
    #endregion

    #region 状态改变操作
    /// <summary>
    /// Acts only when a shield effect exists and no countdown is pending: the effect gets 3 more
    /// seconds through its AutoDestroy, and Change2Normal runs 3 s later. Invoke finds methods by
    /// name, so renaming Change2Normal, Relive2Normal or DeleteSelf breaks these calls without a
    /// compile error.
    /// </summary>
    public void Impacted()
    {
        if(!bChangingInvicible && InvincibleEffect)
        {
            InvincibleEffect.gameObject.GetComponent<AutoDestroy>().UpdateLeftTime(3f);
            bChangingInvicible = true;
            
            ResourceCache.CreateObj("prefab/effect/effect_daojishi01", Vector3.zero, HUDHookTrans);
            Invoke("Change2Normal", 3f);
        }
    }

    void Change2Normal()
    {
        ResourceCache.CreateObj("prefab/effect/effect_zhaosui", Vector3.zero, HookTrans);
        SoundManager.instance.PlayVoice(MsgType.ShieldDestroy);
        ChangeState(GlobalDefine.EBodyState.EHS_Normal);
        bChangingInvicible = false;

    }

    void Relive2Normal()
    {
        ChangeState(GlobalDefine.EBodyState.EHS_Normal);
        bChangingInvicible = false;
    }

    /// <summary>
    /// The relive branch in ChangeState shows its effects and schedules Relive2Normal after 2.5 s.
    /// </summary>
    public void Relive()
    {
        ChangeState(GlobalDefine.EBodyState.EHS_Invincible, GlobalDefine.EStateChangeReason.ESCR_Relive);
    }

    /// <summary>
    /// Starts a new step from the current cell, taking the cell one step along NextDirection as the
    /// target. A blocked target makes an enemy turn or the head report a wall hit; otherwise the
    /// head checks whether it is running into its own trail.
    /// </summary>
    public void RecalLocationInfo()
    {
        MapDataManager.Position2Cell(transform.position, out CurX, out CurZ);

        NextX = CurX;
        NextZ = CurZ;

        // UP and DOWN change Z, LEFT and RIGHT change X; NONE leaves the target on the current
        // cell.
        if (NextDirection == GlobalDefine.Direction.UP)
            NextZ -= 1;
        else if (NextDirection == GlobalDefine.Direction.DOWN)
            NextZ += 1;
        else if (NextDirection == GlobalDefine.Direction.LEFT)
            NextX -= 1;
        else if (NextDirection == GlobalDefine.Direction.RIGHT)
            NextX += 1;
        CurDirection = NextDirection;
        prePos       = transform.position;
        nextPos      = MapDataManager.Cell2Position(NextX, NextZ);
        // Cells outside the grid count as blocked here.
        if(MapDataManager.IsMapCollision(nextPos))
        {
            if(BodyType == GlobalDefine.EBodyType.EHS_Enemy)
            {
                // Passing the blocked direction gives each turn attempt a 50% chance of picking
                // its opposite.
                AI_Try2ChangeDirection(NextDirection);
            }
            else if(BodyType == GlobalDefine.EBodyType.EHS_Head)
            {
                GameManager.instance.Snake.ImpactBlock();
            }
        }
        else if(BodyType == GlobalDefine.EBodyType.EHS_Head)
        {
            CheckIfImpactBody();
        }
        transform.forward = nextPos - prePos;
    }

    /// <summary>
    /// Compares the new target with path entries from index 1 up to Count - 4. With CellSize 1, the
    /// 0.1 threshold means the same cell centre; with four or fewer entries nothing is checked.
    /// </summary>
    void CheckIfImpactBody()
    {
        //距离相近（count减一为了排除蛇头部的ai,再把头部减掉一个格子（最近一次））
        for (int n = 1; n < GameManager.instance.Snake.MovePathNodes.Count - 3; n++)
        {
            if ((nextPos - GameManager.instance.Snake.MovePathNodes[n]).magnitude < 0.1f)
            {
                GameManager.instance.Snake.ImpactSelf();
                break;
            }
        }
    }

    /// <summary>
    /// Each attempt flips a coin. Heads with a known PreBlockDir takes its opposite; otherwise a
    /// random direction is drawn and stored in PreBlockDir, so a later heads reverses that draw.
    /// For example, if blocked UP, heads gives DOWN, while tails may draw LEFT, after which heads
    /// gives RIGHT. Attempts repeat while the target cell is blocked.
    /// </summary>
    public void AI_Try2ChangeDirection(GlobalDefine.Direction PreBlockDir = GlobalDefine.Direction.NONE)
    {
        int tempX = CurX;
        int tempZ = CurZ;
        int count = 0;
        do
        {
            int roll = UnityEngine.Random.Range(0, 2);
            if(roll == 0 && 
               PreBlockDir != GlobalDefine.Direction.NONE)
            {
                if(PreBlockDir == GlobalDefine.Direction.LEFT)
                    NextDirection = GlobalDefine.Direction.RIGHT;                
                else if(PreBlockDir == GlobalDefine.Direction.RIGHT)
                    NextDirection = GlobalDefine.Direction.LEFT;                
                else if(PreBlockDir == GlobalDefine.Direction.UP)
                    NextDirection = GlobalDefine.Direction.DOWN;                
                else if(PreBlockDir == GlobalDefine.Direction.DOWN)
                    NextDirection = GlobalDefine.Direction.UP;
            }
            else
            {
                NextDirection = (GlobalDefine.Direction)UnityEngine.Random.Range(0, 4);
                PreBlockDir = NextDirection;
            }

            
            tempX = CurX;
            tempZ = CurZ;
            switch(NextDirection)
            {
                case GlobalDefine.Direction.UP:
                    tempZ -= 1;
                    break;
                case GlobalDefine.Direction.DOWN:
                    tempZ += 1;
                    break;
                case GlobalDefine.Direction.LEFT:
                    tempX -= 1;
                    break;
                case GlobalDefine.Direction.RIGHT:
                    tempX += 1;
                    break;
            }
            
            //防止死循环用
            count++;
            // After 11 blocked attempts the enemy is moved to a random free cell instead.
            // Relocated already sets the new target, so the assignment after the loop is skipped.
            if (count > 10)
            {
                Relocated(MapDataManager.GenerateRandomPosition());
                MapDataManager.Position2Cell(transform.position, out CurX, out CurZ);
                break;
            }
        }
        while (MapDataManager.IsMapCollision2D(tempX, tempZ));

        if(count <= 10)
        {
            NextX = tempX;
            NextZ = tempZ;

            nextPos = MapDataManager.Cell2Position(tempX, tempZ);
        }

        CurDirection = NextDirection;
        // A fresh countdown starts after every turn attempt.
        ActiveCountdown = UnityEngine.Random.Range(ActiveRoundMin, ActiveRoundMax);
    }

    /// <summary>
    /// Turns an enemy into a snake body segment. ResetSpeed rescales its timing, fMovedTime is then
    /// overwritten with the given time point, and the hint icon is destroyed so UpdateFollow stops.
    /// </summary>
    public void WasCatched(float fNewSpeed, float newTimePoint)
    {
        BodyType    = GlobalDefine.EBodyType.EHS_Body;
        tag         = "herobody";

        ResetSpeed(fNewSpeed);

        fMovedTime  = newTimePoint;

        bShowHintUI = true;

        if (_img != null)
        {
            Destroy(_img.transform.parent.gameObject);
        }
        _img = null;
    }

    public void WasEliminated()
    {
        ChangeState(GlobalDefine.EBodyState.EHS_Eliminate);
    }

    public void UpdateIndex(int CurIndex, int AimIndex)
    {
        CurBodyIndex = CurIndex;
        AimBodyIndex = AimIndex;

        RecalWithIndex();
    }

    /// <summary>
    /// Finds the first path entry from index 1 whose cell matches this object's cell and returns
    /// the index before it; standing on entry 3 gives 2. With no match it returns 0.
    /// </summary>
    int CalCurIndex()
    {
        int nextIndex = -1;
        for (int i = 1; i < GameManager.instance.Snake.MovePathNodes.Count; i++)
        {
            Vector3 PathPos = GameManager.instance.Snake.MovePathNodes[i];
            int X = 0;
            int Z = 0;
            int CX = 0;
            int CZ = 0;
            MapDataManager.Position2Cell(PathPos, out X, out Z);
            MapDataManager.Position2Cell(transform.position, out CX, out CZ);
            if(X == CX &&
               Z == CZ)
            {
                nextIndex = i-1;
                break;
            }
        }
        if(nextIndex == -1)
        {
            return 0;
        }
        return nextIndex;
    }

    /// <summary>
    /// Re-syncs CurBodyIndex from the actual position only while catching up. If no entry exists
    /// after CurBodyIndex, prePos and nextPos keep their old values.
    /// </summary>
    public void RecalWithIndex()
    {
        if (CurBodyIndex != AimBodyIndex)
        {
            CurBodyIndex = CalCurIndex();
        }

        if (CurBodyIndex + 1 < GameManager.instance.Snake.MovePathNodes.Count)
        {
            if (AimBodyIndex != CurBodyIndex)
            {
                ChangeMoveScale(2);
            }
            else
            {
                ChangeMoveScale(1);
            }

            // The segment walks from entry CurBodyIndex + 1 to entry CurBodyIndex.
            prePos         = GameManager.instance.Snake.MovePathNodes[CurBodyIndex + 1];
            nextPos        = GameManager.instance.Snake.MovePathNodes[CurBodyIndex];

            MapDataManager.Position2Cell(prePos, out CurX, out CurZ);
            MapDataManager.Position2Cell(nextPos, out NextX, out NextZ);
            transform.forward = nextPos - prePos;
        }
    }

    /// <summary>
    /// Each handled state writes both CurState and NextState, so Update does not apply it again;
    /// unhandled states change nothing. The reason matters only for invincibility: an item replaces
    /// any shield effect, and a relive returns to normal after 2.5 s.
    /// </summary>
    public void ChangeState(GlobalDefine.EBodyState nextState, GlobalDefine.EStateChangeReason reasonType = GlobalDefine.EStateChangeReason.ESCR_None)
    {
        switch (nextState)
        {
            case GlobalDefine.EBodyState.EHS_Normal:
                CurState  = nextState;
                NextState = CurState;

                if (HookTrans && !RunningEffect)
                {
                    RunningEffect = ResourceCache.CreateObj("prefab/effect/effect_pao01", Vector3.zero, HookTrans);
                }
                if(animator)
                {
                    animator.Play("move");
                }
                break;
            case GlobalDefine.EBodyState.EHS_Dead:
                CurState    = nextState;
                NextState   = CurState;

                if (RunningEffect)
                {
                    Destroy(RunningEffect);
                    RunningEffect = null;
                }
                if (HookTrans)
                {
                    DeadEffect = ResourceCache.CreateObj("prefab/effect/effect_posui01", Vector3.zero, HookTrans);
                }
                if (animator)
                {
                    animator.Play("idle");
                }
                // Dead and eliminated objects destroy themselves 0.3 s later through DeleteSelf.
                Invoke("DeleteSelf", 0.3f);
                break;
            case GlobalDefine.EBodyState.EHS_Eliminate:
                CurState  = nextState;
                NextState = CurState;

                if (HookTrans)
                {
                    DeadEffect = ResourceCache.CreateObj("prefab/effect/effect_xiaochu", Vector3.zero, HookTrans);
                }
                Invoke("DeleteSelf", 0.3f);
                break;
            case GlobalDefine.EBodyState.EHS_Invincible:
                CurState  = nextState;
                NextState = CurState;

                if (reasonType == GlobalDefine.EStateChangeReason.ESCR_Item)
                {
                    if (InvincibleEffect)
                    {
                        Destroy(InvincibleEffect);
                        InvincibleEffect = null;
                    }

                    if (HookTrans)
                    {
                        InvincibleEffect = ResourceCache.CreateObj("prefab/effect/effect_zhao", Vector3.zero, HookTrans);
                    }
                }
                else if (reasonType == GlobalDefine.EStateChangeReason.ESCR_Relive)
                {
                    ResourceCache.CreateObj("prefab/effect/effect_daojishi01", Vector3.zero, HUDHookTrans);
                    ResourceCache.CreateObj("prefab/effect/effect_fuhuo", Vector3.zero, HookTrans);
                    Invoke("Relive2Normal", 2.5f);
                }
                break;
            default:
                break;
        }
    }

    void DeleteSelf()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// With moveSpeed 0, fCellTime becomes positive infinity, so t stays 0 and the object holds at
    /// prePos until the delay ends and the dead state is applied.
    /// </summary>
    public void SetDelay2Dead(float delaySeconds)
    {
        moveSpeed = 0f;
        moveScale = 1;
        fCellTime = 1f / (moveSpeed * moveScale);
        DeathDelay = delaySeconds;
    }

    /// <summary>
    /// Each popup prefab must have a Text component at the child path used; the popup is parented
    /// to HUDHookTrans.
    /// </summary>
    public void CreateScorePopup(string text)
    {
        GameObject popup = ResourceCache.CreateObj("prefab/effect/effect_popup", Vector3.zero, HUDHookTrans);
        popup.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = text;
    }
    public void CreateCoinPopup(string text)
    {
        GameObject popup = ResourceCache.CreateObj("prefab/effect/effect_popup_jinbi", Vector3.zero, HUDHookTrans);
        popup.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = text;
    }
    public void CreateEliminatePopup(string text)
    {
        GameObject popup = ResourceCache.CreateObj("prefab/effect/effect_lianxuxiaochu", Vector3.zero, HUDHookTrans);
        popup.transform.Find("lianxuxiaochu/shuzi").GetComponent<UnityEngine.UI.Text>().text = text;
    }
    #endregion
}
