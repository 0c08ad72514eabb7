/*
 * Builds the 1v1 map's walls and trees, either from server lists or, in the solo scene, by random
 * placement. Online, Start registers three one-shot handlers and asks "IsCreateBuild". A reply of
 * 0 sends "CreateBuild" with map code 1, and each list message is read by CreateBuild, which
 * instantiates one prefab per entry under this transform. In the solo scene no messages are used,
 * and StartCreateSoloBuildAndItem scatters a fixed number of each kind inside a circle around the
 * origin.
 */
using DG.Tweening;
using System;
using UnityEngine;


public class OneCreateLodingBuild : MonoBehaviour
{
    private Vector3 _BornPoint;

    private int _BuildPreRandom;

    /// <summary>
    /// Holds the last instantiated building; InstantiateBuild sets it and its caller names it right
    /// after.
    /// </summary>
    private GameObject _BuildGO;

    private GameObject _ItemPosition;

    //矮墙模型体
    public GameObject[] _WallBuildPre = new GameObject[3];
    //大树
    public GameObject[] _TreeBuildPre = new GameObject[3];
    //小树
    public GameObject[] _CommonBuildTreePre = new GameObject[3];

    void Start()
    {
        // The solo scene has no server, so it skips the handlers and builds 20 walls, 13 big trees
        // and 13 small trees locally.
        if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
        {
            NetMgr._SrvConn._MsgDist.AddListener("Build", RecvCreateWallBuild);
            NetMgr._SrvConn._MsgDist.AddListener("BuildBigTree", RecvCreateBigTree);
            NetMgr._SrvConn._MsgDist.AddListener("BuildCommonTree", RecvCreateCommonTree);
            StartCreateBuildAndItem();
        }
        else
        {
            //单机版
            StartCreateSoloBuildAndItem(20,13,13);
        }


    }
    public void RecvCreateBigTree(ProtocolBase protocolBase)
    {
        // Removes itself first, so only the first big-tree list is built.
        NetMgr._SrvConn._MsgDist.DelListenter("BuildBigTree", RecvCreateBigTree);
        CreateBuild(_TreeBuildPre, protocolBase);
    }

    public void CreateBuild(GameObject[] prefabs, ProtocolBase protocolBase)
    {
        // Layout: a name string and an entry count, then five ints per entry: type (an index into
        // prefabs, below its length), x, z, Y rotation and scale in tenths (9 gives 0.9).
        ProtocolBytes proto = (ProtocolBytes)protocolBase;
        int begin = 0;

        string protoName = proto.GetString(begin, ref begin);
        int listCount = proto.GetInt(begin, ref begin);

        for (int i = 0; i < listCount; ++i)
        {

            int type = proto.GetInt(begin, ref begin);//类型

            Debug.LogWarning("i+ " + type);
            float posX = proto.GetInt(begin, ref begin);
            float posZ = proto.GetInt(begin, ref begin);
            //角度
            int rotY = proto.GetInt(begin, ref begin);

            //放大倍率修改
            int fang = proto.GetInt(begin, ref begin);

            Vector3 point = new Vector3(posX, 0, posZ);
            InstantiateBuild(prefabs[type], point, rotY, fang * 0.1f);
            _BuildGO.name = prefabs[type].name + "," + i;


        }
    }


    public void RecvCreateCommonTree(ProtocolBase protocolBase)
    {
        NetMgr._SrvConn._MsgDist.DelListenter("BuildCommonTree", RecvCreateCommonTree);
        CreateBuild(_CommonBuildTreePre, protocolBase);
    }

    /// <summary>
    /// 物品创建回复
    /// </summary>
    /// <param name="protocolBase"></param>
    public void RecvCreateItem(ProtocolBase protocolBase)
    {
        // Items: name, count, then an x and z int each, placed by local position under this
        // transform.
        NetMgr._SrvConn._MsgDist.DelListenter("Item", RecvCreateItem);

        ProtocolBytes proto = (ProtocolBytes)protocolBase;
        int begin = 0;

        string protoName = proto.GetString(begin, ref begin);

        int count = proto.GetInt(begin, ref begin);

        for (int i = 0; i < count; ++i)
        {
            float posX = proto.GetInt(begin, ref begin);
            float posZ = proto.GetInt(begin, ref begin);

            Vector3 point = new Vector3(posX, 0, posZ);


            _ItemPosition = Instantiate(Resources.Load("Prefabs/TheItem")) as GameObject;
            _ItemPosition.name = "ItemPosition_" + i;
            _ItemPosition.transform.SetParent(transform);
            _ItemPosition.transform.localPosition = point;
        }
    }

