/*
 * Builds a random dungeon level once in Awake: it marks walkable cells in a 0/1 grid, then turns
 * the grid into tile, wall and light objects. Room centres come from a 4x4 grid of candidates.
 * Rooms are stamped into map01 in index order, and consecutive rooms are joined by L-shaped
 * corridors, so the chain runs from room 0 to the boss room. After the grid is complete, each room
 * gets props and enemies or its special content, and that step reads map01 to detect corridor
 * exits. InitialAllMap runs last, and the nested Room methods reach the generator through the
 * static mp.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class mapCreat : MonoBehaviour
{
    /// <summary>
    /// Candidate room centres are spread over -MapSize..MapSize: with 55, 110/4 = 27, and the pot
    /// formula in Awake gives centres -41, -14, 13 and 40 on each axis.
    /// </summary>
    private static int MapSize = 55;  //地图尺寸范围为2*MapSize

    private static int Arraysize = 140;



    private static int bossRoomSize = 26;       //boss房间的大小
    private static int storeRoomSize = 18;      //商店房间的大小
    private static int toolRoomSize = 18;       //道具房间的大小

    /// <summary>
    /// map01 index = world coordinate + 72, so the 140-wide array covers coordinates -72..67.
    /// Centres lie at most 41 from the origin and the largest half-extent is 15 (boss room plus its
    /// ring), so every written cell stays well inside the array.
    /// </summary>
    private static int extraSize = 72;        //为了方便数组的i，j赋值  使[i,j]=[i-extrasize,j-extrasize]  [i],[j]>0

    public GameObject[] LitterTile;     //小地图房间物品  用于索引MinimapTile
    public GameObject[] basicTile;      //房间内的基础地块组
    public GameObject[] edgeTile;       //房间边缘地块组
    public GameObject seaTile;          //房间外的地块
    public GameObject[] itemList;       //物体列表  按需求往里面增加东西
    public GameObject Hero;             //角色
    public GameObject[] EnemiesList;    //物体列表

    public GameObject TreaSure;         //宝箱
    public GameObject OldMan;           //商店老板NPC
    public GameObject WallComposite;    //地图墙体的Composite组件，优化物理碰撞
    public GameObject ChestLight;       //宝箱上方的灯光
    public GameObject SceneLight;       //地图上一些功能球的光
    public GameObject Roomger;          //地图房间触发器
    public GameObject ControlTips;      //按键提示标识

    /// <summary>
    /// Number of rooms actually generated, 7 to 9. Only r[0..Roomcut-1] are created, and the loops
    /// in Awake and SetSpecialRoom use it as their bound.
    /// </summary>
    private static int Roomcut;         //室内房间数量

    private Dictionary<EnemyType, GameObject> Enemies = new Dictionary<EnemyType, GameObject>();        //敌人指示版


    private Dictionary<LitterMapTile, GameObject> MiniMapTile = new Dictionary<LitterMapTile, GameObject>();        //小地图图标指示版

    /// <summary>
    /// Set in Awake before any Room method runs. Room code uses it to reach itemList, map01, the
    /// prefabs and the parent transform, so only the most recently awakened generator is reachable
    /// this way.
    /// </summary>
    private static mapCreat mp;

    #region 地图房间属性

    /// <summary>
    /// One generated room: centre (x, y) in world coordinates, its edge length and its flags.
    /// SetSpecialRoom sets at most one role flag per room, and isSpecial marks any of them.
    /// </summary>
    private class Room
    {
        public int x;
        public int y;
        public int number;      //房间编号
        public int Roomsize;    //房间尺寸
        public bool isBossRoom;         //boss标志
        public bool isToolRoom;         //道具房标志
        public bool isStoreRoom;        //商店房标志
        public bool isBirthRoom;        //出生房标志
        public bool isSpecial;          //特殊房标志
        public GameObject RoomTri;      //房间触发器

        /// <summary>
        /// Picks one of five prop layouts with equal odds (Random.Range(0, 5) yields 0..4) and
        /// places it around the centre. Only normal rooms call this, and their size of 18..25 keeps
        /// the distance ranges below non-empty. Uses itemList indices 0 to 8.
        /// </summary>
        public void InitialItems() //初始化物体摆设
        {
            int cut = Random.Range(0, 5);
            switch (cut)
            {
                case 0:     //冰柱
                    {
                        Creatitem(mp.itemList[Random.Range(0, 2)], new Vector3(x, y - 1), Quaternion.identity);
                    }
                    break;
                case 1:     //田径架
                    {
                        // Diagonal distance: Roomsize 18 gives Range(4, 6), so 4 or 5; Roomsize 25
                        // gives Range(4, 9), so 4..8. Either way the props stay within the room.
                        int fjuli = Random.Range(4, Roomsize / 2 - 3);
                        int t = Random.Range(1, 4);
                        // t is 1, 2 or 3: 1 puts itemList[2] at the centre, 2 puts itemList[5]
                        // there, and 3 leaves the centre empty. The four corner pieces are placed
                        // in every case.
                        if (t == 1)
                        {
                            Creatitem(mp.itemList[2], new Vector3(x, y - 1), Quaternion.identity);
                        }
                        else if (t == 2)
                        {
                            Creatitem(mp.itemList[5], new Vector3(x, y - 1), Quaternion.identity);
                        }
                       
                        Creatitem(mp.itemList[2], new Vector3(x - fjuli, y - fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[2], new Vector3(x - fjuli, y + fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[2], new Vector3(x + fjuli, y - fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[2], new Vector3(x + fjuli, y + fjuli - 1), Quaternion.identity);

                    }

                    break;
                case 2:     //储物架 
                    {
                        int fjuli = Random.Range(4, Roomsize / 2 - 3);
                        int t = Random.Range(1, 4);
                        // Four 2x2 blocks of itemList[6]. Each block is anchored at a diagonal
                        // point and extends one cell right and one cell down.
                        Creatitem(mp.itemList[6], new Vector3(x - fjuli, y - fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x - fjuli + 1, y - fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x - fjuli, y - fjuli - 2), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x - fjuli + 1, y - fjuli - 2), Quaternion.identity);

                        Creatitem(mp.itemList[6], new Vector3(x - fjuli, y + fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x - fjuli + 1, y + fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x - fjuli, y + fjuli - 2), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x - fjuli + 1, y + fjuli - 2), Quaternion.identity);

                        Creatitem(mp.itemList[6], new Vector3(x + fjuli, y - fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x + fjuli + 1, y - fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x + fjuli, y - fjuli - 2), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x + fjuli + 1, y - fjuli - 2), Quaternion.identity);

                        Creatitem(mp.itemList[6], new Vector3(x + fjuli, y + fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x + fjuli + 1, y + fjuli - 1), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x + fjuli, y + fjuli - 2), Quaternion.identity);
                        Creatitem(mp.itemList[6], new Vector3(x + fjuli + 1, y + fjuli - 2), Quaternion.identity);

                    }
                    break;
                case 3:     //石柱 
                    {
                        int dujuli = Random.Range(4, Roomsize / 2 - 3);
                        int t = Random.Range(1, 3);
                        int p = Random.Range(1, 3);
                        // p chooses between itemList[3] and [4] evenly. t chooses either a tight
                        // square near the centre (x-1/x+2, y-2/y+1) or four diagonal points at
                        // dujuli.
                        GameObject g = mp.itemList[3];
                        if (p == 2)
                        {
                            g = mp.itemList[4];
                        }
                        if (t == 1)
                        {
                            Creatitem(g, new Vector3(x - 1, y - 2), Quaternion.identity);
                            Creatitem(g, new Vector3(x - 1, y - 1 + 2), Quaternion.identity);
                            Creatitem(g, new Vector3(x + 2, y - 2), Quaternion.identity);
                            Creatitem(g, new Vector3(x + 2, y - 1 + 2), Quaternion.identity);
                        }
                        else
                        {
                            Creatitem(g, new Vector3(x - dujuli, y - dujuli - 1), Quaternion.identity);
                            Creatitem(g, new Vector3(x - dujuli, y + dujuli - 1), Quaternion.identity);
                            Creatitem(g, new Vector3(x + dujuli, y - dujuli - 1), Quaternion.identity);
                            Creatitem(g, new Vector3(x + dujuli, y + dujuli - 1), Quaternion.identity);
                        }
                    }
                    break;
                case 4:     //头像台 
                    {
                        int dujuli = Random.Range(4, Roomsize / 2 - 3);
                        int t = Random.Range(1, 3);
                        int p = Random.Range(1, 3);
                        GameObject g = mp.itemList[7];
                        if (p == 2)
                        {
                            g = mp.itemList[8];
                        }
                        // A five-piece cross appears only when both t and p are 1, one chance in
                        // four. Every other case gives a row of three along y-1.
                        if (t == 1 && p != 2)
                        {
                            Creatitem(g, new Vector3(x, y - 1), Quaternion.identity);
                            Creatitem(g, new Vector3(x-dujuli, y), Quaternion.identity);
                            Creatitem(g, new Vector3(x + dujuli, y), Quaternion.identity);
                            Creatitem(g, new Vector3(x, y + dujuli), Quaternion.identity);
                            Creatitem(g, new Vector3(x, y - dujuli), Quaternion.identity);

                        }
                        else
                        {
                            Creatitem(g, new Vector3(x, y - 1), Quaternion.identity);
                            Creatitem(g, new Vector3(x + dujuli, y - 1), Quaternion.identity);
                            Creatitem(g, new Vector3(x - dujuli, y - 1), Quaternion.identity);

                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Places the content for whichever special flags are set. It is called only for special
        /// rooms, after all roads exist.
        /// </summary>
        public void RespectiveInit()        //对应房间的指定初始化
        {
            if (isBirthRoom)        //出生房内初始化角色属性和生成按键提示标识
            {
                Vector3 v = new Vector3(x, y);
                HeroControl h = mp.Hero.GetComponent<HeroControl>();

                Creatitem(mp.ControlTips, new Vector3(x, y - 1), Quaternion.identity);
                h.Reborn(v);
            }
            if (isToolRoom)         //生成小地图标志和道具房箱子
            {
                Creatitem(mp.MiniMapTile[LitterMapTile.SpecialTile], new Vector3( x, y - 1), Quaternion.identity);
                // ram is 0..2, so the chest is replaced by a ChestEnemy one time in three. The
                // chest light is added either way.
                int ram = Random.Range(0, 3);
                if (ram == 0)
                {
                    Creatitem(mp.Enemies[EnemyType.ChestEnemy], new Vector3(x, y), Quaternion.identity);
                }
                else
                {
                    Creatitem(mp.TreaSure, new Vector3(x, y), Quaternion.identity);
                }
                Creatitem(mp.ChestLight, new Vector3(x, y), Quaternion.identity);
            }
            if (isStoreRoom)        //生成商店机器人
            {
                Creatitem(mp.OldMan, new Vector3(x, y + 2), Quaternion.identity);
            }
            if (isBossRoom)         //生成宝箱和解锁机关
            {
                Creatitem(mp.MiniMapTile[LitterMapTile.BossTile], new Vector3(x, y - 1), Quaternion.identity);
                // Room size 26 gives Range(5, 10), so 5..9, for the four itemList[9] pieces. The
                // boss is then spawned through BirthPatrolEnemy, which needs the RoomTri that
                // InitialRoom creates for boss rooms.
                int p = Random.Range(5, Roomsize / 2 - 3);
                Creatitem(mp.itemList[9], new Vector3(x - p, y + p), Quaternion.identity);
                Creatitem(mp.itemList[9], new Vector3(x + p, y + p), Quaternion.identity);
                Creatitem(mp.itemList[9], new Vector3(x - p, y - p), Quaternion.identity);
                Creatitem(mp.itemList[9], new Vector3(x + p, y - p), Quaternion.identity);
                BirthPatrolEnemy(new Vector3(x, y - 1), EnemyType.Boss);
            }
        }

        /// <summary>
        /// Same as the generator's Creatitem but returns nothing. It parents each instance under
        /// the generator object via mp.
        /// </summary>
        private void Creatitem(GameObject creatGameobject, Vector3 creatPosition, Quaternion creatRotation)       //带父物体的实例化
        {
            GameObject g = Instantiate(creatGameobject, creatPosition, creatRotation);
            g.transform.SetParent(mp.gameObject.transform);
        }



        /// <summary>
        /// ram2 is 2 or 3 and ram is 0..2, so a room always gets 4 or 6 enemies. ram 0 spawns ram2
        /// green-and-wizard pairs, ram 1 only green enemies, and ram 2 only wizard enemies.
        /// </summary>
        public void CreatEnemy()        //创建敌人
        {
            int ram2 = Random.Range(2, 4);
            int ram = Random.Range(0, 3);
            if (ram == 0)
            {
                for (int i = 0; i < ram2; i++)
                {
                    // Offsets come from Range(-Roomsize/2 + 3, Roomsize/2 - 4). Roomsize 18 gives
                    // -6..4 and Roomsize 25 gives -9..7, so spawns lean toward the lower-left of
                    // the centre.
                    BirthPatrolEnemy(new Vector3(x + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4), y + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4)), EnemyType.GreenEnemy);
                    BirthPatrolEnemy(new Vector3(x + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4), y + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4)), EnemyType.WizardEnemy);
                }
            }else if (ram == 1)
            {
                for (int i = 0; i < ram2*2; i++)
                {
                    BirthPatrolEnemy(new Vector3(x + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4), y + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4)), EnemyType.GreenEnemy);
                }
            }
            else
            {
                for (int i = 0; i < ram2 * 2; i++)
                {
                    BirthPatrolEnemy(new Vector3(x + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4), y + Random.Range(-Roomsize / 2 + 3, Roomsize / 2 - 4)), EnemyType.WizardEnemy);
                }
            }
        }

        /// <summary>
        /// Instantiates the prefab mapped to e, parents it to this room's trigger, and updates the
        /// trigger's counters and exit flags. RoomTri must be non-null, which holds only for normal
        /// and boss rooms, the two callers.
        /// </summary>
        private void BirthPatrolEnemy(Vector3 v, EnemyType e)       //生成敌人，并将生成的敌人赋为自身子物体
        {
            GameObject g=Instantiate(mp.Enemies[e],v,Quaternion.identity);
            g.transform.SetParent(RoomTri.transform);
            RoomTrigger rt = RoomTri.GetComponent<RoomTrigger>();
            // Incremented once per spawned enemy, so it ends equal to the room's enemy count.
            rt.Enemiescut++;                //给触发器加载敌人数量
            rt.Distance = Roomsize / 2;     //边缘检测距离变化
            if (isBossRoom)
            {
                rt.IsBossRoom = true;       //boss标志确认
            }
            // Each probe looks Roomsize/2 + 2 cells from the centre along one axis, just past the
            // room edge. For Roomsize 20 the room spans y-10..y+9 and the probes are y+12 and
            // y-12. Corridors are 7 cells wide and centred on room centre rows and columns, so a 1
            // there means a corridor leaves on that side. The flags are only ever set, so
            // repeating the probes for each enemy gives the same result.
            if (mp.map01[x + extraSize, y + extraSize + Roomsize / 2 + 2] == 1)
            {
                rt.Upstreet = true;         //确认是否有出口
            }
            if (mp.map01[x + extraSize, y + extraSize - Roomsize / 2 - 2] == 1)
            {
                rt.Downstreet = true;       
            }
            if (mp.map01[x + extraSize + Roomsize / 2 + 2, y + extraSize] == 1)
            {
                rt.Rightstreet = true;      
                }
            if (mp.map01[x + extraSize - Roomsize / 2 - 2, y + extraSize] == 1)
            {
                rt.Leftstreet = true;
            }

            // Only Green, Wizard and Boss get a patrol origin. Other types get just the parenting
            // and counter updates above.
            if (e == EnemyType.GreenEnemy)          
            {
                g.GetComponent<GreenEnemyFSM>().parameter.InitialSite = v;     //确认巡逻点
            }else if (e == EnemyType.WizardEnemy)
            {
                g.GetComponent<WizardEnemyFSM>().InitialSite = v;  //确认巡逻点
            }
            else if (e == EnemyType.Boss)
            {
                g.GetComponent<BossFSM>().InitialSite = v;        //确认巡逻点
            }
            return;

        }
    }
    #endregion

    #region 地图位置结构体（用于生成房间）
    /// <summary>
    /// Candidate position, with isuse marking a room centre already taken. pot is an array of
    /// structs, so pot[a].isuse = true writes the element in place.
    /// </summary>
    private struct Pot
    {
        public int x;
        public int y;
        public bool isuse;      //是否被使用
    }
    #endregion

    private Room[] Rsave;       //存储生成出来的room结构体，用于查找特殊房并赋值相应的生成内容

    private int[,] map01 = new int[Arraysize, Arraysize];       //辅助创建房间的01地图

    /// <summary>
    /// 4x4 candidate room centres. At most 9 of the 16 are used, so the random pick in Awake always
    /// finds a free one.
    /// </summary>
    private Pot[] pot = new Pot[16];                            //限制地图房间生成位置的坐标数组
    /// <summary>
    /// 8x8 grid of light positions, one light per entry.
    /// </summary>
    private Pot[] lightpot= new Pot[64];                            //房间灯光生成位置的坐标数组

    #region 房间设定
    void Start()
    {


    }

    /// <summary>
    /// Runs the whole generation, and the order matters. Dictionaries come first because Room code
    /// looks prefabs up by key; then the candidate grids and lights, mp, room flags, placement and
    /// stamping, roads, room contents, and finally the tile pass. Needs LitterTile with at least 3
    /// entries and EnemiesList with at least 4.
    /// </summary>
    void Awake()
    {
        //为指示板初始化
        MiniMapTile.Add(LitterMapTile.BossTile, LitterTile[0]);
        MiniMapTile.Add(LitterMapTile.NormalTile, LitterTile[1]);
        MiniMapTile.Add(LitterMapTile.SpecialTile, LitterTile[2]);
        Enemies.Add(EnemyType.GreenEnemy, EnemiesList[0]);
        Enemies.Add(EnemyType.ChestEnemy, EnemiesList[1]);
        Enemies.Add(EnemyType.WizardEnemy, EnemiesList[2]);
        Enemies.Add(EnemyType.Boss, EnemiesList[3]);

        Room[] r;       //存储房间的结构体

        //初始化创建Pot坐标
        for (int i = 1, ram = 0; i <= 4; i++)
            for (int j = 1; j <= 4; j++)
            {
                // Cell width is 110/4 = 27 and half of it is 13. For i = 1..4, 27i - 13 - 55 gives
                // -41, -14, 13, 40, and ram runs 0..15 row by row.
                pot[ram].x = MapSize * 2 / 4 * i - MapSize * 2 / 4 / 2 - MapSize;
                pot[ram].y = MapSize * 2 / 4 * j - MapSize * 2 / 4 / 2 - MapSize;
                ram++;

            }
        //初始化创建灯光Pot坐标
        for (int i = 1, ram = 0; i <= 8; i++)
            for (int j = 1; j <= 8; j++)
            {
                // Same formula with 110/8 = 13 and a half of 6: 13i - 61 gives -48, -35, ..., 43.
                lightpot[ram].x = MapSize * 2 / 8 * i - MapSize * 2 / 8 / 2 - MapSize;
                lightpot[ram].y = MapSize * 2 / 8 * j - MapSize * 2 / 8 / 2 - MapSize;
                ram++;

            }

        for (int i = 0; i < 64; i++)
        {
            InitialLight(lightpot[i]);
        }
        // Must come before every Room method call below, since those methods dereference mp.
        mp = this;
        r = new Room[20];
        // Random.Range(int, int) excludes the upper bound, so this gives 7, 8 or 9 rooms. r has 20
        // slots, and the rest stay null.
        Roomcut = Random.Range(7, 10);
        for (int i = 0; i < Roomcut; i++)
        {
            r[i] = new Room();
        }
        // Flags are set before placement because the size chosen below depends on them.
        SetSpecialRoom(r);                                              //特殊房间生成
        for (int i = 0; i < Roomcut; i++)
        {
            int a = Random.Range(0, 16);
            while (pot[a].isuse) { a = Random.Range(0, 16); }        //不要重复的坐标
            r[i].x = pot[a].x;
            r[i].y = pot[a].y;
            pot[a].isuse = true;    //使用此坐标
            r[i].number = i;
            if (r[i].isBossRoom)                                    //对不同类型的房间赋值不同大小
            {
                r[i].Roomsize = bossRoomSize;
            }else if (r[i].isToolRoom)
            {
                r[i].Roomsize = toolRoomSize;
            }else if (r[i].isStoreRoom)
            {
                r[i].Roomsize = storeRoomSize;
            }
            else
            {
                // Normal rooms and the birth room get 18..25.
                r[i].Roomsize = Random.Range(18, 26);
            }
            // Rooms are stamped in index order. A special room's zero ring can clear cells of
            // rooms stamped earlier, while later rooms write 1 over it.
            InitialRoom(r[i]);      //房间初始化
        }

        // Joins room i to room i+1 only, giving a single chain whose far end is the boss room at
        // the last index.
        for (int i = 0; i < Roomcut - 1; i++)
        {
            InitialRoad(r[i], r[i + 1]);        //连接房间前后生成一个房间的道路
        }

        // Runs after all roads because BirthPatrolEnemy reads map01 to set exit flags.
        for (int i = 0; i < Roomcut; i++)
        {
            if (!r[i].isSpecial)
            {
                r[i].InitialItems();        //物体摆设摆放
                r[i].CreatEnemy();          //普通房间敌人生成
            }
            else
            {
                r[i].RespectiveInit();      //特殊房间功能
            }
        }

        // Converts the finished grid to objects; nothing writes map01 after this.
        InitialAllMap();    //地图初始化

    }


    /// <summary>
    /// Marks the room's square in map01. For normal and boss rooms it also creates the trigger
    /// object that enemies are later parented to.
    /// </summary>
    private void InitialRoom(Room r)    //房间初始化
    {
        if (!r.isBirthRoom && !r.isStoreRoom && !r.isToolRoom)      //生成房间触发器
        {
            r.RoomTri=Creatitem(Roomger, new Vector3(r.x, r.y - 1), Quaternion.identity);

            // The collider is 7 cells smaller than the room: Roomsize 20 gives 13x13, centred one
            // cell below the room centre.
            r.RoomTri.GetComponent<BoxCollider2D>().size = new Vector2(r.Roomsize - 7, r.Roomsize - 7);
        }

        if (r.isSpecial)    //如果是特殊房间
        {
            // Loops over a square 4 cells wider than the room. Cells inside the room become 1, and
            // the 2-cell ring around it is forced to 0. For Roomsize 18, (18+4)/2 = 11, so the
            // loop covers x-11..x+10, the room covers x-9..x+8, and the ring is x-11..x-10 and
            // x+9..x+10. Roads are laid afterward and write 1 over the ring wherever they cross
            // it.
            int roadsize = 4;
            for (int i = r.x - (r.Roomsize + roadsize) / 2; i < r.x + (r.Roomsize + roadsize) / 2; i++)  //特殊房间在房间为为0的地方赋值为0 1混合值  
            {                                                                                           //生成的时候会生成地块，避免和其他房间太挨着
                for (int j = r.y - (r.Roomsize + roadsize) / 2; j < r.y + (r.Roomsize + roadsize) / 2; j++)
                {
                    if (i >= r.x - r.Roomsize / 2 && i < r.x + r.Roomsize / 2 && j >= r.y - r.Roomsize / 2 && j < r.y + r.Roomsize / 2)
                    {
                        if (map01[i + extraSize, j + extraSize] == 0) { map01[i + extraSize, j + extraSize] = 1; }
                    }
                    else
                    {
                        map01[i + extraSize, j + extraSize] = 0;
                    }
                }

            }
        }
        else            //如果是玩家游戏时要进入的房间
        {
            // Half-open range: Roomsize 25 gives x-12..x+11, which is 24 cells, since 25/2 = 12.
            // Even sizes give exactly Roomsize cells.
            for (int i = r.x - r.Roomsize / 2; i < r.x + r.Roomsize / 2; i++)
            {
                for (int j = r.y - r.Roomsize / 2; j < r.y + r.Roomsize / 2; j++)       //将01地图按房间大小赋值（第三项如果为0就不赋值防止特殊房间）
                {
                    if (map01[i + extraSize, j + extraSize] == 0)                       //会被覆盖掉）
                        map01[i + extraSize, j + extraSize] = 1;
                }

            }
        }

    }
    /// <summary>
    /// Carves an L-shaped corridor 7 cells wide (centre ±3). A horizontal strip runs on r1's row
    /// from r1.x toward r2.x, then a vertical strip runs on r2's column from r2.y toward r1.y. Each
    /// strip goes 3 cells past the other room's centre line, so the corner square is filled.
    /// Example: for r1 (-41,-14) and r2 (13,40), x runs from -41 to 16 on rows -17..-11, then y
    /// runs from 40 down to -17 on columns 10..16.
    /// </summary>
    private void InitialRoad(Room r1, Room r2)              //生成两个房间之间的道路
    {
        // dir1 is true when r2 lies to the left, so the horizontal strip steps down in x.
        bool dir1 = r1.x > r2.x ? true : false;             //是否x往左生成
        // dir is true when r2 is level with or above r1, so the vertical strip steps down from
        // r2.y toward r1.y.
        bool dir = r1.y > r2.y ? false : true;              //是否y往上生成

        int roadsize = 3;

        int xsize = Mathf.Abs(r1.x - r2.x);     //实质生成长度
        int ysize = Mathf.Abs(r1.y - r2.y);

        if (dir1)                                              //道路生成
        {
            for (int i = r1.x; i >= r1.x - xsize - roadsize; i--)
            {
                for (int j = r1.y + roadsize; j >= r1.y - roadsize; j--)
                {
                    if (map01[i + extraSize, j + extraSize] == 0)
                        map01[i + extraSize, j + extraSize] = 1;
                }

            }
        }
        else
        {
            for (int i = r1.x; i <= r1.x + xsize + roadsize; i++)
            {
                for (int j = r1.y + roadsize; j >= r1.y - roadsize; j--)
                {
                    if (map01[i + extraSize, j + extraSize] == 0)
                        map01[i + extraSize, j + extraSize] = 1;
                }

            }
        }

        if (dir)
        {
            for (int i = r2.y; i >= r2.y - ysize - roadsize; i--)
            {
                for (int j = r2.x + roadsize; j >= r2.x - roadsize; j--)
                {
                    // The indices swap here: i is the y coordinate and j the x, matching map01[x,
                    // y].
                    if (map01[j + extraSize, i + extraSize] == 0)
                        map01[j + extraSize, i + extraSize] = 1;
                }

            }
        }
        else
        {
            for (int i = r2.y; i <= r2.y + ysize + roadsize; i++)
            {
                for (int j = r2.x + roadsize; j >= r2.x - roadsize; j--)
                {
                    if (map01[j + extraSize, i + extraSize] == 0)
                        map01[j + extraSize, i + extraSize] = 1;
                }

            }
        }


    }

    /// <summary>
    /// Assigns boss, tool, store and birth to four distinct rooms. Each do-while draws until it
    /// hits a room without isSpecial, and with at least 7 rooms a free one always remains.
    /// </summary>
    private void SetSpecialRoom(Room[] r)       //确定特殊房在那些具体房间
    {
        int i;
        do
        {
            // The index is fixed, so the boss is always the last room. The rooms are fresh, so the
            // loop body runs once.
            i = Roomcut - 1;
        } while (r[i].isSpecial);
        r[i].isBossRoom = true;
        r[i].isSpecial = true;
        do
        {
            i = Random.Range(0, Roomcut);
        } while (r[i].isSpecial);
        r[i].isToolRoom = true;
        r[i].isSpecial = true;
        do
        {
            i = Random.Range(0, Roomcut);
        } while (r[i].isSpecial);
        r[i].isStoreRoom = true;
        r[i].isSpecial = true;
        do
        {
            i = Random.Range(0, Roomcut);
        } while (r[i].isSpecial);
        r[i].isBirthRoom = true;
        r[i].isSpecial = true;
    }

    /// <summary>
    /// Second pass over the grid. Every 0 cell becomes a sea tile, and every 1 cell becomes either
    /// an edge wall under WallComposite or a random floor plus a minimap tile, depending on its 0
    /// neighbours. Indices map back to the world with i - extraSize as x and j - extraSize as y.
    /// </summary>
    private void InitialAllMap()        //第2轮创建，遍历01大数组，根据01判断赋值地块
    {
        // Starting at 1 keeps the i-1 and j-1 reads in range; row and column 0 get no tile.
        for (int i = 1; i < Arraysize; i++)     //考虑边界情况故从1开始
        {
            for (int j = 1; j < Arraysize; j++)
            {
                if (map01[i, j] == 0)   //最外面的边界，也就是房间地图里面初始值
                {
                    Creatitem(seaTile, new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    //墙部分处理
                }
                if (map01[i, j] == 1)   //房间内部
                {
                    // Tests neighbours in a fixed order and takes the first match. Outer corners
                    // need three 0 cells, for example left, below and lower-left for edgeTile[5].
                    // Straight edges need one 0 side with both cells along that edge still 1. The
                    // wall tile sits on the walkable cell itself.
                    if (map01[i - 1, j - 1] == 0 && map01[i - 1, j] == 0 && map01[i , j - 1] == 0)      //房间内部地块与相邻边缘地块判断
                    {
                        CreatWall(edgeTile[5], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);      //并与之相对应生成边缘地块
                    }else if (map01[i - 1, j] == 0 && map01[i, j-1] == 1 && map01[i , j +1] == 1)
                    {
                        CreatWall(edgeTile[3], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i - 1, j] == 0 && map01[i - 1, j + 1] == 0 && map01[i, j + 1] == 0)
                    {
                        CreatWall(edgeTile[0], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i, j-1] == 0 && map01[i-1, j] == 1 && map01[i + 1 , j ] == 1)
                    {
                        CreatWall(edgeTile[6], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i, j+1] == 0 && map01[i-1 , j] == 1 && map01[i + 1 , j] == 1)
                    {
                        CreatWall(edgeTile[1], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i + 1, j-1] == 0 && map01[i, j - 1] == 0 && map01[i + 1 , j ] == 0)
                    {
                        CreatWall(edgeTile[7], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i + 1, j ] == 0 && map01[i , j-1] == 1 && map01[i , j+1] == 1)
                    {
                        CreatWall(edgeTile[4], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i , j + 1] == 0 && map01[i + 1 , j] == 0 && map01[i + 1 , j + 1] == 0)
                    {
                        CreatWall(edgeTile[2], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i - 1 , j - 1] == 0 && map01[i , j - 1] == 1 && map01[i - 1 , j] == 1)
                    {
                        // Inner corners: only the diagonal neighbour is 0, while the two adjacent
                        // sides are 1.
                        CreatWall(edgeTile[10], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i - 1 , j + 1] == 0 && map01[i , j + 1] == 1 && map01[i - 1, j] == 1)
                    {
                        CreatWall(edgeTile[8], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i , j - 1] == 1 && map01[i + 1 , j - 1] == 0 && map01[i + 1 , j ] == 1)
                    {
                        CreatWall(edgeTile[11], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else if (map01[i , j + 1] == 1 && map01[i + 1 , j + 1] == 0 && map01[i + 1 , j ] == 1)
                    {
                        CreatWall(edgeTile[9], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                    else
                    {
                        // No rule matched, so this is a floor cell. It uses basicTile 0..5, so at
                        // least six entries are needed, and adds a minimap tile at the same spot.
                        Creatitem(basicTile[Random.Range(0, 6)], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);       //生成最通常状态的游戏地图物体（墙体任然返回一个gameobject）
                        Creatitem(MiniMapTile[LitterMapTile.NormalTile], new Vector3(i - extraSize, j - extraSize, 0), Quaternion.identity);
                    }
                }

            }
        }



    }

    #endregion
    #region 参数调用系
    /// <summary>
    /// Instantiates under the generator's transform and returns the instance, which InitialRoom
    /// keeps as RoomTri.
    /// </summary>
    private GameObject Creatitem(GameObject creatGameobject, Vector3 creatPosition, Quaternion creatRotation)   //具有返回值得实例化，除墙体
    {
        GameObject g = Instantiate(creatGameobject, creatPosition, creatRotation);
        g.transform.SetParent(gameObject.transform);
        return g;
    }

    /// <summary>
    /// Parents to WallComposite rather than to the generator, so walls are grouped under the
    /// composite object.
    /// </summary>
    private void CreatWall(GameObject creatGameobject, Vector3 creatPosition, Quaternion creatRotation)       //带父物体的实例化
    {
        GameObject g = Instantiate(creatGameobject, creatPosition, creatRotation);
        g.transform.parent = WallComposite.transform;
    }

    /// <summary>
    /// Creates one SceneLight per lightpot entry with a random outer radius in [minRadius,
    /// maxRadius], both ends inclusive for floats. Any roll at or below 6 is set to 0.
    /// </summary>
    private void InitialLight(Pot P)        //灯光实例化
    {
        Light2D g = Instantiate(SceneLight, new Vector3(P.x, P.y, 0), Quaternion.identity).GetComponent<Light2D>();
        g.pointLightOuterRadius = Random.Range(minRadius,maxRadius);
        if (g.pointLightOuterRadius <= 6) { g.pointLightOuterRadius = 0; }
         g.transform.parent = transform;


    }
    #endregion


    void Update()
    {

    }
    /// <summary>
    /// Inspector bounds for the radius roll in InitialLight; values up to 6 end as 0.
    /// </summary>
    public float minRadius;
    public float maxRadius;


}
