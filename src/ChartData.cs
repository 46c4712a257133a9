using System.Collections.Generic;
using System.Drawing;

namespace FlightDataLogger
{
	public class ChartData
	{
		public string Name { get; set; } //the name of the chart displayed in the corner
		public bool[] Data { get; set; } //the actual true/false set

		public Color Color { get; set; } //the color to draw it as
		public List<Rectangle> DrawCache { get; set; } //a draw cache of the graph so zoom isn't laggy

		/// <summary>
		/// DrawCache stays null until ChartControl first paints this set; null means "draw from
		/// Data and rebuild the cache".
		/// </summary>
		public ChartData(string name, bool[] data)
		{
			Name = name;
			Data = data;
			Color = Color.DodgerBlue;
		}

		public ChartData(string name, bool[] data, Color color)
		{
			Name = name;
			Data = data;
			Color = color;
		}
	}
}
