/*
 * Checks how Config turns the raw text of each config element into settings and how CheckConfig
 * decides whether the result is valid. Each test builds a fresh Config, feeds strings through the
 * setters, then reads the getters or Status.
 */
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
            // The eight hex digits are read in pairs as alpha, red, green, blue: 80 is alpha 128,
            // FF is red 255, 00 is green 0 and 10 is blue 16.
            config.SetColor("80FF0010");
            Assert.Equal(Color.FromArgb(0x80, 0xFF, 0x00, 0x10), config.GetColor());
        }

        [Fact]
        public void OnlyTheExactTextBoldSelectsBold()
        {
            Config config = new Config();
            config.SetBold("bold");
            Assert.True(config.GetBold());
            // The match is case-sensitive, so a capital B turns bold back off after the earlier
            // true.
            config.SetBold("Bold");
            Assert.False(config.GetBold());
        }

        [Fact]
        public void CheckConfigRejectsAZeroWidthOrFontSizeOrNoBackground()
        {
            Config zeroWidth = new Config();
            zeroWidth.SetWidth("0");
            zeroWidth.SetBackGroung("background.png");
            // A background is given so that the zero width alone is what makes the check fail.
            zeroWidth.CheckConfig();
            Assert.False(zeroWidth.Status());

            Config zeroFontSize = new Config();
            zeroFontSize.SetFontSize("0");
            zeroFontSize.SetBackGroung("background.png");
            zeroFontSize.CheckConfig();
            Assert.False(zeroFontSize.Status());

            // readConfig gives null for each element of a missing or unreadable file.
            Config missingFile = new Config();
            missingFile.SetColor(null);
            missingFile.SetFontSize(null);
            missingFile.SetWidth(null);
            missingFile.SetBackGroung(null);
            missingFile.CheckConfig();
            Assert.False(missingFile.Status());

            // A missing element keeps its default.
            Config defaults = new Config();
            defaults.SetColor(null);
            defaults.SetFontSize(null);
            defaults.SetWidth(null);
            defaults.SetBackGroung("background.png");
            defaults.CheckConfig();
            // A background alone is enough for the check to pass, and reading the colour back
            // shows the null setter left white in place.
            Assert.True(defaults.Status());
            Assert.Equal(Color.White, defaults.GetColor());
        }
    }
}
