/*
 * Drives the player's snake: this component sits on the head object and keeps a list of Body
 * components, with its own Body first. GameManager calls ActiveUpdate to read keys, and
 * OnTriggerEnter sends collisions to CatchNode, GotItem or ImpactBlock. A caught body is inserted
 * right behind the head and the chain is renumbered. Speed is then rescaled by chain length, and
 * three matching bodies behind the head are removed. In the choosing state, ChooseDirection shows
 * arrows beside the head, and either a key press or a three-second timer returns the game to
 * playing.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SnakeController : MonoBehaviour
{

    /// <summary>
    /// Gives the current and next direction, the position, the state and the moved time for
    /// direction choice, collisions and catching; it is assigned from outside, not in Start.
    /// </summary>
    public Body HeadBody;
    GameObject LeftArrowObj;
    GameObject RightArrowObj;

    /// <summary>
    /// Seconds between deaths of successive bodies in Fail2Death; with 0.15 the body at index 3
    /// dies after 0.45 seconds and the head dies at once.
    /// </summary>
    public float DeathClip = 0.15f;

    /// <summary>
    /// Starts at 2.5 until UpdateHeroSpeed replaces it with the configured value for the current
    /// chain length.
    /// </summary>
    private float HeroSpeed = 2.5f;     //身体移动速度
    /// <summary>
    /// Newest position is at index 0; AddPathNode keeps the list at most BodyNodes.Count + 2 long.
    /// </summary>
    public List<Vector3> MovePathNodes = new List<Vector3>();     //身体移动路线上节点的位置（每个格子一个，包括格子中央和边界）

    /// <summary>
    /// Index 0 is this object's own Body from Start; caught bodies are inserted at index 1, so the
    /// order runs from the newest catch to the oldest.
    /// </summary>
    List<Body> BodyNodes = new List<Body>();                //身体list，第1个是head的Body



    // Use this for initialization
    void Start()
    {
        //初始化摄像机
        Camera.main.GetComponent<CameraFollow>().BindHead(gameObject);


        //初始化身体
        BodyNodes.Clear();
        gameObject.GetComponent<Body>().ResetSpeed(HeroSpeed);
        BodyNodes.Add(gameObject.GetComponent<Body>());
    }


    //由GameManager来update
    public void ActiveUpdate()
    {
        //键盘操作方向
        MoveDirection();

    }

    /// <summary>
    /// For example, with three bodies the list is capped at five positions, and the oldest are
    /// dropped after each insert; GetRange builds a new list, so MovePathNodes is replaced rather
    /// than trimmed in place.
    /// </summary>
    public void AddPathNode(Vector3 NewPos)
    {

        //为每个身体节点在path头添加一个新的节点
        MovePathNodes.Insert(0, NewPos);
        //如果path超过了这个数量，需要去掉尾部的，防止数量无限增加
        if (MovePathNodes.Count > BodyNodes.Count + 2)
        {

            MovePathNodes = MovePathNodes.GetRange(0, BodyNodes.Count + 2);
        }
    }

    public float GetHeroSpeed()
    {
        return HeroSpeed;
    }

    /// <summary>
    /// Places one arrow on each cell beside the head, across its direction of travel; tempX1/Z1
    /// gets the left arrow and tempX2/Z2 the right. For example, moving LEFT at cell (5,7) puts the
    /// left arrow at (5,8) and the right arrow, turned 180 degrees, at (5,6).
    /// </summary>
    public void ChooseDirection()
    {
        //场景上起一个箭头特效.....
        if (HeadBody)
        {
            Vector3 posLeft = Vector3.zero;
            Vector3 roateLeft = Vector3.zero;

            Vector3 posRight = Vector3.zero;
            Vector3 roateRight = Vector3.zero;
            int locationX = 0; int locationZ = 0;

            int tempX1 = 0, tempZ1 = 0;
            int tempX2 = 0, tempZ2 = 0;
            // World position is turned into grid cell coordinates so the neighbouring cells can be
            // found by adding or subtracting one.
            MapDataManager.Position2Cell(HeadBody.gameObject.transform.position, out locationX, out locationZ);
            if (HeadBody.CurDirection == GlobalDefine.Direction.LEFT)
            {
                tempX1 = locationX;
                tempZ1 = locationZ + 1;
                tempX2 = locationX;
                tempZ2 = locationZ - 1;
                roateRight.y = 180f;
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.RIGHT)
            {
                tempX1 = locationX;
                tempZ1 = locationZ - 1;
                roateLeft.y = 180f;
                tempX2 = locationX;
                tempZ2 = locationZ + 1;
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.UP)
            {
                tempX1 = locationX - 1;
                tempZ1 = locationZ;
                roateLeft.y = 90f;
                tempX2 = locationX + 1;
                tempZ2 = locationZ;
                roateRight.y = -90f;
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.DOWN)
            {
                tempX1 = locationX + 1;
                tempZ1 = locationZ;
                roateLeft.y = -90f;
                tempX2 = locationX - 1;
                tempZ2 = locationZ;
                roateRight.y = 90f;
            }
            posLeft = MapDataManager.Cell2Position(tempX1, tempZ1);
            posRight = MapDataManager.Cell2Position(tempX2, tempZ2);

            // Arrows from an earlier call are destroyed first, so calling this again never leaves
            // stale arrows.
            if (LeftArrowObj)
            {
                Destroy(LeftArrowObj);
            }
            if (RightArrowObj)
            {
                Destroy(RightArrowObj);
            }
            LeftArrowObj = ResourceCache.CreateObj("prefab/effect/effect_fangxiang01", posLeft);
            LeftArrowObj.transform.Rotate(roateLeft);
            RightArrowObj = ResourceCache.CreateObj("prefab/effect/effect_fangxiang01", posRight);
            RightArrowObj.transform.Rotate(roateRight);
        }

        // Cancelling before invoking restarts the three-second window instead of stacking timers;
        // this runs even when HeadBody is null.
        CancelInvoke("ChoosingTimeOver");
        Invoke("ChoosingTimeOver", 3.0f);
    }
    //转向时间到，继续保持原方向向前
    void ChoosingTimeOver()
    {
        // The check makes the timer do nothing if a key press already ended choosing or the state
        // moved on, so a late Invoke cannot undo another state change.
        if (GameManager.instance.GetGameState() == GlobalDefine.GameState.EGS_Choosing)
        {
            GameManager.instance.ChangeGameState(GlobalDefine.GameState.EGS_Playing);
            HeadBody.RecalLocationInfo();
        }
    }

    /// <summary>
    /// Looks up the speed by chain length and pushes it to every body only when it changed, unless
    /// bForceRefresh is set; CatchNode and Try2EliminateNodes force it because they renumber the
    /// chain.
    /// </summary>
    public void UpdateHeroSpeed( bool bForceRefresh = false)
    {
        float fNewSpeed = TeamWalkConfig.GetInstance().GetSpeedRateByTeamNum(BodyNodes.Count);
        if (fNewSpeed != HeroSpeed || bForceRefresh)
        {
            HeroSpeed = fNewSpeed;
            foreach (var body in BodyNodes)
            {
                body.ResetSpeed(HeroSpeed, true);
            }
        }
    }

    //捡到人
    public void CatchNode(GameObject another, int ScoreNum)
    {
        //可能在捡到东西的时候已经事先把合成的人设置为Health == 0，这里就不处理了
        Body otherbody = another.GetComponent<Body>();
        // Without a Body the object is not added, but the score popup, the elimination check and
        // GameManager.CatchAI still run.
        if (otherbody)
        {
            //把被捡到的人插入Snake的身体节点，一般情况下就插在所有身体节点之前
            //但是第一个身体节点是固定Health的，如果是第一个的情况下，插在第一个身体之后，使得第一个身体能永久存在
            if (BodyNodes.Count > 1)
            {
                // Both branches put the new body directly behind the head while the head is in the
                // list; on an empty list, as left by Fail2Death, Add puts it at index 0.
                BodyNodes.Insert(1, otherbody);
            }
            else
            {
                BodyNodes.Add(otherbody);
            }

            //修改前端的数量显示
            if (UIGame.instance)
            {
                UIGame.instance.SetHeroNum(BodyNodes.Count);
            }



            //开始吃人
            otherbody.WasCatched(HeroSpeed, HeadBody.fMovedTime);
            

            //重新设置所有body的index和ThisGridIndex

            for (int i = 1; i < BodyNodes.Count; i++)
            {

                // Renumbers from index 1 and skips null entries. For example, catching c into
                // [head, a, b] gives c=1, a=2, b=3.
                if (BodyNodes[i])
                {
                    BodyNodes[i].UpdateIndex(i, i);                    
                }
            }

            UpdateHeroSpeed(true);
        }
        

        PopupManager.AddPop("+" + ScoreNum.ToString(), GlobalDefine.EPopType.EPT_Score);



        // Runs after the insert, so the newly caught body counts among the three that are
        // compared.
        Try2EliminateNodes();

        GameManager.instance.CatchAI(another, ScoreNum);

    }

    /// <summary>
    /// Takes the avatar of the body at index 1, or 0 when only the head remains. If the config has
    /// an entry, it spawns that resource at a random map position and catches it through CatchNode;
    /// otherwise it only plays sounds and adds the score.
    /// </summary>
    public void ReproduceFirstBody(int ScoreNum)
    {
        uint AvatarID = BodyNodes.Count > 1 ? BodyNodes[1].AvatarID : 0;

        AvatarConfig.SAvatarData Data = new AvatarConfig.SAvatarData();
        if (AvatarConfig.GetInstance().GetAvatarConfigByID(AvatarID, ref Data))
        {
            GameObject First = ResourceCache.CreateObj(Data.Res, MapDataManager.GenerateRandomPosition());
            if (First.GetComponent<Body>())
            {
                First.GetComponent<Body>().AvatarID = AvatarID;
                CatchNode(First, ScoreNum);
            }
            
        }
        else
        {
            //捡到合并后的人没有头像，说明合并的人已经是满级了
            SoundManager.instance.PlaySound("prefab/music/AddTeam");//15_多个里都收集就播放
            SoundManager.instance.PlayVoice(MsgType.AICollect);
            PopupManager.AddPop("+" + ScoreNum.ToString(), GlobalDefine.EPopType.EPT_Score);
            GameManager.instance.ChangeScore(ScoreNum);
        }
    }

    //捡到东西
    public void GotItem(GameObject item)
    {
        // The item's own component carries out the effect of being picked up; objects without it
        // are ignored.
        ItemFunction Func = item.GetComponent<ItemFunction>();
        if (Func)
        {
            Func.BeCatched();
        }
    }

    public int GetBodyNodes()
    {
        return BodyNodes.Count;
    }


    //消除
    void Try2EliminateNodes()
    {
        // Needs the head plus three bodies; with fewer, no triple is possible and the
        // consecutive-elimination count is reset.
        if (BodyNodes.Count < 4)
        {
            GameManager.instance.ResetEliminatedCount();
            return;
        }

        bool bSameElim = false;
        // Compares indices 1 to 3 against the first non-zero avatar ID; an ID of 0 leaves compare
        // unset, so the next entry sets it. For example, [head,7,7,7] matches, while [head,7,7,9]
        // breaks at index 3.
        uint compare = 0;
        for (int i = 1; i < BodyNodes.Count && i < 4; i++)
        {
            if (compare == 0)
            {
                compare = BodyNodes[i].AvatarID;
            }

            bSameElim = (compare == BodyNodes[i].AvatarID);
            if (!bSameElim)
            {
                break;
            }
        }

        if (bSameElim)
        {
            int score = GameManager.instance.GetEliminated();
            // Indices 1 to 3 are told they are eliminated, and every later body gets its grid
            // index lowered by three; for example, the body at index 5 gets grid index 2.
            for (int i = 1; i < BodyNodes.Count; i++)
            {
                if (i > 0 && i < 4)
                    BodyNodes[i].WasEliminated();
                else
                {
                    BodyNodes[i].UpdateIndex(i, i - 3);

                    
                }
            }

            // Removal comes after the loop, so the loop's indices still point at the original
            // entries.
            BodyNodes.RemoveRange(1, 3);
            PopupManager.AddPop("+" + score.ToString(), GlobalDefine.EPopType.EPT_Score);
            // The combo voice and effect play only when more than one elimination has happened in
            // a row, since failed checks reset the count.
            if (GameManager.instance.GetEliminatedCount() > 1)
            {
                SoundManager.instance.PlayVoice(MsgType.EliminateContinue);//连续消除
                UIManager.instance.CreateContinutyEliminateEffect(GameManager.instance.GetEliminatedCount());
            }
            UpdateHeroSpeed(true);
        }
        else
        {
            GameManager.instance.ResetEliminatedCount();
        }
    }

    //碰墙
    public void Fail2Death()
    {
        // Stops every body and staggers its death by its index, and then clears the chain and the
        // path, so later calls see an empty snake.
        for (int i = 0; i < BodyNodes.Count; i++)
        {
            BodyNodes[i].ResetSpeed(0);
            BodyNodes[i].SetDelay2Dead(i * DeathClip);
        }
        BodyNodes.Clear();
        MovePathNodes.Clear();

    }

    //碰撞，捡到人和封装物，只有Snake和Clone才能调用
    //这只是个碰撞触发器，跟其他处理无关
    void OnTriggerEnter(Collider other)
    {
        // Block and Ghost tags both go to ImpactBlock, but only "block" objects are shattered and
        // removed there.
        if (other.tag.Equals("aihero"))
        {
            CatchNode(other.gameObject, GameManager.instance.Collect);
        }
        else if (other.tag.Equals("Item"))
        {
            GotItem(other.gameObject);
        }
        else if (other.tag.Equals("block"))
        {
            ImpactBlock(other.gameObject);
        }
        else if (other.tag.Equals("Ghost"))
        {
            ImpactBlock(other.gameObject);
        }
    }

    /// <summary>
    /// Acts only while playing. An invincible head absorbs the hit: a block is shattered and
    /// removed, and a call with no object switches to choosing. A head that is not invincible ends
    /// the game.
    /// </summary>
    public void ImpactBlock(GameObject blockObj = null)
    {
        if (GameManager.instance.GetGameState() == GlobalDefine.GameState.EGS_Playing)
        {
            if (HeadBody.CurState == GlobalDefine.EBodyState.EHS_Invincible)
            {
                HeadBody.Impacted();
                if (blockObj)
                {
                    if (blockObj.tag.Equals("block"))
                    {
                        ResourceCache.CreateObj("prefab/effect/effect_posui01", blockObj.transform.position);
                        GameManager.instance.RemoveSceneDynamicObstack(blockObj);
                    }
                    
                }
                else
                {
                    GameManager.instance.ChangeGameState(GlobalDefine.GameState.EGS_Choosing);
                }
            }
            else
            {
                GameManager.instance.ChangeGameState(GlobalDefine.GameState.EGS_End);
            }
        }

    }

    /// <summary>
    /// Unlike ImpactBlock, this does not check the game state before ending the game.
    /// </summary>
    public void ImpactSelf()
    {
        if (HeadBody.CurState == GlobalDefine.EBodyState.EHS_Invincible)
        {
            HeadBody.Impacted();
        }
        else
        {
            GameManager.instance.ChangeGameState(GlobalDefine.GameState.EGS_End);
        }
    }

    /// <summary>
    /// Only the first held key counts, in the order up, down, left, right, and a key that would
    /// reverse the current direction is ignored; NextDirection is set in any game state.
    /// </summary>
    void MoveDirection()
    {
        bool bChoseAction = false;
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            if (HeadBody.CurDirection != GlobalDefine.Direction.DOWN)
            {
                HeadBody.NextDirection = GlobalDefine.Direction.UP;
                bChoseAction = true;
            }
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if (HeadBody.CurDirection != GlobalDefine.Direction.UP)
            {
                HeadBody.NextDirection = GlobalDefine.Direction.DOWN;
                bChoseAction = true;
            }
        }
        else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            if (HeadBody.CurDirection != GlobalDefine.Direction.RIGHT)
            {
                HeadBody.NextDirection = GlobalDefine.Direction.LEFT;
                bChoseAction = true;

            }
        }
        else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            if (HeadBody.CurDirection != GlobalDefine.Direction.LEFT)
            {
                HeadBody.NextDirection = GlobalDefine.Direction.RIGHT;
                bChoseAction = true;
            }
        }


        // Only in the choosing state is the turn applied at once; otherwise NextDirection waits
        // for the Body to use it.
        if ((bChoseAction) && (GameManager.instance.GetGameState() == GlobalDefine.GameState.EGS_Choosing))
        {
            int locationX = 0;
            int locationZ = 0;
            int TempX = 0;
            int TempZ = 0;

            MapDataManager.Position2Cell(HeadBody.gameObject.transform.position, out locationX, out locationZ);

            Vector3 pos = Vector3.zero;
            // Each branch removes the arrow on its side, moves the head onto the neighbouring cell
            // in the new direction and overwrites the newest path node. For example, moving UP at
            // (4,4) and pressing RIGHT goes to cell (5,4). MovePathNodes must hold at least one
            // node here.
            if (HeadBody.CurDirection == GlobalDefine.Direction.LEFT && HeadBody.NextDirection == GlobalDefine.Direction.UP)
            {
                Destroy(LeftArrowObj);
                LeftArrowObj = null;
                TempX = locationX;
                TempZ = locationZ - 1;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                // Ends choosing straight away, so the pending three-second Invoke later finds the
                // playing state and does nothing.
                ChoosingTimeOver();
            
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.LEFT && HeadBody.NextDirection == GlobalDefine.Direction.DOWN)
            {
                Destroy(RightArrowObj);
                RightArrowObj = null;
                TempX = locationX;
                TempZ = locationZ + 1;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                ChoosingTimeOver();
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.RIGHT && HeadBody.NextDirection == GlobalDefine.Direction.UP)
            {
                Destroy(RightArrowObj);
                RightArrowObj = null;
                TempX = locationX;
                TempZ = locationZ - 1;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                ChoosingTimeOver();
    }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.RIGHT && HeadBody.NextDirection == GlobalDefine.Direction.DOWN)
            {
                Destroy(LeftArrowObj);
                LeftArrowObj = null;
                TempX = locationX;
                TempZ = locationZ + 1;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                ChoosingTimeOver();
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.UP && HeadBody.NextDirection == GlobalDefine.Direction.RIGHT)
            {
                Destroy(LeftArrowObj);
                LeftArrowObj = null;
                TempX = locationX + 1;
                TempZ = locationZ;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                ChoosingTimeOver();
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.UP && HeadBody.NextDirection == GlobalDefine.Direction.LEFT)
            {
                Destroy(RightArrowObj);
                RightArrowObj = null;
                TempX = locationX - 1;
                TempZ = locationZ;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                ChoosingTimeOver();
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.DOWN && HeadBody.NextDirection == GlobalDefine.Direction.RIGHT)
            {
                Destroy(RightArrowObj);
                RightArrowObj = null;
                TempX = locationX + 1;
                TempZ = locationZ;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                ChoosingTimeOver();
            }
            else if (HeadBody.CurDirection == GlobalDefine.Direction.DOWN && HeadBody.NextDirection == GlobalDefine.Direction.LEFT)
            {
                Destroy(LeftArrowObj);
                LeftArrowObj = null;
                TempX = locationX - 1;
                TempZ = locationZ;
                pos = MapDataManager.Cell2Position(TempX, TempZ);
                HeadBody.ForceReDirection(HeadBody.NextDirection, pos, TempX, TempZ);

                MovePathNodes[0] = pos;//让路线小方格和身体一致
                ChoosingTimeOver();
            }
        }

    }

}
