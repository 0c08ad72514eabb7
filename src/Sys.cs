/*
 * Scene helper reached through the static _Instance set in Awake, gathering unrelated game
 * utilities. It covers random numbers, drop chances, end-of-match coin rewards, timed renderer
 * blinking coroutines, random gb2312 Chinese text, a two-way table between bullet or effect prefab
 * names and numeric string codes, and skill descriptions read from an XML resource. The integer
 * random helpers seed a new System.Random from four cryptographic bytes on each call. MarryName
 * and GetWeaponName are inverse tables, so a new bullet needs the same code in both.
 */
using System;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using FairyGUI;

public class Sys : MonoBehaviour
{
    #region Atatic

    public static Sys _Instance;

    private static Dictionary<string, int> dicSmallHeadTextures;
    private static Dictionary<string, int> dicGunSelectTextures;

    #endregion


    void Awake()
    {
        // If several Sys components run Awake, the last one becomes _Instance.
        _Instance = this;
    }

    /// <summary>
    /// Whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional part to the
    /// nearest integer, ties to even, rather than truncating.
    /// </summary>
    public static long GetTimeStamp()
    {
        return Convert.ToInt64(((DateTime.UtcNow) - new DateTime(1970, 1, 1)).TotalSeconds);
    }



    /// <summary>
    /// Returns a value from the lower bound up to but not including the upper, whichever order the
    /// bounds come in; equal bounds return that value. For example, (3, 7) and (7, 3) both give
    /// span 4 and results 3 to 6.
    /// </summary>
    int Randon(int nMinVal, int nMaxVal)
    {
        int nMyMinValue, nMySpan;


        byte[] seedBuffer = new byte[sizeof(Int32)];
        using (RNGCryptoServiceProvider sed = new RNGCryptoServiceProvider())
        {
            sed.GetBytes(seedBuffer);
        }
        // Each call seeds its own generator from four cryptographic bytes, so calls made close
        // together do not share a clock-based seed.
        Int32 Seed = BitConverter.ToInt32(seedBuffer, 0);
        System.Random rm = new System.Random(Seed);

        if (nMinVal == nMaxVal)
            return nMaxVal;
        else
        {
            if (nMinVal > nMaxVal)
            {
                nMyMinValue = nMaxVal;
                nMySpan = nMinVal - nMaxVal;
                // Next() is non-negative, so the remainder lies in 0 to span-1 before the offset
                // is added.
                return rm.Next() % nMySpan + nMyMinValue;
            }
            else
            {
                nMyMinValue = nMinVal;
                nMySpan = nMaxVal - nMinVal;
                return rm.Next() % nMySpan + nMyMinValue;
            }
        }

    }

    /// <summary>
    /// Decides a drop by testing whether a random draw falls in the block of hundreds given by the
    /// truncated inverse of the probability.
    /// </summary>
    public bool IsDropItem(float fProbaVal)
    {
        // For 0.5 this draws from 50 up to 299.
        int nVal = Randon((int)(fProbaVal * 100), (int)(100 / fProbaVal + 100));
        int nTmpVal = (int)(100 / fProbaVal / 100);
        // For 0.5, nTmpVal is 100 / 0.5 / 100 = 2, so the result is true only for draws 200 to
        // 299, which is 100 of the 250 possible values.
        if (nTmpVal != nVal / 100)
            return false;
        return true;
    }


    /// <summary>
    /// The coroutine runs on this component's GameObject, so deactivating that object stops it
    /// before the final re-enable.
    /// </summary>
    public void StartShowHidPlayer(float time, SkinnedMeshRenderer skinRenderer)
    {
        StartCoroutine(ShowHidPlayer(time, skinRenderer));
    }

    IEnumerator ShowHidPlayer(float time, SkinnedMeshRenderer skinRenderer)
    {
        // shake holds only the current frame's deltaTime, so the renderer stays hidden through the
        // wait unless that value modulo one second exceeds 0.5.
        float shake = 0;
        shake += Time.deltaTime;
        if (shake % 1.0f > 0.5f)
        {
            skinRenderer.enabled = true;

        }
        else
            skinRenderer.enabled = false;
        yield return new WaitForSeconds(time);
        // Always ends visible once the wait completes.
        skinRenderer.enabled = true;
    }

