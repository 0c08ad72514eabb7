/*
 * Builds and reads a message body as a flat byte array. Strings take a 4-byte UTF-8 byte count
 * followed by their bytes, ints and floats take 4 bytes, and Int16 takes 2, all in BitConverter's
 * host order. Fields are read back in the same order by passing each getter's returned end as the
 * next start. When the buffer is null or too short, a getter returns 0 or "" and leaves end
 * unchanged.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;

public class ProtocolBytes : ProtocolBase
{
    //字节数组
    public byte[] bytes;
    /// <summary>
    /// 解码
    /// </summary>
    /// <param name="readbuff"></param>
    /// <param name="start"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    public override ProtocolBase Decode(byte[] readbuff, int start, int length)
    {
        // Works as a prototype: it builds a new instance and copies the bytes, so the later shift
        // of the receive buffer cannot change the message.
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.bytes = new byte[length];
        Array.Copy(readbuff, start, protocol.bytes, 0, length);
        return protocol;
    }
    /// <summary>
    /// 编码
    /// </summary>
    /// <returns></returns>
    public override byte[] Encode()
    {
        // Returns the array itself, so edits made after Encode show up in the returned bytes.
        return this.bytes;
    }
    /// <summary>
    /// 协议名
    /// </summary>
    /// <returns></returns>
    public override string GetName()
    {
        // For a body built with AddString("Logout") followed by more fields, this returns
        // "Logout".
        return GetString(0);
    }
    /// <summary>
    /// 内容
    /// </summary>
    /// <returns></returns>
    public override string GetDesc()
    {
        string str = "";
        if (bytes == null)
        {
            return str;
        }
        // Example: [4,0,0,0] gives "4 0 0 0 ", with a trailing space.
        for (int i = 0; i < bytes.Length; i++)
        {
            int b = (int)bytes[i];
            str = str + b.ToString() + " ";
        }
        return str;
    }
    /// <summary>
    /// 所谓的协议添加的解释如下：
    ///例如协议内容为“echo”，其所对应的bytes格式应该为
    ///[length]echo
    ///比如字符串为“echo“，则对应的bytes格式应该为
    ///[4,0,0,0,'e','c','h','o']
    ///一个int类型的占用4个字节，echo占用四个字节，那么总共协议长度为8 字节[]的前四位
    ///
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    //添加一个字符串
    public void AddString(string str)
    {
        //首先将字符串解析出来
        Int32 len = System.Text.Encoding.UTF8.GetBytes(str).Length;
        // The prefix counts UTF-8 bytes, not characters; "中" has length 1 but is written as prefix
        // 3 and three bytes.
        byte[] b = System.BitConverter.GetBytes(len);  //Byte[]
        byte[] c = System.Text.Encoding.UTF8.GetBytes(str); //Byte[]
        //此处开始计算添加的内容  若协议内容为“echo”
        // 最后 A = [4, 0, 0, 0, 'e', 'c','h','o']
        //即当预定义字节数组bytes没有数据的时候 Concat得到的数据就是len中的数据，
        if (this.bytes == null)
        {
            // Concat followed by ToArray allocates a new array for each append and copies the
            // whole existing body.
            this.bytes = b.Concat(c).ToArray();
        }
        else
        {
            //顺序加（b,c）
            this.bytes = this.bytes.Concat(b).Concat(c).ToArray();
        }
    }
    //字符串格式为：【len（字符串长度@int型@4字节）】+内容，解析的时候内容从start后第四个字节开始
    public string GetString(int start, ref int end)
    {//得到前四个字节的数据
        if (this.bytes == null)
        {
            return "";
        }
        if (this.bytes.Length < start + 4)
        {
            return "";
        }
        //将start处四个字节的长度数据解析出来   如 A = [4, 0, 0, 0, 'e', 'c','h','o']
        Int32 strLen = System.BitConverter.ToInt32(this.bytes, start);
        // Rejects a prefix that is negative or longer than the bytes left after it; for
        // [4,0,0,0,'e','c','h','o'] at start 0 it allows up to 8 - 0 - 4 = 4.
        if (strLen < 0 || strLen > bytes.Length - start - 4)
        {
            return "";
        }
        //解析字符串数据
        string str = System.Text.Encoding.UTF8.GetString(this.bytes, start + 4, strLen);
        // 返回下一个数据的起始位置
        end = start + 4 + strLen;
        return str;
    }
    //不带ref参数的重载
    public string GetString(int start)
    {
        // The end offset is thrown away, so this overload only suits single reads at a known
        // offset.
        int end = 0;
        return GetString(start, ref end);

    }

    //添加一个int16类型 占2个字节
    public void AddInt16(Int16 num)
    {
        Byte[] b = BitConverter.GetBytes(num);
        if (this.bytes == null)
        {
            this.bytes = b;
        }
        else
        {
            this.bytes = this.bytes.Concat(b).ToArray();
        }
    }
    public Int16 GetInt16(int start, ref int end)
    {
        if (this.bytes == null)
        {
            return 0;

        }
        // At least two bytes must remain from start for ToInt16.
        if (this.bytes.Length < start + 2)
        {
            return 0;
        }
        end = start + 2;
        return System.BitConverter.ToInt16(bytes, start);
    }
    public void AddInt(int num)
    {
        Byte[] b = BitConverter.GetBytes(num);
        if (this.bytes == null)
        {
            this.bytes = b;
        }
        else
        {
            this.bytes = this.bytes.Concat(b).ToArray();
        }
    }
    public int GetInt(int start, ref int end)
    {
        if (this.bytes == null)
        {
            return 0;
        }
        if (this.bytes.Length < start + 4)
        {
            return 0;
        }
        // end moves by 4 only on success, so a failed read leaves the caller's offset where it
        // was.
        end = start + 4;
        return System.BitConverter.ToInt32(bytes, start);
    }
    public int GetInt(int start)
    {
        int end = 0;
        return GetInt(start, ref end);
    }

    public void AddFloat(float num)
    {
        Byte[] b = BitConverter.GetBytes(num);
        if (this.bytes == null)
        {
            this.bytes = b;
        }
        else
        {
            this.bytes = this.bytes.Concat(b).ToArray();
        }
    }
    public float GetFloat(int start, ref int end)
    {
        if (this.bytes == null)
        {
            return 0;
        }
        if (this.bytes.Length < start + 4)
        {
            return 0;
        }
        // A float takes the same 4-byte slot as an int, so fields can be skipped by offset without
        // knowing their type.
        end = start + 4;
        return System.BitConverter.ToSingle(bytes, start);
    }
    public float GetFloat(int start)
    {
        int end = 0;
        return GetFloat(start, ref end);
    }
    /// <summary>
    /// 获取字符串的字节长度
    /// </summary>
    /// <param name="str">字符串</param>
    /// <returns></returns>
    public static int GetLength(string str)
    {
        // Counts characters by ASCII byte: characters that ASCIIEncoding cannot encode come out as
        // byte 63 and are counted as 2, the rest as 1.
        if (str.Length == 0)
            return 0;
        ASCIIEncoding ascii = new ASCIIEncoding();
        int tempLen = 0;
        byte[] s = ascii.GetBytes(str);
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == 63)
            {
                tempLen += 2;
            }
            else
            {
                tempLen += 1;
            }
        }
        return tempLen;
    }
}
