/*
 * Runs a long-lasting beam bullet that sticks to its shooter's shoot position, damages buildings
 * it touches and throws enemy players to one side. Start attaches the beam and starts a countdown
 * that removes it after _KeepTime seconds. OnTriggerEnter records where each player's "Trigger"
 * child met the beam; when that player's model enters, JudeCollisionPoint turns the record into a
 * landing point and passes it to BulletManager.MKBDiaup. MKBSuperBulletDiaup lerps its object up
 * and back down toward _TargetPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MKBSuperBullet : MonoBehaviour
{
    private BulletData _BulletData;
    private Transform _SameIDPlayerShootPos;
    public float _KeepTime = 30;//持续时间
    public float _Length = 15;//离地面Y轴的实际长度
    public float _Height = 5;//持续高度
    /// <summary>
    /// Holds the last contact point for each player along the beam; entries stay for the beam's
    /// whole life and are overwritten on each new contact.
    /// </summary>
    private Dictionary<Player, Vector3> _ColliPoint = new Dictionary<Player, Vector3>();
    private Transform _ComParePos;//判断掉落点的目标点
    private float _MaxDis;

    private void Start()
    {
        _BulletData = gameObject.GetComponent<BulletData>();
        _ComParePos = transform.Find("ComParePos");
        // The shooter is looked up by the bullet's id; without BattleManager or a matching player,
        // the beam stays where it spawned.
        if (BattleManager._Instance != null && BattleManager._Instance.GetSameIDPlayer(_BulletData._ID) != null)
        {
            _SameIDPlayerShootPos = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).transform.Find("PlayerRotation/ShootPosition");
        }

        if (_SameIDPlayerShootPos != null)
        {
            transform.SetParent(_SameIDPlayerShootPos);
            transform.localPosition = Vector3.zero;
        }

        StartCoroutine(DestorySelfIE());

        // _MaxDis is the largest horizontal distance from the world origin a landing point may
        // reach; a scene not listed leaves it at 0, so the clamp in JudeCollisionPoint then always
        // applies.
        switch (GameMag.SelectScene())
        {
            case "SampleScene":
                _MaxDis = 70;
                break;
            case "OneSampleScene":
            case "SoloOneSampleScene":
                _MaxDis = 40;
                break;
            case "OneAndOneScene":
                _MaxDis = 28;
                break;
            default:
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Colliders on layer 10 must carry a BuildingAction; each entry of a living one deals 100
        // damage with a sound and an effect.
        if (other.gameObject.layer == 10)
        {
            BuildingAction _BuildingAction = other.transform.GetComponent<BuildingAction>();
            if (!_BuildingAction._IsDie)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackBuildName,transform.position);
                BulletManager._Instance.BuildDamage(100, _BuildingAction, _BulletData._ID);
                EffectManager._Instance.Effect("RoundHitYellow", _BuildingAction.transform.position);
            }
        }

        if (other.name == "Trigger")
        {
            Player _TriggerPlayer = other.transform.parent.GetComponent<Player>();
            float horizontalDis = Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(_TriggerPlayer.transform.position.x, 0, other.transform.position.z));
            Vector3 localMousePos = transform.rotation * new Vector3(0, 0, Mathf.Abs(horizontalDis)) + transform.position;//碰撞的点           

            // Stores the latest contact per player; JudeCollisionPoint reads this entry when the
            // model collider enters.
            if (_ColliPoint.ContainsKey(_TriggerPlayer))
            {
                _ColliPoint[_TriggerPlayer] = localMousePos;
            }
            else
            {
                _ColliPoint.Add(_TriggerPlayer, localMousePos);
            }
        }
        if (other.gameObject.tag == "PlayerModelTag")
        {
            Player _Player = other.transform.parent.GetComponent<Player>();
            // Only enemies that are alive and not marked as hit are thrown; the same player can be
            // thrown again on a later entry.
            if (_Player._Team != _BulletData._Team && !_Player._PlayerState._IsDie && !_Player._PlayerState._IsCollisionBullet)
            {
                JudeCollisionPoint(_Player, transform);
            }
        }
    }


    /// <summary>
    /// Picks which side of the beam the player is thrown to and where they land. The side sign
    /// comes from the larger horizontal axis of the gap between the recorded contact and the
    /// player, flipped by where the beam stands relative to ComParePos. The landing point is the
    /// player's x and z, raised to _Height and pushed _Length units along the beam's local x axis.
    /// </summary>
    private void JudeCollisionPoint(Player beAttackPlayer, Transform thisTrans)
    {
        Transform _targetTransform = beAttackPlayer.transform;
        Vector3 localMousePos;//掉落的点
        float cosSign;//x，z轴偏移量
        Vector3 virtualMousePos;
        // A model collider that meets the beam before its "Trigger" child has no contact point
        // yet: the player's own position stands for it, which pushes in the +1 direction.
        if (!_ColliPoint.TryGetValue(beAttackPlayer, out virtualMousePos))
        {
            virtualMousePos = _targetTransform.position;
        }
        Vector3 disPos = virtualMousePos - _targetTransform.position;
        if (disPos.z == 0 && disPos.x == 0)
        {
            cosSign = 1;
        }
        else
        {
            // Example: a gap of (1, 0, -3) has the larger z, so the sign is -1, which turns to 1
            // if the beam's x is at or past ComParePos.x.
            if (Mathf.Abs(disPos.z) >= Mathf.Abs(disPos.x))
            {
                cosSign = Mathf.Sign(disPos.z);
                if (thisTrans.position.x >= _ComParePos.position.x)
                {
                    cosSign = -cosSign;
                }
            }
            else
            {
                cosSign = -Mathf.Sign(disPos.x);
                if (thisTrans.position.z >= _ComParePos.position.z)
                {
                    cosSign = -cosSign;
                }
            }
        }

        localMousePos = thisTrans.rotation * new Vector3(_Length * cosSign, 0, 0) + new Vector3(_targetTransform.position.x, _Height, _targetTransform.position.z);//转换坐标
        // Both points share the same height, so this is the horizontal distance from the world
        // origin.
        float _MouseDis = Vector3.Distance(localMousePos, new Vector3(0, localMousePos.y, 0));//实际边距
        if (_MouseDis >= _MaxDis)
        {
            // Shortens the push by the overshoot plus one unit: with _Length 15 and _MaxDis 40, a
            // landing 45 from the origin gives a push of 15 - (45 - 39) = 9.
            localMousePos = thisTrans.rotation * new Vector3(((_Length - (_MouseDis - (_MaxDis - 1))) * cosSign), 0, 0) + new Vector3(_targetTransform.position.x, _Height, _targetTransform.position.z);
        }
        BulletManager._Instance.MKBDiaup(beAttackPlayer, localMousePos, _BulletData);
        EffectManager._Instance.Effect("RoundHitYellow", beAttackPlayer.transform.position);
    }

    /// <summary>
    /// Counts _KeepTime down in whole seconds, so the default 30 lasts about 30 seconds. Only the
    /// shooter's own client shows a StatePanel; it refreshes the remaining time each second and
    /// sets it to 0 before the beam is destroyed.
    /// </summary>
    private IEnumerator DestorySelfIE()
    {
        StatePanelManager _SPM = null;
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            _SPM = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel")).GetComponent<StatePanelManager>();
            _SPM.SetType("SuperBulletIcon/" + _BulletData._BulletType, _KeepTime, false);
        }
        while (_KeepTime > 0)
        {
            yield return new WaitForSeconds(1);
            _KeepTime--;
            if (_SPM != null)
            {
                _SPM.ReSetKeeptime(_KeepTime);
            }
        }
        if (_SPM != null)
        {
            _SPM.ReSetKeeptime(0);
        }
        Destroy(gameObject);
    }
}

public class MKBSuperBulletDiaup: MonoBehaviour
{
    public Vector3 _TargetPos;
    private float _Speed = 4f;

    /// <summary>
    /// Moves a thrown player toward _TargetPos each frame, speeding up near it and ending on the
    /// ground.
    /// </summary>
    private void Update()
    {
        // The local player and the bots that this client runs are carried here; the others follow
        // their own client's moves.
        if (GetComponent<Player>()._Id ==GameMag._Instant._Id || GetComponent<Player>()._CtrlType == Player.CtrlType.Computer)
        {
            transform.position = Vector3.Lerp(transform.position, _TargetPos, _Speed * Time.deltaTime);
        }
        else
        {
            // Remote fighters are not moved here; only the target height is flattened so the
            // removal check still works.
            _TargetPos.y = 0;
        }
        // Once the object reaches half the target height, the target drops to y = 0; with
        // _TargetPos.y at 5, the player rises to 2.5 and then falls.
        if (transform.position.y >= (_TargetPos.y / 2))
        {
            _TargetPos.y = 0;
        }
        // Within 3 units the lerp rate rises from 4 to 10 per second, so the landing finishes
        // quickly.
        if (Vector3.Distance(transform.position,_TargetPos) <= 3)
        {
            _Speed = 10;
        }
        // Within 0.1 units the height snaps to 0 and only this component is removed; the player
        // object stays.
        if (Vector3.Distance(transform.position, _TargetPos) <= 0.1)
        {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            Destroy(this);
        }
    }
}
