/*
 * Drives Form1 from outside through reflection on its non-public fields and methods, either
 * through the real Program.Main message loop or on forms built directly. RunMain starts a WinForms
 * timer before calling Main, so the timer's ticks arrive on the same thread's loop once the form
 * is up, and a callback can inspect or close the form. The direct tests call the tick and drawing
 * methods by name, set the binary column strings, and then sample fields or pixels. One test
 * rewrites config.xml beside the assembly and restores it afterwards, so it needs that file to be
 * there.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BinaryClock.Tests
{
    public class Form1Tests
    {
        static FieldInfo Field(string name)
        {
            // This returns null when Form1 has no non-public instance field of that name, so the
            // caller's GetValue then throws and the test fails.
            return typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        static object Call(object form, string name, params object[] args)
        {
            // The args must match the method's parameters in count and type, or Invoke throws.
            return typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        // Runs Program.Main as the exe does; onShown gets the form once the loop runs. If the form
        // is still open after ten seconds, the loop is ended and false returned.
        static bool RunMain(Action<Form1> onShown)
        {
            int ticks = 0;
            bool forced = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            // At 500 ms per tick, the second tick comes about one second in and hands over the
            // first open form; a count above 20 means roughly ten and a half seconds have passed
            // without the loop ending.
            timer.Tick += delegate
            {
                ticks++;
                if(ticks == 2)
                    onShown((Form1)Application.OpenForms[0]);
                else if(ticks > 20)
                {
                    forced = true;
                    Application.ExitThread();
                }
            };
            timer.Start();
            // Main is found as a non-public static method and invoked with no arguments; Invoke
            // blocks until Main returns.
            typeof(Form1).Assembly.GetType("BinaryClock.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            timer.Dispose();
            // True means the callback's own action ended the loop, not the time limit.
            return !forced;
        }

        [Fact]
        public void StartOpensTheClockWindowWithTheShippedConfig()
        {
            string text = null;
            bool visible = false;
            Pen pen = null;
            Assert.True(RunMain(delegate(Form1 form)
            {
                // The values are captured while the form is still open, because Close disposes it.
                text = form.Text;
                visible = form.Visible;
                pen = (Pen)Field("pen").GetValue(form);
                form.Close();
            }));
            Assert.Equal("Binary Clock 2.0", text);
            Assert.True(visible);
            // Width 3 and white are what the shipped config.xml produces.
            Assert.Equal(3, pen.Width);
            // The colours are compared as ARGB integers because Color equality also compares the
            // known-colour name, so a parsed white would not equal Color.White.
            Assert.Equal(Color.White.ToArgb(), pen.Color.ToArgb());
        }

        [Fact]
        public void ExitFromTheMenuClosesTheWindowAndEndsTheLoop()
        {
            Form1 shown = null;
            Assert.True(RunMain(delegate(Form1 form)
            {
                shown = form;
                ((MenuItem)Field("menuItemExit").GetValue(form)).PerformClick();
            }));
            // RunMain returning true shows that the loop ended, and IsDisposed shows that the
            // window itself was closed.
            Assert.True(shown.IsDisposed);
        }

        [Fact]
        public void TickShowsTheCurrentTimeInTheColumns()
        {
            // The culture is fixed so the long date text does not depend on the machine's
            // settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            using(Form1 form = new Form1())
            {
                Call(form, "timerTime_Tick", form, EventArgs.Empty);
                // The hour, minute and second fields hold binary strings. Converting each from
                // base 2 and padding it to two digits, with "1011" becoming 11, must rebuild the
                // time text set by the same tick.
                string shown = string.Format("{0:00}:{1:00}:{2:00}",
                    Convert.ToInt32((string)Field("hour").GetValue(form), 2),
                    Convert.ToInt32((string)Field("minute").GetValue(form), 2),
                    Convert.ToInt32((string)Field("second").GetValue(form), 2));
                Assert.Equal((string)Field("time").GetValue(form), shown);
                Assert.Equal(DateTime.Now.ToLongDateString(), (string)Field("date").GetValue(form));
            }
        }

        [Fact]
        public void ColumnsFillACircleForEachOneBitWithTheMostSignificantAtTheTop()
        {
            using(Form1 form = new Form1())
            using(Bitmap image = new Bitmap(480, 640))
            using(Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Black);
                // As a worked case, "001011" is minute 11 and "001101" is second 13, while hour 0
                // should leave its column with no filled circle.
                string[] columns = { "000000", "001011", "001101" };
                Field("hour").SetValue(form, columns[0]);
                Field("minute").SetValue(form, columns[1]);
                Field("second").SetValue(form, columns[2]);
                Call(form, "DrawHour", g);
                Call(form, "DrawMinute", g);
                Call(form, "DrawSecond", g);

                // These are the left edges of the hour, minute and second columns; adding 30 to x
                // and to each vPosition row samples a point inside that row's circle.
                int[] x = { 76, 210, 344 };
                int[] y = (int[])Field("vPosition").GetValue(form);
                for(int c = 0; c < 3; c++)
                {
                    string drawn = "";
                    for(int i = 0; i < 6; i++)
                        drawn += image.GetPixel(x[c] + 30, y[i] + 30).ToArgb() == Color.White.ToArgb() ? "1" : "0";
                    Assert.Equal(columns[c], drawn);
                }
            }
        }

        [Fact]
        public void ConfigChangesStyleColorSizeWidthAndBackgroundOnTheNextStart()
        {
            string dir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
            string configFile = Path.Combine(dir, "config.xml");
            string shipped = File.ReadAllText(configFile);
            try
            {
                using(Bitmap other = new Bitmap(7, 9))
                    other.Save(Path.Combine(dir, "other.png"));
                // FFFF0000 is opaque red and must set both the pen and the brush colour.
                File.WriteAllText(configFile, "<config><Style>bold</Style><Color>FFFF0000</Color>"
                    + "<FontSize>20</FontSize><Width>5</Width><BackGroung>other.png</BackGroung></config>");
                // The form is built after the file is written, which is what lets it pick up these
                // values.
                using(Form1 form = new Form1())
                {
                    Font font = (Font)Field("font").GetValue(form);
                    Pen pen = (Pen)Field("pen").GetValue(form);
                    Assert.True(font.Bold);
                    Assert.Equal(20, font.Size);
                    Assert.Equal(5, pen.Width);
                    Assert.Equal(Color.Red.ToArgb(), pen.Color.ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), ((SolidBrush)Field("brush").GetValue(form)).Color.ToArgb());
                    Assert.Equal(7, ((Image)Field("bachgroundImage").GetValue(form)).Width);
                }
            }
            finally
            {
                // This restores the shipped text even when an assertion fails, so later tests that
                // start the form see the usual config.
                File.WriteAllText(configFile, shipped);
                File.Delete(Path.Combine(dir, "other.png"));
            }
        }

        [Fact]
        public void PauseStopsTheClockAndChecksTheItemUntilChosenAgain()
        {
            using(Form1 form = new Form1())
            {
                System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)Field("timerTime").GetValue(form);
                MenuItem pause = (MenuItem)Field("menuItemPause").GetValue(form);
                // The timer is already running after construction, before any click.
                Assert.True(timer.Enabled);
                pause.PerformClick();
                // The first click stops the timer and checks the item, and the second click
                // reverses both.
                Assert.False(timer.Enabled);
                Assert.True(pause.Checked);
                pause.PerformClick();
                Assert.True(timer.Enabled);
                Assert.False(pause.Checked);
            }
        }
    }
}
