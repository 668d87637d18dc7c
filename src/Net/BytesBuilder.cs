/*
 * Collects bytes in a growable array and lets callers read, search and cut them out, with helpers
 * that convert integers to and from bytes. Append grows _bs to exactly the size it needs, copies
 * the new bytes after the stored ones and advances _length. Remove rebuilds the array without the
 * cut range. Once the data fits again, it shrinks a grown array back to its initial size.
 */
using MelmeBex.CommonLibrary.GeneralLibrary.Net;
using System;
using System.Collections.Generic;
using System.Text;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Net
{
    /// <summary>
    /// 一个比List<byte>效率高的byte[]构造器
    /// </summary>
    public class BytesBuilder
    {
        #region 变量
        /// <summary>
        /// Backing store. Its allocated size can exceed _length.
        /// </summary>
        private byte[] _bs;
        /// <summary>
        /// Number of valid bytes at the front of _bs. Each append writes at this offset.
        /// </summary>
        private UInt32 _length;
        /// <summary>
        /// Initial allocation, which is never changed after construction. Remove uses it as the
        /// size to shrink back to.
        /// </summary>
        private UInt32 _capacity;
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造器
        /// </summary>
        /// <param name="initLength">当前数组长度默认为0，初始化构造器长度，从0-initLength，一定好初始化长度</param>
        public BytesBuilder(UInt32 initLength)
        {
            _capacity = initLength;

            _bs = new byte[_capacity];
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 扩容
        /// </summary>
        /// <param name="added">本次需要增加的长度</param>
        private void _ExpandCapacity(UInt32 added)
        {
            byte[] newbs = new byte[_bs.Length];
            Array.Copy(_bs, newbs, _bs.Length);
            // The new size is the old size plus added. Append passes exactly the shortfall, so a
            // 4-byte array holding 3 bytes grows to 5 for a 2-byte append.
            _bs = new byte[_bs.Length + added];
            Array.Copy(newbs, _bs, newbs.Length);
        }

        /// <summary>
        /// 缩小
        /// </summary>
        /// <param name="removedLength"></param>
        private void _ReduceCapacity(UInt32 removedLength)
        {
            // Keeps the first Length - removedLength bytes. Remove only calls this when _length is
            // below _capacity, so no stored data is cut.
            byte[] newbs = new byte[_bs.Length - removedLength];
            Array.Copy(_bs, newbs, newbs.Length);
            _bs = new byte[newbs.Length];
            newbs.CopyTo(_bs, 0);
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 当前bytes构造器的长度
        /// </summary>
        public UInt32 Length { get => _length; }

        /// <summary>
        /// 添加bytes数组
        /// </summary>
        /// <param name="value"></param>
        public void Append(byte[] value)
        {
            Append(value, (UInt32)value.Length);
        }

        /// <summary>
        /// 添加byte
        /// </summary>
        /// <param name="value"></param>
        public void Append(byte value)
        {
            byte[] b = new byte[1];
            b[0] = value;
            Append(b);
        }
        /// <summary>
        /// 添加UInt16
        /// </summary>
        /// <param name="value"></param>
        public void Append(UInt16 value)
        {
            // BitConverter uses the platform byte order, so on a little-endian machine 0x1234 is
            // appended as 34 12. The UInt32 and UInt64 overloads work the same way.
            byte[] b = BitConverter.GetBytes(value);
            Append(b);
        }
        /// <summary>
        /// 添加UInt32
        /// </summary>
        /// <param name="value"></param>
        public void Append(UInt32 value)
        {
            byte[] b = BitConverter.GetBytes(value);
            Append(b);
        }
        /// <summary>
        /// 添加UInt64
        /// </summary>
        /// <param name="value"></param>
        public void Append(UInt64 value)
        {
            byte[] b = BitConverter.GetBytes(value);
            Append(b);
        }

        /// <summary>
        /// 将指定的字节数组素材，拷贝到构造器后面（并增加数组长度）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="len"></param>
        public void Append(byte[] value, UInt32 len)
        {
            //倘若数组长度超过容量，即扩展（新申请空间，拷贝现有数据）
            if (_length + len > _bs.Length)
                _ExpandCapacity((UInt32)(_length + len - _bs.Length));
            //将拷贝到构造器后面
            Array.Copy(value, 0, _bs, _length, len);
            //指针后移
            _length += len;
        }

        /// <summary>
        /// 从数组的startindex开始，截取（移除（后面的元素左移到前面）并减少数组长度）长度为len的元素
        /// </summary>
        /// <param name="startindex">开始截取的位置</param>
        /// <param name="len">截取长度</param>
        public void Remove(UInt32 startindex, UInt32 len)
        {
            // Asking to cut more bytes than are stored returns silently. Callers also keep
            // startindex + len within Length, so the tail copy count stays valid.
            if (this._length < len)
                return;
            byte[] temp = new byte[this._length - len];
            Array.Copy(this._bs, 0, temp, 0, startindex);
            // The result is the bytes before the cut followed by the bytes after it. For Length
            // 10, Remove(2,3) keeps bytes 0-1 and 5-9, giving 7.
            Array.Copy(this._bs, startindex + len, temp, startindex, this._length - len - startindex);
            // The array keeps its size but is reallocated, so bytes past the new length read as
            // zero.
            this._bs = new byte[this._bs.Length];
            Array.Copy(temp, 0, this._bs, 0, temp.Length);
            this._length -= len;
            // The array only shrinks when it has grown past the initial size and the data now fits
            // below that size. With an initial size of 8 grown to 12, Remove(0,6) leaves 6 bytes
            // and trims the array to 8. With an initial size of 0 this never holds.
            if (this._length < this._capacity && this._bs.Length > this._capacity)
            {
                this._ReduceCapacity((uint)this._bs.Length - this._capacity);
            }
        }

        /// <summary>
        /// 从数组的下标0开始，截取长度为len的元素。等价于Remove(0,len)
        /// </summary>
        /// <param name="len">截取长度</param>
        public void Remove(UInt32 len)
        {
            Remove(0, len);
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            // Removes every stored byte. When the initial size is above zero, this also trims a
            // grown array back to it.
            Remove(_length);
        }

        /// <summary>
        /// 从索引startindex开始，获取长度为len的数组
        /// </summary>
        /// <param name="startindex"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public byte[] GetElements(UInt32 startindex, UInt32 len)
        {
            // Copies len bytes from the backing array without comparing against Length. Array.Copy
            // throws if the range runs past the allocated size.
            byte[] b = new byte[len];
            Array.Copy(_bs, startindex, b, 0, len);
            return b;

        }
        /// <summary>
        /// 从索引startindex开始，获取长度为len的数组（引用传值，同时返回可截取的长度）
        /// </summary>
        /// <param name="startindex"></param>
        /// <param name="len"></param>
        /// <param name="elements"></param>
        /// <returns>返回求得的可截取的长度</returns>
        public UInt32 GetElements(UInt32 startindex, UInt32 len, ref byte[] elements)
        {
            UInt32 realLen;
            {
                // Clamps the range to the stored data. Length 10, startindex 7 and len 5 give
                // available 3, so 3 bytes are returned. A startindex at or past Length yields an
                // empty array and 0.
                UInt32 available = startindex < _length ? _length - startindex : 0;
                realLen = len < available ? len : available;
                byte[] b = new byte[realLen];
                Array.Copy(_bs, startindex, b, 0, realLen);
                elements = b;

                return realLen;
            }
        }
        /// <summary>
        /// 从索引startindex开始，获取长度为len的string
        /// </summary>
        /// <param name="startindex"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public string GetElements(UInt32 startindex, UInt32 len, Encoding encoding)
        {
            // Goes through the unclamped overload, so its range rules apply before decoding.
            byte[] b = GetElements(startindex, len);
            return encoding.GetString(b);
        }

        /// <summary>
        /// 根据索引获取byte内容
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public byte GetElement(UInt32 index)
        {
            // An out-of-range index returns 0, which looks the same as a stored zero byte.
            if (index >= _length)
                return 0;
            else
                return _bs[index];
        }

        /// <summary>
        /// 查询某字符所在的首次索引
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Int32 Search(byte value)
        {
            // Searches only the stored bytes and returns -1 when the value is absent.
            return Array.IndexOf(_bs, value, 0, (int)_length);
        }

        /// <summary>
        /// byte[4] 转 UInt32 整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt32 Bytes2Int32(byte[] value)
        {
            // Reads the first four bytes in platform byte order. Extra bytes are ignored, and
            // fewer than four throw.
            return BitConverter.ToUInt32(value, 0);
        }
        /// <summary>
        /// byte[2] 转 UInt16 整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt16 Bytes2Int16(byte[] value)
        {
            return BitConverter.ToUInt16(value, 0);
        }
        /// <summary>
        /// char[2] 转 UINT16整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt16 Bytes2Int16(char[] value)
        {
            byte[] byteValue;
            byteValue = new byte[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                // Each char keeps only its low 8 bits, so 0x0141 becomes 0x41.
                byteValue[i] = (byte)value[i];
            }
            return Bytes2Int16(byteValue);
        }
        /// <summary>
        /// char[4] 转 UInt32 整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UInt32 Bytes2Int32(char[] value)
        {
            byte[] byteValue;
            byteValue = new byte[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                // Truncates chars the same way as the UInt16 version, so at least four chars are
                // needed.
                byteValue[i] = (byte)value[i];
            }
            return Bytes2Int32(byteValue);
        }
        #endregion
    }
}
