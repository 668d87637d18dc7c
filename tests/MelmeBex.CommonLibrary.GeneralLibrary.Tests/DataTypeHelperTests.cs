using System;
using MelmeBex.CommonLibrary.GeneralLibrary.Net;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class DataTypeHelperTests
    {
        [Fact]
        public void ChecksNumbersEmptyAndDates()
        {
            Assert.True(DataTypeHelper.IsEmpty(""));
            Assert.False(DataTypeHelper.IsEmpty("x"));
            Assert.True(DataTypeHelper.IsEmpty(DBNull.Value));
            Assert.False(DataTypeHelper.IsEmpty((object)1));
            Assert.True(DataTypeHelper.IsInt("123"));
            Assert.False(DataTypeHelper.IsInt("12a"));
            Assert.True(DataTypeHelper.IsInt16("-32768"));
            Assert.False(DataTypeHelper.IsInt16("32768"));
            Assert.True(DataTypeHelper.IsInt32("2147483647"));
            Assert.False(DataTypeHelper.IsInt32("2147483648"));
            Assert.True(DataTypeHelper.IsInt64("-9223372036854775808"));
            Assert.False(DataTypeHelper.IsInt64("9223372036854775808"));
            Assert.True(DataTypeHelper.IsUInt16("65535"));
            Assert.False(DataTypeHelper.IsUInt16("-1"));
            Assert.True(DataTypeHelper.IsUInt32("4294967295"));
            Assert.False(DataTypeHelper.IsUInt32("4294967296"));
            Assert.True(DataTypeHelper.IsUInt64("18446744073709551615"));
            Assert.False(DataTypeHelper.IsUInt64("-5"));
            Assert.True(DataTypeHelper.IsSingle("1.5"));
            Assert.False(DataTypeHelper.IsSingle("x"));
            Assert.True(DataTypeHelper.IsDouble("-2.5"));
            Assert.False(DataTypeHelper.IsDouble("abc"));
            Assert.True(DataTypeHelper.IsUInt("4294967295"));
            Assert.False(DataTypeHelper.IsUInt("12345678901"));
            Assert.True(DataTypeHelper.IsNumeric("-12.5"));
            Assert.False(DataTypeHelper.IsNumeric("1e5"));
            Assert.True(DataTypeHelper.IsDateTime("2024-02-29 10:00"));
            Assert.False(DataTypeHelper.IsDateTime("2023-02-29"));
        }

        [Fact]
        public void ByteConversionsAgreeWithBytesBuilder()
        {
            byte[] four = { 0x78, 0x56, 0x34, 0x12 };
            char[] chars = { (char)0x78, (char)0x56, (char)0x34, (char)0x12 };
            Assert.Equal(0x12345678u, DataTypeHelper.Bytes2Int32(four));
            Assert.Equal((ushort)0x5678, DataTypeHelper.Bytes2Int16(four));
            Assert.Equal(0x12345678u, DataTypeHelper.Bytes2Int32(chars));
            Assert.Equal((ushort)0x5678, DataTypeHelper.Bytes2Int16(new[] { (char)0x78, (char)0x56 }));
            Assert.Equal(DataTypeHelper.Bytes2Int32(four), BytesBuilder.Bytes2Int32(four));
            Assert.Equal(DataTypeHelper.Bytes2Int16(four), BytesBuilder.Bytes2Int16(four));
            Assert.Equal(DataTypeHelper.Bytes2Int32(chars), BytesBuilder.Bytes2Int32(chars));
            Assert.Equal(DataTypeHelper.Bytes2Int16(chars), BytesBuilder.Bytes2Int16(chars));
        }
    }
}
