using System.Drawing;
using Xunit;

namespace BinaryClock.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SetColorReadsAlphaRedGreenBlueHex()
        {
            Config config = new Config();
            config.SetColor("80FF0010");
            Assert.Equal(Color.FromArgb(0x80, 0xFF, 0x00, 0x10), config.GetColor());
        }

        [Fact]
        public void OnlyTheExactTextBoldSelectsBold()
        {
            Config config = new Config();
            config.SetBold("bold");
            Assert.True(config.GetBold());
            config.SetBold("Bold");
            Assert.False(config.GetBold());
        }

        [Fact]
        public void CheckConfigRejectsAZeroWidthOrFontSize()
        {
            Config zeroWidth = new Config();
            zeroWidth.SetWidth("0");
            zeroWidth.CheckConfig();
            Assert.False(zeroWidth.Status());

            Config zeroFontSize = new Config();
            zeroFontSize.SetFontSize("0");
            zeroFontSize.CheckConfig();
            Assert.False(zeroFontSize.Status());

            Config defaults = new Config();
            defaults.CheckConfig();
            Assert.True(defaults.Status());
        }
    }
}