    public void RecvCreateWallBuild(ProtocolBase protocolBase)
    {
        NetMgr._SrvConn._MsgDist.DelListenter("Build", RecvCreateWallBuild);
        CreateBuild(_WallBuildPre, protocolBase);
    }

    /// <summary>
    /// 开始生成建筑和对象
    /// </summary>
    public void StartCreateBuildAndItem()
    {
        //只生成一次

        //第一个判断能否加载位置;
        IsCreateBuild();

    }


    /// <summary>
    /// 询问是否开始创建建筑
    /// </summary>
    private void IsCreateBuild()
    {

        //发送请求
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("IsCreateBuild");
        //传送回调函数
        NetMgr._SrvConn.Send(protocol, IsCreateBack);
    }

    private void IsCreateBack(ProtocolBase protocolB)
    {
        //解析数值
        ProtocolBytes proto = (ProtocolBytes)protocolB;
        int start = 0;
        string protoName = proto.GetString(start, ref start);
        int isOpen = proto.GetInt(start, ref start);

        // Any other reply ends the exchange without building.
        if (isOpen == 0)
        {
            //开始创建

            //1V1场景为1
            CreateBuildings();
        }
    }


    private void CreateBuildings()
    {
        //创建建筑
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("CreateBuild");

        protocol.AddInt(1);

        //传送回调函数
        NetMgr._SrvConn.Send(protocol, CreateBuildBack);
    }

    /// <summary>
    /// 生成建筑回复
    /// </summary>
    /// <param name="protocol"></param>
    public void CreateBuildBack(ProtocolBase protocol)
    {
        //解析数值
        ProtocolBytes proto = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = proto.GetString(start, ref start);
        int isOpen = proto.GetInt(start, ref start);

        // Read but unused; building happens only in the list handlers.
        if (isOpen == 0)
        {
            //创建成功
        }
    }


    /// <summary>
    /// 单机版
    /// </summary>
    private void StartCreateSoloBuildAndItem(int wall, int tree, int comm)
    {
        CreateSoloBuild(_WallBuildPre, wall);
        CreateSoloBuild(_TreeBuildPre, tree);
        CreateSoloBuild(_CommonBuildTreePre, comm);
    }

    /// <summary>
    /// 单机版随机生成建筑
    /// </summary>
    /// <param name="prefabs"></param>
    /// <param name="listCount"></param>
    public void CreateSoloBuild(GameObject[] prefabs, int listCount)
    {


        //随机类型      
        //随机位置
        //随机大小

        int i = 0;
        // Each pass places one building, so exactly listCount are made.
        while(i < listCount)
        {
            int type = Sys.GetIntNum(0, prefabs.Length);//类型


            int posX;

            int posZ;

            int rotY;

            int fang;

            double coordinates;
            // Draws a position until it lies less than 40 units from the origin: (30,30) is 42.4
            // away and is redrawn, while (20,20) is 28.3 away and kept. Rotation and scale are
            // redrawn with it, and only the last draw is used.
            do
            {
                posX = Sys.GetIntNum(-40,40);
                posZ = Sys.GetIntNum(-40,40);

                //坐标不正确
                coordinates = Math.Sqrt(posX * posX + posZ * posZ);

                //角度
                rotY = Sys.GetIntNum(0, 180);

                //放大倍率修改
                fang = Sys.GetIntNum(6, 10);
            } while (coordinates >= 40);

            Vector3 point = new Vector3(posX, 0, posZ);
            // A scale draw of 7 gives 0.7 times the prefab's scale.
            InstantiateBuild(prefabs[type], point, rotY, fang * 0.1f);
            _BuildGO.name = prefabs[type].name + "," + i;

            i++;
        }


    }
    



    /// <summary>
    /// 实例单个对象
    /// </summary>
    private void InstantiateBuild(GameObject go, Vector3 point, int rot, float size)
    {
        // Placed at the world point before parenting; SetParent keeps world position by default,
        // so the parent's transform does not shift it.
        _BuildGO = Instantiate<GameObject>(go, new Vector3(point.x,point.y,point.z), 
                                           Quaternion.identity);
        _BuildGO.transform.SetParent(transform);
        _BuildGO.transform.localEulerAngles += new Vector3(0, rot, 0);
        //伸缩
        _BuildGO.transform.localScale *= size;
    }
}