    public void StartShowHidWeapon(float time, GameObject gameObject)
    {
        StartCoroutine(ShowHideWeapon(time, gameObject));
    }

    IEnumerator ShowHideWeapon(float time, GameObject game)
    {
        float shake = 0;
        // GetComponent looks only on the given object, not its children.
        MeshRenderer meshRenderer = game.GetComponent<MeshRenderer>();
        shake += Time.deltaTime;
        if (shake % 1.0f > 0.5f)
        {
            meshRenderer.enabled = true;
        }
        else
            meshRenderer.enabled = false;
        yield return new WaitForSeconds(time);
        meshRenderer.enabled = true;
    }

    /// <summary>
    /// Static, so callers need no instance. Next(min, max) includes min, excludes max, and throws
    /// ArgumentOutOfRangeException when min exceeds max; for example, (1, 4) returns 1, 2 or 3.
    /// </summary>
    public static int GetIntNum(int min, int max)
    {
        //随机数种子
        byte[] seedBuffer = new byte[sizeof(Int32)];
        using (RNGCryptoServiceProvider sed = new RNGCryptoServiceProvider())
        {
            sed.GetBytes(seedBuffer);
        }
        Int32 Seed = BitConverter.ToInt32(seedBuffer, 0);
        System.Random rd = new System.Random(Seed);
        return rd.Next(min, max);
    }


    /// <summary>
    /// Builds a string of strlength characters, each decoded with gb2312 from one two-byte code
    /// produced by CreateRegionCode.
    /// </summary>
    public string GetRandomChinese(int strlength)
    {
        //与gb2312进行编码设置，兼容中文显示
        Encoding gb = Encoding.GetEncoding("gb2312");
        //生产存储随机数组
        object[] bytes = CreateRegionCode(strlength);

        StringBuilder str = new StringBuilder();//builder录入，最后生成str
        //根据生成的数组进行转码
        for (int i = 0; i < strlength; i++)
        {
            //转码
            string temp = gb.GetString((byte[])Convert.ChangeType(bytes[i], typeof(byte[])));
            str.Append(temp);
        }
        return str.ToString();
    }
    //根据传入的长度，生产相对应个数的中文随机字数字组，转换成十六进制
    private object[] CreateRegionCode(int strlength)
    {
        //创造字符，存储
        string[] rBase = new String[16] {    "0","1","2","3","4","5","6","7","8","9","a","b","c","d","e","f"};

        //空对象初始化，
        System.Random rnd = new System.Random();

        //定义一个object数组
        object[] bytes = new object[strlength];

        for (int i = 0; i < strlength; i++)
        {
            // The first byte's high hex digit is b, c or d because Next excludes its upper bound.
            // When it is d, the low digit is limited to 0 to 6.
            int num1 = rnd.Next(11, 14);
            string st1 = rBase[num1].Trim();

            //添加随机种子
            rnd = new System.Random(num1 * unchecked((int)DateTime.Now.Ticks) + i);
            int num2;
            //这样汉字的规范不易出现乱码
            if (num1 == 13)
                num2 = rnd.Next(0, 7);
            else
                num2 = rnd.Next(0, 16);
            string st2 = rBase[num2].Trim();

            //添加随机种子
            rnd = new System.Random(num2 * unchecked((int)DateTime.Now.Ticks) + i);
            //生成第二个随机数
            int num3 = rnd.Next(10, 16);
            string st3 = rBase[num3].Trim();

            //添加随机种子
            rnd = new System.Random(num3 * unchecked((int)DateTime.Now.Ticks) + i);
            int num4;
            // The second byte's high digit is a to f. Its low digit skips 0 after a and skips f
            // after f, which keeps the second byte between a1 and fe.
            if (num3 == 10)
                num4 = rnd.Next(1, 16);
            else
                if (num3 == 15)
                num4 = rnd.Next(0, 15);
            else
                num4 = rnd.Next(0, 16);
            string st4 = rBase[num4].Trim();

            //对字符编码
            byte byte1 = Convert.ToByte(st1 + st2, 16);
            byte byte2 = Convert.ToByte(st3 + st4, 16);
            byte[] str = new byte[] { byte1, byte2 };

            //将对应汉字返回到存储节点
            bytes.SetValue(str, i);
        }
        return bytes;
    }

