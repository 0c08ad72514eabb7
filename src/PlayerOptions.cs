/*
 * PlayerParts holds the spawned equipment and clothing objects of a character, and PlayerOptions
 * holds its animator, renderers and bone transforms set in the Inspector. ClearPlayerParts
 * destroys each part that exists and empties its slot, so the character is left with no attached
 * parts.
 */
using UnityEngine;
/// <summary>
/// Each field references one spawned part object; null means the slot is empty. Being Serializable,
/// it shows as a nested group in the Inspector of PlayerOptions.
/// </summary>
[System.Serializable]
public class PlayerParts
{
    public GameObject _Weapon;
    public GameObject _WeaponLeftAcc;
    public GameObject _Hair;
    public GameObject _Hat;
    public GameObject _BackAcc;
    public GameObject _OverHeadAcc;
    public GameObject _LeftHandAcc;
    public GameObject _RightHandAcc;
    public GameObject _ArmRUAcc;
    public GameObject _ArmRDAcc;
    public GameObject _ArmLUAcc;
    public GameObject _ArmLDAcc;

    //Cloth
    //Head 正常 睡觉装
    //Body
    public GameObject _WaistDCloth;
    /// <summary>
    /// Clothing slots, cleared by ClearPlayerParts in the same way as the accessory slots.
    /// </summary>
    public GameObject _WaistUCloth;
    public GameObject _ArmRUCloth;
    public GameObject _ArmRDCloth;
    public GameObject _ArmLUCloth;
    public GameObject _ArmLDCloth;
    public GameObject _BackCloth;
}
public class PlayerOptions : MonoBehaviour
{
    public Animator _PlayerAni;
    [Header("身体")]
    public Renderer _Skin;
    public Renderer _Face;
    [Header("手")]
    public Transform _LeftHand;
    public Transform _RightHand;
    [Header("头背")]
    public Transform _OverHead;
    public Transform _Back;
    [Header("裸显骨架")]
    public Transform _WaistU;
    public Transform _WaistD;
    public Transform _ArmRU;
    public Transform _ArmRD;
    public Transform _ArmLU;
    public Transform _ArmLD;

    /// <summary>
    /// Unity's serializer creates this object on serialized instances, so ClearPlayerParts can read
    /// its fields directly.
    /// </summary>
    public PlayerParts _PlayerParts;


    /// <summary>
    /// Destroy takes effect at the end of the frame, so parts stay visible for the current frame
    /// while the fields already read null. Nulling each field also means a second call skips the
    /// Destroy.
    /// </summary>
    public void ClearPlayerParts()
    {
        // Unity's overloaded != also treats an already destroyed object as null, so destroyed
        // parts are skipped.
        if (_PlayerParts._Weapon != null)
        {
            Destroy(_PlayerParts._Weapon);
            _PlayerParts._Weapon = null;
        }
        if (_PlayerParts._WeaponLeftAcc != null)
        {
            Destroy(_PlayerParts._WeaponLeftAcc);
            _PlayerParts._WeaponLeftAcc = null;
        }
        if (_PlayerParts._Hair != null)
        {
            Destroy(_PlayerParts._Hair);
            _PlayerParts._Hair = null;
        }
        if (_PlayerParts._Hat != null)
        {
            Destroy(_PlayerParts._Hat);
            _PlayerParts._Hat = null;
        }
        if (_PlayerParts._BackAcc != null)
        {
            Destroy(_PlayerParts._BackAcc);
            _PlayerParts._BackAcc = null;
        }
        if (_PlayerParts._OverHeadAcc != null)
        {
            Destroy(_PlayerParts._OverHeadAcc);
            _PlayerParts._OverHeadAcc = null;
        }
        if (_PlayerParts._LeftHandAcc != null)
        {
            Destroy(_PlayerParts._LeftHandAcc);
            _PlayerParts._LeftHandAcc = null;
        }
        if (_PlayerParts._RightHandAcc != null)
        {
            Destroy(_PlayerParts._RightHandAcc);
            _PlayerParts._RightHandAcc = null;
        }
        if (_PlayerParts._ArmRUAcc != null)
        {
            Destroy(_PlayerParts._ArmRUAcc);
            _PlayerParts._ArmRUAcc = null;
        }
        if (_PlayerParts._ArmRDAcc != null)
        {
            Destroy(_PlayerParts._ArmRDAcc);
            _PlayerParts._ArmRDAcc = null;
        }
        if (_PlayerParts._ArmLUAcc != null)
        {
            Destroy(_PlayerParts._ArmLUAcc);
            _PlayerParts._ArmLUAcc = null;
        }
        if (_PlayerParts._ArmLDAcc != null)
        {
            Destroy(_PlayerParts._ArmLDAcc);
            _PlayerParts._ArmLDAcc = null;
        }
        if (_PlayerParts._WaistDCloth != null)
        {
            Destroy(_PlayerParts._WaistDCloth);
            _PlayerParts._WaistDCloth = null;
        }
        if (_PlayerParts._WaistUCloth != null)
        {
            Destroy(_PlayerParts._WaistUCloth);
            _PlayerParts._WaistUCloth = null;
        }
        if (_PlayerParts._ArmRUCloth != null)
        {
            Destroy(_PlayerParts._ArmRUCloth);
            _PlayerParts._ArmRUCloth = null;
        }
        if (_PlayerParts._ArmRDCloth != null)
        {
            Destroy(_PlayerParts._ArmRDCloth);
            _PlayerParts._ArmRDCloth = null;
        }
        if (_PlayerParts._ArmLUCloth != null)
        {
            Destroy(_PlayerParts._ArmLUCloth);
            _PlayerParts._ArmLUCloth = null;
        }
        if (_PlayerParts._ArmLDCloth != null)
        {
            Destroy(_PlayerParts._ArmLDCloth);
            _PlayerParts._ArmLDCloth = null;
        }
        if (_PlayerParts._BackCloth != null)
        {
            Destroy(_PlayerParts._BackCloth);
            _PlayerParts._BackCloth = null;
        }

    }


}
