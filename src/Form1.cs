using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Text;

namespace BinaryClock
{
    /// <summary>
    /// The window is drawn only from timerTime_Tick, so nothing appears until the first tick, and
    /// the picture is rebuilt from scratch every second.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        private System.Drawing.Graphics g;
        private string hour;
        private string minute;
        private string second;
        private string time;
        private string date;
        private SizeF dateString;
        private SizeF timeSting;
        private Image bachgroundImage;
        private Brush brush;
        private Pen pen;
        private Font font;
        /// <summary>
        /// These are the top y of the six circle rows, 86 px apart. With 60 px circles that leaves
        /// a 26 px gap. Index 0 is the most significant bit.
        /// </summary>
        private int[] vPosition;

        private Config config;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.Timer timerTime;
        private System.Windows.Forms.MenuItem menuItemPause;

             
        public Form1()
        {       
            InitializeComponent();

            //Inicialize clocks trees
            hour = "000000"; // 6 bits = 6 circles
            minute = "000000";// 6 bit = 6 circles
            second = "000000";// 6 bite = 6 circles
            
            //Vertical position of cicles
            vPosition = new int[]{74, 160, 246, 332, 418, 504};// 6 bits in vertical direction

            //Load configuration file
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The config has to load first, because the background, brush, pen and font below all
            // read from it.
            LoadConfig(Path.Combine(dir, "config.xml"));

            //Inicialize background image
            bachgroundImage = new Bitmap(Path.Combine(dir, config.GetBackGround()));

            //Inicialize graphics
            brush = new SolidBrush(config.GetColor());
            pen = new Pen(config.GetColor(), config.GetWidth());           
            if(config.GetBold())
                font = new Font(FontFamily.GenericSerif, config.GetFontSize(), FontStyle.Bold);
            else
                font = new Font(FontFamily.GenericSerif, config.GetFontSize(), FontStyle.Regular);            
            // From here on only the brush, pen, font and background image are used, so config is
            // not read again.
            config = null;
            dir = null;
            // Started only now, so that no tick draws before the background, brush, pen and font exist.
            timerTime.Enabled = true;
        }