    /// <summary>
    /// Converts a score to coins in tiers: nothing up to 1500, then 500-point bands paid at 0.02,
    /// 0.04 and 0.08 per point, and every point above 3000 at 0.12.
    /// </summary>
    public int ScoreCoin(int score)
    {
        float coin = 0;
        int yt = 0;
        int nt = 0;
        float[] ratio = new float[4]{
                0.02f,
                0.04f,
                0.08f,
                0.12f
           };
        if (score <= 1500)
        {
            coin = 0;
        }
        else
        {
            // For example, 2600 gives yt = 1100 / 500 = 2 full bands and nt = 100, so coin =
            // 500*0.02 + 500*0.04 + 100*0.08 = 38.
            yt = (score - 1500) / 500;//获取余分数个数
            // Capping at 3 keeps ratio[yt] in range and pays everything above 3000 at the last
            // rate. For example, 5000 gives 70 + 2000*0.12 = 310.
            if (yt > 3)
                yt = 3;

            nt = score - (1500 + 500 * yt);//获取剩余不足余分数个数
            for (int i = 0; i < yt; i++)
                coin += 500 * ratio[i];
            coin += nt * ratio[yt];
        }
        // The cast drops any fractional coin.
        return (int)coin;
    }

    /// <summary>
    /// Random coins for a finished match, chosen by the current scene. Random.Range with ints
    /// excludes its maximum, so a win in _SampleScene gives 40 to 59.
    /// </summary>
    public int FightCoin(bool isWin)
    {
        int fight = 0;
        if (isWin)
        {
            // Any other scene leaves the base at 0, so on a win the first-win bonus can be the
            // whole reward.
            if (GameMag.SelectScene() == GameMag._SampleScene)
            {
                fight = UnityEngine.Random.Range(40, 60);
            }
            if (GameMag.SelectScene() == GameMag._OneAndOneScene)
            {
                fight = UnityEngine.Random.Range(20, 30);
            }
            if (GameMag._Instant.FirstWin())
            {
                // Adds a flat 100 on top of the scene roll when FirstWin returns true.
                fight += 100;
            }
        }
        else
        {
            if (GameMag.SelectScene() == GameMag._SampleScene)
            {
                // Losses pay 15 to 34 in _SampleScene and 5 to 9 in _OneAndOneScene.
                fight = UnityEngine.Random.Range(15, 35);
            }
            if (GameMag.SelectScene() == GameMag._OneAndOneScene)
            {
                fight = UnityEngine.Random.Range(5, 10);
            }
        }
        return fight;

    }

