using System.Linq;
using MelmeBex.CommonLibrary.GeneralLibrary.Net;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class BytesBuilderTests
    {
        [Fact]
        public void AppendRemoveGetAndSearch()
        {
            var builder = new BytesBuilder(4);
            builder.Append(Enumerable.Range(0, 10).Select(i => (byte)i).ToArray());
            Assert.Equal(10u, builder.Length);

            builder.Remove(2, 3);
            Assert.Equal(new byte[] { 0, 1, 5, 6, 7, 8, 9 }, builder.GetElements(0, builder.Length));
            Assert.Equal(2, builder.Search(5));
            Assert.Equal(-1, builder.Search(3));

            builder.Remove(2);
            Assert.Equal(new byte[] { 5, 6, 7, 8, 9 }, builder.GetElements(0, builder.Length));
            byte[] tail = null;
            Assert.Equal(2u, builder.GetElements(3, 10, ref tail));
            Assert.Equal(new byte[] { 8, 9 }, tail);

            builder.Append((ushort)0x0201);
            Assert.Equal(1, builder.GetElement(5));
            Assert.Equal(0, builder.GetElement(100));

            builder.Clear();
            Assert.Equal(0u, builder.Length);
            Assert.Equal(-1, builder.Search(5));
        }
    }
}