        //Load configuraction file and save configuration into objecr
        private void LoadConfig(string configFile)
        {
            //Load configuration file
            config = new Config();
            
            //Bold or normal font
            config.SetBold(readConfig(configFile,"Style"));
            
            //Color of font and graphic elements
            config.SetColor(readConfig(configFile,"Color"));
                  
            //Size of mono spaces font
            config.SetFontSize(readConfig(configFile,"FontSize"));
            
            //Line width
            config.SetWidth(readConfig(configFile,"Width"));
            
            //Background image
            config.SetBackGroung(readConfig(configFile,"BackGroung"));
                        
            //Testing configuration file for valid format
            config.CheckConfig();

            // Status is true only when CheckConfig found a non-zero width and font size, and a
            // background image name.
            if(!config.Status())
            {
                MessageBox.Show("Invalid configuration file. Application will be terminated."
                    ,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Read value from configurtion file.
        /// </summary>
        /// <param name="configFile">Path to configuration file.</param>
        /// <param name="element">Configuration parameter name.</param>
        /// <returns></returns>
        private string readConfig(string configFile, string element)
        {
            // This stays null if the element is missing or the file cannot be read, and callers
            // receive that null.
            string elContent = null;
            XmlTextReader xmlReader = null;
            try 
            {
                xmlReader = new XmlTextReader(configFile);
                xmlReader.XmlResolver = null;
                                                              
                // The whole file is scanned, so if an element appears more than once the last one
                // wins. Each call reopens the file, so loading five settings means five passes.
                while(xmlReader.Read())
                {
                    if(xmlReader.IsStartElement(element))
                    {
                        // This steps from the start tag to its text node, whose Value is the
                        // setting text.
                        xmlReader.Read();
                        elContent = xmlReader.Value;
                    }
                }     
            }
            catch(XmlException ex)
            {
                MessageBox.Show(ex.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);                    
            }
            catch(FileNotFoundException ex)
            {
                MessageBox.Show(ex.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);  
            }
            finally
            {
                // Closed here too when Read throws, so the file is not left open.
                xmlReader.Close();
            }

            return elContent;
        }

        //Exit aplication via context menu
        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            // Disposing the form closes it, which ends Application.Run.
            Dispose();
        }

        //Create once per app runtime, when app set focus for first time
        private void Form1_Load(object sender, System.EventArgs e)
        {
        }

        //Draw second cirles
        private void DrawSecond(Graphics g)
        {
            for(int i = 0; i < 6;i++)
            {
                // A '1' fills the circle; any other character draws only its outline. The columns
                // sit at x 76, 210 and 344, which is 134 px apart.
                if(second.Substring(i,1) == "1")
                    g.FillEllipse(brush,344,vPosition[i],60,60);
                else
                   g.DrawEllipse(pen,344,vPosition[i],60,60);                
            }
        }
        
        //Draw minute cirles
        private void DrawMinute(Graphics g)
        {
            for(int i = 0; i < 6;i++)
            {
                if(minute.Substring(i,1) == "1")
                    g.FillEllipse(brush,210,vPosition[i],60,60);
                else
                   g.DrawEllipse(pen,210,vPosition[i],60,60);
            }
        }

        //Draw hour cirles
        private void DrawHour(Graphics g)
        {
            for(int i = 0; i < 6;i++)
            {
                if(hour.Substring(i,1) == "1")
                    g.FillEllipse(brush,76,vPosition[i],60,60);
                else
                    g.DrawEllipse(pen,76,vPosition[i],60,60);
            }
        }
       
     
        //Callaback if ticks timer event for time computing
        private void timerTime_Tick(object sender, System.EventArgs e)
        {
            //Date and time in current formats
            date = DateTime.Now.ToLongDateString();
            // The long time format follows the current culture, and VypocetHodin checks this text
            // for a "PM" suffix.
            time = DateTime.Now.ToLongTimeString();
            
            //Convert hours minutes and secon in to binary tree
            VypocetHodin();

            //Create image for doublebufering graphics
            Bitmap image = new Bitmap(this.Width,this.Height);
            // Each frame is drawn onto an off-screen bitmap the size of the form, then copied to
            // the screen in a single call, so a half-drawn frame is never shown.
            Graphics g = this.CreateGraphics();
            Graphics myg = Graphics.FromImage(image);

            //Paint backgound image
            myg.DrawImage(bachgroundImage,0,0);
            myg.DrawImage(bachgroundImage,0,0);
           
            dateString = myg.MeasureString(date,font);
            // The text is centred: x = (Width - text width) / 2. For example, an 800 px form with
            // 300 px text gives x = 250.
            myg.DrawString(date, font,brush,(this.Width-dateString.Width)/2,10);
   
            timeSting = myg.MeasureString(time,font);
            // The time sits at y 590, below the last row, which ends at 504 + 60 = 564.
            myg.DrawString(time,font,brush,(this.Width-timeSting.Width)/2,590);

            //Paint clock
            DrawHour(myg);
            DrawMinute(myg);
            DrawSecond(myg);

            g.DrawImage(image,0,0);
            myg.Dispose();
            g.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// This turns the current hour, minute and second into six-character binary strings, most
        /// significant bit first. Six bits cover 0–63, enough for 0–23 and 0–59. For example,
        /// minute 45 gives "101101".
        /// </summary>
        private void VypocetHodin()
        {    
            //Convert time components into 6 bits binary  
            if((DateTime.Now.Hour > 12) && time.EndsWith("PM"))
                hour = Convert.ToString(DateTime.Now.Hour - 12,2);
            else
                hour = Convert.ToString(DateTime.Now.Hour,2);

            minute = Convert.ToString(DateTime.Now.Minute,2);       
            second = Convert.ToString(DateTime.Now.Second, 2);

            const int bitCount = 6;

            // Convert.ToString(x, 2) has no leading zeros, so 5 gives "101". Left padding makes it
            // "000101", which keeps Substring(i, 1) valid for i from 0 to 5.
            if(hour.Length < bitCount)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append('0', bitCount - hour.Length);
                sb.Append(hour);
                hour = sb.ToString();
            }
            
            if(minute.Length < bitCount)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append('0', bitCount - minute.Length);
                sb.Append(minute);
                minute = sb.ToString();
            }
            
            if(second.Length < bitCount)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append('0', bitCount - second.Length);
                sb.Append(second);
                second = sb.ToString();
            }
        }

        //Pause and start counter by context menu
        private void menuItemPause_Click(object sender, System.EventArgs e)
        {
            // Pausing stops the timer, so the last frame stays on screen. The timer starts enabled
            // and the item unchecked, and both flip together, so the check mark shows the paused
            // state.
            timerTime.Enabled = !timerTime.Enabled;
            menuItemPause.Checked = !menuItemPause.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemPause = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.components = new System.ComponentModel.Container();
            this.timerTime = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // contextMenu
            //  
            this.contextMenu.MenuItems.Add(this.menuItemPause);
            this.contextMenu.MenuItems.Add(this.menuItemExit);
            //             
            // menuItemPause
            // 
            this.menuItemPause.Text = "Pause";
            this.menuItemPause.Click += new System.EventHandler(this.menuItemPause_Click);
            //
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);


            // Timer pro aktualizaci zobrazeni casu
            // Interval aktualizace 1 sekunda
            this.timerTime.Interval = 1000;
            this.timerTime.Tick += new System.EventHandler(this.timerTime_Tick);
           
            // Form
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ContextMenu = this.contextMenu;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Form1";
            this.Text = "Binary Clock 2.0";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }       
    }
}
