/*
 * Builds the online map's walls and trees from lists sent by the server. Start registers three
 * one-shot message handlers and then asks "IsCreateBuild"; a reply of 0 triggers a "CreateBuild"
 * request carrying a map code for the current scene. Each list message is read by CreateBuild,
 * which instantiates one prefab per entry under this transform. RecvCreateItem lays out item
 * markers the same way from a separate list.
 */
using DG.Tweening;
using UnityEngine;


public class CreateLodingBuild : MonoBehaviour
{
    private Vector3 _BornPoint;

    private int _BuildPreRandom;

    /// <summary>
    /// Holds the last instantiated building; InstantiateBuild sets it and CreateBuild renames it
    /// right after.
    /// </summary>
    private GameObject _BuildGO;

    private GameObject _ItemPosition;

    /// <summary>
    /// Indexed by the type value in each list entry, which must be below the array length.
    /// </summary>
    public GameObject[] _WallBuildPre = new GameObject[3];
    //大树
    public GameObject[] _TreeBuildPre = new GameObject[3];
    //小树
    public GameObject[] _CommonBuildTreePre = new GameObject[3];



    /// <summary>
    /// Handlers are added before the request goes out, so a list that comes back has somewhere to
    /// land.
    /// </summary>
    void Start()
    {
        NetMgr._SrvConn._MsgDist.AddListener("Build", RecvCreateWallBuild);
        NetMgr._SrvConn._MsgDist.AddListener("BuildBigTree", RecvCreateBigTree);
        NetMgr._SrvConn._MsgDist.AddListener("BuildCommonTree", RecvCreateCommonTree);
        StartCreateBuildAndItem();
    }
    /// <summary>
    /// A map left before its lists arrive takes its listeners with it.
    /// </summary>
    void OnDestroy()
    {
        NetMgr._SrvConn._MsgDist.DelListenter("Build", RecvCreateWallBuild);
        NetMgr._SrvConn._MsgDist.DelListenter("BuildBigTree", RecvCreateBigTree);
        NetMgr._SrvConn._MsgDist.DelListenter("BuildCommonTree", RecvCreateCommonTree);
    }
    public void RecvCreateBigTree(ProtocolBase protocolBase)
    {
        // Each handler removes itself first, so only the first list of its kind is built.
        NetMgr._SrvConn._MsgDist.DelListenter("BuildBigTree", RecvCreateBigTree);
        CreateBuild(_TreeBuildPre, protocolBase);
    }

    public void CreateBuild(GameObject[] prefabs,ProtocolBase protocolBase)
    {
        // Message layout: a name string and an entry count, then five ints per entry: type, x, z,
        // Y rotation and scale in tenths.
        ProtocolBytes proto = (ProtocolBytes)protocolBase;
        int begin = 0;

        string protoName = proto.GetString(begin, ref begin);
        int listCount = proto.GetInt(begin, ref begin);

        for (int i = 0; i < listCount; ++i)
        {

            int type = proto.GetInt(begin, ref begin);//类型

            Debug.LogWarning("i+ " + type);

            // Coordinates are ints, so buildings sit on whole units at height 0.
            float posX = proto.GetInt(begin, ref begin);
            float posZ = proto.GetInt(begin, ref begin);
            //角度
            int rotY = proto.GetInt(begin, ref begin);  


            //放大倍率修改
            int fang = proto.GetInt(begin, ref begin);


            Vector3 point = new Vector3(posX, 0, posZ);


            // Scale is sent in tenths: 8 becomes 0.8, which multiplies the prefab's own scale.
            InstantiateBuild(prefabs[type], point,rotY,fang*0.1f);

            // Named after the prefab, with a comma and the list index.
            _BuildGO.name = prefabs[type].name + ","+ i;


        }
    }


    public void RecvCreateCommonTree(ProtocolBase protocolBase)
    {
        NetMgr._SrvConn._MsgDist.DelListenter("BuildCommonTree", RecvCreateCommonTree);
        CreateBuild(_CommonBuildTreePre,protocolBase);
    }

    /// <summary>
    /// 物品创建回复
    /// </summary>
    /// <param name="protocolBase"></param>
    public void RecvCreateItem(ProtocolBase protocolBase)
    {
        // Layout: name, count, then an x and z int per item; each item is loaded from Resources
        // and placed by local position under this transform.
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
        CreateBuild(_WallBuildPre,protocolBase);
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

        // Any reply other than 0 stops here, and nothing is built.
        if (isOpen == 0)
        {
            //开始创建
            CreateBuildings();
        }
    }

    private void CreateBuildings()
    {
        //创建建筑
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("CreateBuild");

        // Sends 2 for _OneAndOneScene and 3 for _SampleScene; any other scene sends the request
        // with no map code.
        if (GameMag.SelectScene() == GameMag._OneAndOneScene)
        {
            //1v1地图
            protocol.AddInt(2);
        }
        else if (GameMag.SelectScene() == GameMag._SampleScene)
        {
            //3V3地图
            protocol.AddInt(3);
        }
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

        // The reply is read but nothing follows from it; building is done only by the list
        // handlers.
        if(isOpen == 0)
        {
            //创建成功
        }
    }

    /// <summary>
    /// 实例单个对象
    /// </summary>
    private void InstantiateBuild(GameObject go,Vector3 point,int rot,float size)
    {
        // Placed at the world point, then parented; SetParent keeps world position by default, so
        // the point is not reinterpreted as local.
        _BuildGO = Instantiate<GameObject>(go, point, Quaternion.identity);
        _BuildGO.transform.SetParent(transform);
        _BuildGO.transform.localEulerAngles += new Vector3(0, rot, 0);
        //伸缩
        _BuildGO.transform.localScale *= size;
    }
}
