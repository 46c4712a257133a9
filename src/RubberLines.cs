using System.Drawing;

namespace FlightDataLogger
{
	/// <summary>
	/// The two vertical lines that mark the span of an X zoom on a ChartControl. A line is erased
	/// by repainting its column of the chart.
	/// </summary>
	public class RubberLines
	{
		private ChartControl chart;
		private int firstX, secondX = -1; //pixel columns of the two lines; -1 while there is no second line
		private int top, height;

		public RubberLines(ChartControl chart)
		{
			this.chart = chart;
		}

		public void StartVLine(Graphics g, int x, int top, int height)
		{
			this.top = top;
			this.height = height;
			firstX = x;
			secondX = -1;
			DrawVLine(g, x);
		}

		public void DrawVLines(Graphics g, int x)
		{
			if (secondX != -1 && secondX != firstX)
				EraseVLine(secondX, true);
			secondX = x;
			DrawVLine(g, x);
		}

		/// <summary>
		/// Erases both lines and returns the column of the first.
		/// </summary>
		public int ClearVLines(Graphics g)
		{
			EraseVLine(firstX, false);
			if (secondX != -1)
				EraseVLine(secondX, false);
			secondX = -1;
			return firstX;
		}

		private void DrawVLine(Graphics g, int x)
		{
			using (Pen pen = new Pen(Color.Red))
			{
				g.DrawLine(pen, x, top, x, top + height);
			}
		}

		private void EraseVLine(int x, bool now)
		{
			chart.Invalidate(new Rectangle(x - 1, top, 3, height + 1));
			if (now)
				chart.Update();
		}
	}
}