    /// <summary>
    /// Maps a bullet or effect prefab name to its numeric string code, returning "0" for any name
    /// not listed. GetWeaponName reverses this mapping, so both switches must stay in step.
    /// </summary>
    public string MarryName(string name)
    {
        switch (name)
        {
            case "AntimatterGun_Bullet1":
                return "1";
            case "AntimatterGun_Bullet2":
                return "2";
            case "AntimatterGun_Bullet3":
                return "3";
            case "AntimatterGun_SuperBullet":
                return "4";
            case "Archer_Bullet1":
                return "5";
            case "Archer_SuperBullet":
                return "6";
            case "AWP_Bullet1":
                return "7";
            case "AWP_Bullet2":
                return "8";
            case "AWP_Bullet3":
                return "9";
            case "AWP_SuperBullet":
                return "10";
            case "ChickenPan_Bullet1":
                return "11";
            case "ChickenPan_Bullet2":
                return "12";
            case "ChickenPan_Bullet3":
                return "13";
            case "ChickenPan_SuperBullet":
                return "14";
            case "Firecracker_Bullet1":
                return "15";
            case "Firecracker_Bullet2":
                return "16";
            case "Firecracker_Bullet3":
                return "17";
            case "Firecracker_Bullet4":
                return "18";
            case "Firecracker_Bullet5":
                return "19";
            case "Firecracker_SuperBullet":
                return "20";
            case "FireWand_Bullet1":
                return "21";
            case "FireWand_Bullet2":
                return "22";
            case "FireWand_Bullet3":
                return "23";
            case "FireWand_Bullet4":
                return "24";
            case "FireWand_Bullet5":
                return "25";
            case "FireWand_Explosion":
                return "26";
            case "FireWand_Impact":
                return "27";
            case "FireWand_SuperBullet":
                return "28";
            case "IceWand_Bullet1":
                return "29";
            case "IceWand_Bullet2":
                return "30";
            case "IceWand_Bullet3":
                return "31";
            case "IceWand_Bullet4":
                return "32";
            case "IceWand_Explosion":
                return "33";
            case "IceWand_Impact":
                return "34";
            case "IceWand_SuperBullet":
                return "35";
            case "LaserGun_Bullet1":
                return "36";
            case "LaserGun_Bullet2":
                return "37";
            case "LaserGun_Bullet3":
                return "38";
            case "LaserGun_SuperBullet":
                return "39";
            case "MachineGun_Bullet":
                return "40";
            case "MachineGun_BulletNewPlayer":
                return "41";
            case "MachineGun_Explosion":
                return "42";
            case "MachineGun_Impact":
                return "43";
            case "MachineGun_SuperBullet":
                return "44";
            case "MASAS_Bullet1":
                return "45";
            case "MASAS_Bullet2":
                return "46";
            case "MASAS_Bullet3":
                return "47";
            case "MASAS_SuperBullet":
                return "48";
            case "MKB_Bullet1":
                return "49";
            case "MKB_Bullet2":
                return "50";
            case "MKB_Bullet3":
                return "51";
            case "MKB_SuperBullet":
                return "52";

            case "Arrow 01 Purple":
                return "53";
            case "Arrow 02 Dark":
                return "54";
            case "Arrow 02 Fire":
                return "55";
            case "Arrow 02 Freeze":
                return "56";
            case "Arrow 02 Light":
                return "57";
            case "Arrow 02 Poison":
                return "58";

            case "Hand Aura 01 Blue":
                return "59";
            case "Hand Aura 01 Green":
                return "60";
            case "Hand Aura 01 Purple":
                return "61";
            case "Hand Aura 01 Red":
                return "62";
            case "Hand Aura 01 Yellow":
                return "63";
            case "TurretsBullet_1":
                return "64";
            case "ChickenPan_Bullet4":
                return "65";

        }
        // "0" has no case in GetWeaponName, which turns it into the default "1" path.
        return "0";
    }

