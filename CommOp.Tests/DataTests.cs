using CommOp;
using CommOp.Data;
using Xunit;

namespace CommOp.Tests
{
    public class DataTests
    {
        [Fact]
        public void HexRoundTrip()
        {
            byte[] bytes = CommonData.GetBytesFromHexString("41 0d 0A");
            Assert.Equal(new byte[] { 0x41, 0x0D, 0x0A }, bytes);
            Assert.Equal("41 0D 0A", CommonData.GetViewString(bytes, emViewFormat.Hex));
        }
    }
}
