using System.Drawing;

namespace BinaryClock
{
	/// <summary>
	/// Holds the settings from config.xml. The constructor defaults apply until a setter replaces
	/// them. A null value, which readConfig gives for a missing element or file, replaces nothing.
	/// </summary>
	class Config
	{
		string backGroung;
        Color color;
		int width;
		bool bold;
		float fontSize;
		bool correct;
    
		public Config()
		{
			backGroung = null;
			color = Color.White;
			bold = false;
			width = 3;
			fontSize = 12;
		}

		public void CheckConfig()
		{
			// correct is only ever set to true, never reset.
			if(width != 0 && fontSize != 0 && backGroung != null)
				correct = true;
		}

		public bool Status()
		{
			return correct;
		}

		public void SetColor(string color)
		{
			// The hex text is read as a 32-bit AARRGGBB value, so "FFFF0000" is opaque red.
			if(color != null)
				this.color = Color.FromArgb(int.Parse(color,System.Globalization.NumberStyles.HexNumber));
		}

		public void SetBackGroung(string backGroud)
		{
			backGroung = backGroud;
		}

		public string GetBackGround()
		{
			return backGroung;
		}

		public Color GetColor()
		{
			return color;
		}
		
		public void SetWidth(string width)
		{
			if(width != null)
				this.width = int.Parse(width);
		}
		
		public int GetWidth()
		{
			return width;
		}

		public void SetBold(string bold)
		{
			// Only the exact lowercase text "bold" selects bold.
			if(bold == "bold")
				this.bold = true;
			else
				this.bold = false;
		}

		public bool GetBold()
		{
			return bold;
		}

		public void SetFontSize(string fontSize)
		{
			if(fontSize != null)
				this.fontSize =  float.Parse(fontSize);
		}

		public float GetFontSize()
		{
			return fontSize;
		}
		
	}
}