    /// <summary>
    /// Turns a code from MarryName into a folder/name path. Most folders repeat the part of the
    /// name before the underscore, while arrows and auras sit under Other.
    /// </summary>
    public string GetWeaponName(string num)
    {
        switch (num)
        {
            case "1":
                return "AntimatterGun/AntimatterGun_Bullet1";
            case "2":
                return "AntimatterGun/AntimatterGun_Bullet2";
            case "3":
                return "AntimatterGun/AntimatterGun_Bullet3";
            case "4":
                return "AntimatterGun/AntimatterGun_SuperBullet";
            case "5":
                return "Archer/Archer_Bullet1";
            case "6":
                return "Archer/Archer_SuperBullet";
            case "7":
                return "AWP/AWP_Bullet1";
            case "8":
                return "AWP/AWP_Bullet2";
            case "9":
                return "AWP/AWP_Bullet3";
            case "10":
                return "AWP/AWP_SuperBullet";
            case "11":
                return "ChickenPan/ChickenPan_Bullet1";
            case "12":
                return "ChickenPan/ChickenPan_Bullet2";
            case "13":
                return "ChickenPan/ChickenPan_Bullet3";
            case "14":
                return "ChickenPan/ChickenPan_SuperBullet";
            case "15":
                return "Firecracker/Firecracker_Bullet1";
            case "16":
                return "Firecracker/Firecracker_Bullet2";
            case "17":
                return "Firecracker/Firecracker_Bullet3";
            case "18":
                return "Firecracker/Firecracker_Bullet4";
            case "19":
                return "Firecracker/Firecracker_Bullet5";
            case "20":
                return "Firecracker/Firecracker_SuperBullet";
            case "21":
                return "FireWand/FireWand_Bullet1";
            case "22":
                return "FireWand/FireWand_Bullet2";
            case "23":
                return "FireWand/FireWand_Bullet3";
            case "24":
                return "FireWand/FireWand_Bullet4";
            case "25":
                return "FireWand/FireWand_Bullet5";
            case "26":
                return "FireWand/FireWand_Explosion";
            case "27":
                return "FireWand/FireWand_Impact";
            case "28":
                return "FireWand/FireWand_SuperBullet";
            case "29":
                return "IceWand/IceWand_Bullet1";
            case "30":
                return "IceWand/IceWand_Bullet2";
            case "31":
                return "IceWand/IceWand_Bullet3";
            case "32":
                return "IceWand/IceWand_Bullet4";
            case "33":
                return "IceWand/IceWand_Explosion";
            case "34":
                return "IceWand/IceWand_Impact";
            case "35":
                return "IceWand/IceWand_SuperBullet";
            case "36":
                return "LaserGun/LaserGun_Bullet1";
            case "37":
                return "LaserGun/LaserGun_Bullet2";
            case "38":
                return "LaserGun/LaserGun_Bullet3";
            case "39":
                return "LaserGun/LaserGun_SuperBullet";
            case "40":
                return "MachineGun/MachineGun_Bullet";
            case "41":
                return "MachineGun/MachineGun_BulletNewPlayer";
            case "42":
                return "MachineGun/MachineGun_Explosion";
            case "43":
                return "MachineGun/MachineGun_Impact";
            case "44":
                return "MachineGun/MachineGun_SuperBullet";
            case "45":
                return "MASAS/MASAS_Bullet1";
            case "46":
                return "MASAS/MASAS_Bullet2";
            case "47":
                return "MASAS/MASAS_Bullet3";
            case "48":
                return "MASAS/MASAS_SuperBullet";
            case "49":
                return "MKB/MKB_Bullet1";
            case "50":
                return "MKB/MKB_Bullet2";
            case "51":
                return "MKB/MKB_Bullet3";
            case "52":
                return "MKB/MKB_SuperBullet";

            case "53":
                return "Other/Arrow 01 Purple";
            case "54":
                return "Other/Arrow 02 Dark";
            case "55":
                return "Other/Arrow 02 Fire";
            case "56":
                return "Other/Arrow 02 Freeze";
            case "57":
                return "Other/Arrow 02 Light";
            case "58":
                return "Other/Arrow 02 Poison";

            case "59":
                return "Other/Hand Aura 01 Blue";
            case "60":
                return "Other/Hand Aura 01 Green";
            case "61":
                return "Other/Hand Aura 01 Purple";
            case "62":
                return "Other/Hand Aura 01 Red";
            case "63":
                return "Other/Hand Aura 01 Yellow";
            case "64":
                return "TurretsBullet/TurretsBullet_1";
            case "65":
                return "ChickenPan/ChickenPan_Bullet4";

        }
        // Unknown codes fall back to the path for code "1", AntimatterGun/AntimatterGun_Bullet1.
        return "1";
    }

    /// <summary>
    /// Loads and parses the SkillDescription text asset on every call. It returns the text of the
    /// first level element whose level attribute matches, under the first skill element whose type
    /// matches, or an empty string when none match.
    /// </summary>
    public string LoadSkillDescription(string type, string level)
    {
        XmlDocument doc = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities.
        doc.XmlResolver = null;
        TextAsset xmlFile = (TextAsset)Resources.Load("SkillDescription", typeof(TextAsset));
        doc.LoadXml(xmlFile.text);
        // Expects a root element named skills.
        XmlNodeList skillNodes = doc.SelectSingleNode("skills").ChildNodes;
        foreach (XmlElement xe in skillNodes)
        {
            if (xe.GetAttribute("type") == type)
            {
                foreach (XmlElement levelElement in xe)
                {
                    if (levelElement.GetAttribute("level") == level)
                    {
                        // Returns at the first match, so a later duplicate type or level is never
                        // read.
                        return levelElement.InnerText.ToString();
                    }
                }
            }
        }

        return string.Empty;
    }

}
