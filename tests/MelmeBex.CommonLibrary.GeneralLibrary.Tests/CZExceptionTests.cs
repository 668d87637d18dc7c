using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using MelmeBex.CommonLibrary.GeneralLibrary;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class CZExceptionTests
    {
        [Fact]
        public void ConstructorsSetMessageCodeClassAndMethod()
        {
            var ex = new CZException(5, typeof(CZExceptionTests), "bad input", "full text");
            Assert.Equal("bad input", ex.Message);
            Assert.Equal(5, ex.Code);
            Assert.Equal(typeof(CZExceptionTests), ex.ClassType);
            Assert.Equal(nameof(ConstructorsSetMessageCodeClassAndMethod), ex.MethodName);
            Assert.Equal("Code:5\r\nmessage:bad input\r\nType:" + typeof(CZExceptionTests) + "\r\n方法名称:"
                + nameof(ConstructorsSetMessageCodeClassAndMethod) + "\r\nFull Description:\r\nfull text", ex.ToString());

            var inner = new InvalidOperationException("inner failed");
            var wrapped = new CZException(typeof(string), inner);
            Assert.Equal("inner failed", wrapped.Message);
            Assert.Equal(0, wrapped.Code);
            Assert.Equal(typeof(string), wrapped.ClassType);
            Assert.Equal(inner.ToString(), wrapped.FullMessage);

            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, ex);
            stream.Position = 0;
            Assert.Equal(ex.ToString(), formatter.Deserialize(stream).ToString());
        }
    }
}
