using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace FlightDataLogger
{
	/// <summary>
	/// Charts each ChartData as one stacked row of filled runs. minX/maxX is the visible window in
	/// seconds; minpX/maxpX is the full range it may pan within.
	/// </summary>
	public class ChartControl : PictureBox
	{
		private int topPad = 20, leftPad = 40, rightPad = 20, bottomPad = 30; //padding around the chart drawing area in pixels
		public static double sampleTime = 0.5; //the amount of time that each sample in the incoming data represents

		public List<ChartData> Data { get; private set; } //the most important - the set of data to chart

		private RubberRectangle rubberRect;
		private RubberLines rubberLines;

		public int iWidth { get { return this.Width - (leftPad + rightPad); } } //the chart drawing area in pixels
		public int iHeight { get { return this.Height - (topPad + bottomPad); } }

		public double[] Time { get; set; } //the time for each set, used for labelling and for determining gaps in the data (time == 0 means a gap occured)

		public enum MouseIs { Panning, Zooming, Moving, XZooming, YZooming, DoingNothing, OnPoint, MovingPoint, OnOffset, OnPair };
		private MouseIs mouseAction = MouseIs.DoingNothing;

		public ContextMenuStrip MenuStrip { get; set; } //the right button menu

		//using double values, returns the X in pixels on the chart whether that value would appear
		public int GetX(double x)
		{
			// Maps seconds to a pixel column. With minX=0, maxX=10, iWidth=400 and leftPad=40,
			// x=2.5 gives 140.
			return (int)Math.Round( ((x - minX) / (maxX - minX)) * iWidth) + leftPad;
		}

		//using pixel X, get the double value that would appear at that point on the chart
		public double GetX(int x)
		{
			// Inverse of the mapping above: with the same numbers, pixel 140 gives 2.5.
			return ((double)(x - leftPad) / iWidth) * (maxX - minX) + minX;
		}

		//these allow the chart to move left and right
		private double minX, maxX;
		private int[] dividers;
		private Point oldPan; //where the cursor was
		private double maxpX; //the maximum value available
		private double minpX; //the minimum value available
		private int lastTimeLength = 0;

		public ChartControl()
		{
			//necessary to draw high-res text correctly
			this.SetStyle(ControlStyles.UserPaint
			  | ControlStyles.ResizeRedraw
			  | ControlStyles.Selectable
		  | ControlStyles.UserMouse
		  | ControlStyles.SupportsTransparentBackColor
		  | ControlStyles.AllPaintingInWmPaint //important for looks and for performance
		  | ControlStyles.OptimizedDoubleBuffer
		  , true);

			rubberRect = new RubberRectangle(this);
			rubberLines = new RubberLines(this);
			this.Data = new List<ChartData>();
		}

		/// <summary>
		/// Copies into a new array rather than growing in place. maxpX can only grow here. The view
		/// window and draw cache are left as they are.
		/// </summary>
		public void AppendData(int plot, bool[] data)
		{
			bool[] olddata = this.Data[plot].Data;
			bool[] newdata = new bool[olddata.Length + data.Length];
			for (int i = 0; i < olddata.Length; i++)
				newdata[i] = olddata[i];
			for (int i = 0; i < data.Length; i++)
				newdata[olddata.Length + i] = data[i];

			this.Data[plot].Data = newdata;

			foreach (ChartData d in this.Data)
				maxpX = Math.Max(maxpX, d.Data.Length * sampleTime);
		}

		public void AddData(ChartData data, bool fitGraphs = true)
		{
			Data.Add(data);

			// Recomputed from scratch as the longest set times sampleTime, so 40 samples at 0.5
			// give 20 seconds.
			this.maxpX = 0;

			foreach (ChartData d in Data)
				maxpX = Math.Max(maxpX, d.Data.Length * sampleTime);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (e.KeyChar == 'v')
			{
				FitGraphs();
			}
			else if (e.KeyChar == 'r')
			{
				PanRight();
			}
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Left and Right shift the view by half its width and keep the width, clamped at 0 and
		/// maxpX. A view of 10-20 becomes 5-15 on Left. The cache is cleared on every key, not only
		/// on the arrows.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Left)
			{
				double width = maxX - minX;
				double newMinX = minX - (width * 0.5);
				if (newMinX < 0)
					newMinX = 0;

				minX = newMinX;
				maxX = minX + width;
			}

			if (keyData == Keys.Right)
			{
				double width = maxX - minX;
				double newMaxX = maxX + (width * 0.5);
				if (newMaxX > maxpX)
					newMaxX = maxpX;
				
				maxX = newMaxX;
				minX = maxX - width;
			}

			ClearDrawCache();
			this.Invalidate();

			return base.ProcessCmdKey(ref msg, keyData);
		}

		public void Clear()
		{
			ClearDrawCache();

			// One false sample per set, rather than an empty array, keeps maxpX at one sample time
			// (0.5) instead of 0.
			foreach (ChartData d in Data)
				d.Data = new bool[1];

			// With Time null, DrawDivisions draws no time labels.
			Time = null;

			maxX = maxpX = 0;

			foreach (ChartData d in Data)
				maxpX = Math.Max(maxpX, d.Data.Length * sampleTime);

			Invalidate();
		}

		public void FitGraphs()
		{
			this.minX = 0;
			this.maxX = maxpX;
			ClearDrawCache();
			this.Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			ClearDrawCache();
			base.OnResize(e);
		}

		/// <summary>
		/// Mutable pair holding the first and last sample index of a segment between gaps.
		/// </summary>
		private class Tuple<T, K>
		{
			public T Item1;
			public K Item2;

			public Tuple(T i1, K i2) { this.Item1 = i1; this.Item2 = i2; }
		}

		//draws each set of data after it has calculated the divider lines
		private void DrawDivisions(Graphics g)
		{
			// One flag per pixel column, used by DrawVDivider to avoid stacking dividers. It is
			// reallocated when the width changes and cleared on every paint.
			if (dividers == null)
				dividers = new int[this.Width];
			if (dividers.Length != this.Width)
				dividers = new int[this.Width];

			Array.Clear(dividers, 0, dividers.Length);

			if (Time == null || Time.Length == 0)
				return;

			//determines gaps in the data (time == 0 on the second through last values)
			List<Tuple<int, int>> segments = new List<Tuple<int, int>>();
			int prevzero = 0;
			for (int i = 0; i < Time.Length; i++)
			{
				if (Time[i] == 0 && i != 0)
				{
					segments.Add(new Tuple<int, int>(prevzero, i - 1));
					prevzero = i-1;
				}
			}
			if (Time.Length != 0)
				segments.Add(new Tuple<int, int>(prevzero, Time.Length - 1));
			
			// Labels alternate between two rows per segment, so labels at a shared boundary don't
			// overlap.
			bool swap = false; //to get alternating X values to not collide
			using (Pen linePen = new Pen(Color.Black))
			using (Pen bglinePen = new Pen(Color.LightGray))
			using (Pen gaplinePen = new Pen(Color.Orange, 3))
			using (Font font = new Font("Arial", 8))
			using (SolidBrush fontBrush = new SolidBrush(Color.Black))
			{
				foreach (Tuple<int, int> segment in segments)
				{
					// Segments entirely outside the view are skipped.
					if (segment.Item2 * sampleTime < minX || segment.Item1 * sampleTime > maxX)
						continue;

					int showEvery = 1; //how often to show a dividor
					double segmentStart = Math.Max(minX, segment.Item1 * sampleTime); //starting X of a segment
					double segmentEnd = Math.Min(maxX, segment.Item2 * sampleTime); //end X of a segment
					//calculate the percentage of the graph this represents
					double percentOfGraph = (segmentEnd - segmentStart) / (maxX - minX);
					//calculate the width in pixels of each sample in the segment
					int pixelwidth = (int)((int)(this.iWidth * percentOfGraph) / ((segmentEnd - segmentStart) / sampleTime));

					//skip segments without any visible width, and all segments while the chart has no drawing width
					if (segmentEnd - segmentStart == 0 || this.iWidth <= 0)
						continue;

					//repeat until the width of each item is greater than 50 pixels
					while (pixelwidth <= 50)
					{
						showEvery *= 2; //draw a divider twice as often
						pixelwidth = (int)((int)(this.iWidth * percentOfGraph * showEvery) / ((segmentEnd - segmentStart) / sampleTime));
					}
					//show the time line every showEvery strokes
					for (int i = segment.Item1; i <= segment.Item2; i += showEvery)
					{
						if (i * sampleTime < minX || (i * sampleTime) > maxX) //only draw inside of view window
							continue;

						// The label is the time at the end of sample i, meaning the next sample's
						// Time. The last sample has no next one, so it uses its own Time plus
						// sampleTime.
						string showX = ((i + 1 >= Time.Length) ? string.Format("{0:0.0}", Time[i] + sampleTime) : string.Format("{0:0.0}", Time[i + 1]));

						// When skipping samples, a label ending in .5 is moved back one sample to
						// land on a whole value. The decrement carries into the following steps of
						// the loop.
						if (showX.EndsWith("5") && showEvery != 1)
						{
							i--; //move one

							if (i * sampleTime < minX) //if you move outside of the chart move back to the original value
								continue;

							showX = ((i + 1 >= Time.Length) ? string.Format("{0:0.0}", Time[i] + sampleTime) : string.Format("{0:0.0}", Time[i + 1]));
						}

						double num = double.Parse(showX);

						// Past 60 s the label becomes minutes and seconds, so 75.5 shows as
						// "1:15.5".
						if (num > 60)
						{
							showX = string.Format("{0}:{1:00.0}", (int)Math.Floor(num / 60), num % 60);
						}

						// A trailing ".0" is dropped, so "3.0" shows as "3" and "1:15.0" as
						// "1:15".
						if (showX.EndsWith(".0"))
						{
							showX = showX.Substring(0, showX.Length - 2);
						}

						// The first divider of each segment uses the thick orange pen to mark the gap.
						DrawVDivider(g, linePen, (i == segment.Item1) ? gaplinePen : bglinePen, font, fontBrush, i * sampleTime, showX, swap);
					}
					swap = !swap;
				}
			}
		}

		//draw each plot
		private void DrawPlots(Graphics g)
		{
			// Name column width. It starts at 40 and may widen leftPad but never narrows it.
			int maxNameWidth = 40;

			//string width on first pass
			using (Font font = new Font("Arial", iHeight > 600 ? 8 : iHeight > 400 ? 6 : iHeight > 300 ? 5 : 4, FontStyle.Regular))
			{
				for (int i = 0; i < Data.Count; i++)
				{
					using (SolidBrush brush = new SolidBrush(Data[i].Color))
					using (SolidBrush selectedBrush = new SolidBrush(Color.FromArgb(130 - (Data[i].Color.R >> 1), 130 - (Data[i].Color.G >> 1), 130 - (Data[i].Color.B >> 1))))
					{
						int leftX = 2;
						int topY = (int)((double)iHeight / Data.Count * i + 1 + topPad);

						g.DrawString(Data[i].Name, font, Data[i] == selectedPlot ? selectedBrush : brush, leftX, topY);

						if (g.MeasureString(Data[i].Name, font).Width + leftX + 10 > maxNameWidth)
							maxNameWidth = (int)Math.Ceiling(g.MeasureString(Data[i].Name, font).Width) + leftX + 10;
					}
				}
			}

			if (maxNameWidth > leftPad)
			{
				this.leftPad = Math.Max(leftPad, maxNameWidth);
				// Cached rectangles were placed for the old leftPad, so they are dropped and the
				// chart is repainted.
				ClearDrawCache();
				Invalidate();
			}

			for (int i = 0; i < Data.Count; i++)
			{
				ChartData data = Data[i];
				// Inverted colour minus 50, floored at 0, used when the plot is selected.
				// DodgerBlue (30,144,255) gives (175,61,0).
				Color brighterColor = Color.FromArgb(Math.Max(0, 255 - data.Color.R - 50), Math.Max(0, 255 - data.Color.G - 50), Math.Max(0, 255 - data.Color.B - 50));

				//if we didn't cache it, then let's cache it
				if (Data[i].DrawCache == null)
				{
					int leftX = GetX(minX), rightX = GetX(maxX);

					using (SolidBrush brush = new SolidBrush((selectedPlot != null && selectedPlot == data) ? brighterColor : data.Color))
					{
						// The index range is widened one sample on each side to catch runs
						// crossing the view edges. The rectangles are clipped to leftX/rightX.
						int StartIndex = Math.Max(0, (int)Math.Floor(minX / sampleTime) - 1); //starting index (in array offset)
						int EndIndex = (int)Math.Ceiling(maxX / sampleTime) + 1; //ending index (in array offset)

						double x = StartIndex * sampleTime; //the X value
						bool drawing = false; //are we currently drawing

						double drawingStart = 0; //where the current filled run started

						int pixelTop = (int)((double)iHeight / Data.Count * i + 1 + topPad); //the top of the plot
						int height = Math.Max(1, iHeight / Data.Count - 2); //the height of the plot on the chart

						//for each value in the 'true' or 'false' arrat
						for (int j = StartIndex; j < EndIndex; j++)
						{
							if (j >= data.Data.Length)
								break;

							if (data.Data[j] && !drawing)
							{
								drawingStart = x;
								drawing = true;
							}
							else if (!data.Data[j] && drawing)
							{
								// A run is drawn one sample left of its indices. With true samples
								// 4-5 and false at 6, at 0.5 s, it spans 1.5-2.5 s. A width of at
								// least 1 px keeps single samples visible.
								int myLeftX = Math.Max(leftX, GetX(drawingStart - sampleTime));
								int myRightX = Math.Min(rightX, GetX(x - sampleTime));
								int width = Math.Max(1, myRightX - myLeftX);
								g.FillRectangle(brush, myLeftX, pixelTop, width, height);

								//cache item
								if (data.DrawCache == null)
									data.DrawCache = new List<Rectangle>();

								data.DrawCache.Add(new Rectangle(myLeftX, pixelTop, width, height));
								drawing = false;
							}

							x += sampleTime;
						}

						//draw the extra values to fill everything in (may not need all of it)
						if (drawing)
						{
							int myLeftX = Math.Max(leftX, GetX(drawingStart - sampleTime)), myRightX = rightX;
							int width = Math.Max(1, (myRightX - myLeftX));
							g.FillRectangle(brush, myLeftX, pixelTop, width, height);

							//cache item
							if (data.DrawCache == null)
								data.DrawCache = new List<Rectangle>();

							data.DrawCache.Add(new Rectangle(myLeftX, pixelTop, width, height));
						}
					}
				}
				else //draw the cached item
				{
					using (SolidBrush brush = new SolidBrush((selectedPlot != null && selectedPlot == data) ? brighterColor : data.Color))
					{
						foreach (Rectangle r in Data[i].DrawCache)
						{
							g.FillRectangle(brush, r);
						}
					}
				}
			}
		}

		//When the item draws
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (Data.Count == 0)
				return;
			// This also returns when the range is empty, for example while maxpX and minpX are
			// both still 0.
			if (maxpX == minpX)
				return;

			using (SolidBrush sBrush = new SolidBrush(Color.White))
			{
				pe.Graphics.FillRectangle(sBrush, leftPad, topPad, iWidth, iHeight);
			}

			DrawDivisions(pe.Graphics);
			DrawPlots(pe.Graphics);
			
			using (Pen pen = new Pen(Color.Black))
			{
				pe.Graphics.DrawRectangle(pen, leftPad, topPad, iWidth, iHeight);
			}
		}

		//This takes a pen and draws a vertical divider line down the chart
		private void DrawVDivider(Graphics g, Pen linePen, Pen bglinePen, Font font, Brush fontBrush, double x, string label, bool swap)
		{
			int pixX = GetX(x);
			// Duplicate dividers on one pixel column are suppressed only when the view spans more
			// seconds than the control has pixels.
			if ((maxX - minX) > this.Width) //ignore zooming where the width is greater than pixels
			{
				if (dividers[pixX] == 1)
					return;
				dividers[pixX] = 1;
			}
				
			//line
			g.DrawLine(linePen, new Point(pixX, topPad - 3), new Point(pixX, this.Height - bottomPad + 3));

			g.DrawLine(bglinePen, new Point(pixX, topPad + 3), new Point(pixX, this.Height - bottomPad - 3));
			
			//label
			int labelOffset = 8 - label.Length*2;

			g.DrawString(label, font, fontBrush, new Point((pixX - 10) + labelOffset, this.Size.Height - bottomPad + 4 + (swap ? 10 : 0)));
		}

		public bool WithinGraph(Point location)
		{
			return location.X >= leftPad && location.X <= this.Width - rightPad && location.Y >= topPad && location.Y <= this.Height - bottomPad;
		}

		public bool WithinXAxis(Point location)
		{
			return (location.X > leftPad && location.X < this.Width - rightPad) && location.Y > this.Height - bottomPad;
		}

		public bool WithinYAxis(Point location)
		{
			return location.Y > topPad && location.Y < this.Height - bottomPad + 5 && location.X < leftPad;
		}

		public void Pan(Point newPoint)
		{
			// Converts the drag to seconds. Dragging right moves the view toward earlier times.
			// oldPan must be set on mouse down.
			Pan(GetX(oldPan.X) - GetX(newPoint.X));
			oldPan = newPoint;
		}

		public double GetMinX() { return minX; }
		public double GetMaxX() { return maxX; }
		public double GetMaxPX() { return maxpX; }
		public double GetMinPX() { return minpX; }

		/// <summary>
		/// Does nothing while Time is null. The first time Time reaches 20 samples, the view jumps
		/// to the last 10 s. Below that, or with an empty view, it fits everything, then pans to
		/// the end.
		/// </summary>
		public void PanRight()
		{
			if (Time == null)
				return;

			if (lastTimeLength < 20 && Time.Length >= 20)
			{
				SetBounds(maxpX - 10, maxpX);
			}
			else if (minX == maxX || Time.Length < 20)
			{
				FitGraphs();
			}

			lastTimeLength = Time.Length;

			Pan(maxpX - maxX);
		}

		public void Pan(double right)
		{
			// Clamping keeps the view width. Both limits at 0 means no clamping.
			if (maxpX != 0 || minpX != 0) //if they specified information, then try not to go outside that
			{
				if (right < 0)
				{
					if (minX + right <= minpX)
						right = minpX - minX;
				}
				else if (right > 0)
				{
					if (maxX + right >= maxpX)
						right = maxpX - maxX;
				}
			}

			ClearDrawCache();

			this.minX += right;
			this.maxX += right;
			this.Invalidate();
		}

		public void SetBounds(double x1, double x2)
		{
			// Ranges narrower than one sample are ignored. Clamping to 0..maxpX can narrow the
			// requested width.
			if (x2 - x1 < sampleTime)
			{
				return;
			}

			ClearDrawCache();

			minX = Math.Max(0, x1);
			maxX = Math.Min(maxpX, x2);
			this.Invalidate();
		}

		private void ClearDrawCache()
		{
			foreach (ChartData d in Data)
				d.DrawCache = null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (WithinGraph(e.Location))
			{
				if (e.Button == MouseButtons.Right && mouseAction == MouseIs.DoingNothing)
				{
					oldPan = e.Location;

					this.Cursor = Cursors.SizeAll;
					mouseAction = MouseIs.Panning;
				}
			}
			else if (WithinXAxis(e.Location))
			{
				if (e.Button == MouseButtons.Left)
				{
					using (Graphics g = this.CreateGraphics())
					{
						rubberLines.StartVLine(g, e.X, topPad, iHeight);
					}

					mouseAction = MouseIs.XZooming;
				}
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			using (Graphics g = this.CreateGraphics())
			{
				if (e.Button == MouseButtons.Right && mouseAction == MouseIs.Panning)
				{
					Pan(e.Location);
				}
				else if (e.Button == MouseButtons.Left && mouseAction == MouseIs.XZooming)
				{
					rubberLines.DrawVLines(g, e.X);
				}
				else if (mouseAction == MouseIs.DoingNothing)
				{
					if (e.Location.Y > topPad && e.Location.Y < this.Height - bottomPad + 5 && Data.Count > 0)
					{
						// The hover band reaches 5 px below the plot area, so the index can equal
						// Data.Count. That case is rejected below.
						int selectedIndex = (int)((e.Y - topPad) / ((double)iHeight / Data.Count));

						if (selectedIndex < Data.Count && selectedIndex >= 0)
						{

							selectedPlot = Data[selectedIndex];
							Invalidate();
						}
					}
					else
					{
						if (selectedPlot != null)
						{
							selectedPlot = null;
							Invalidate();
						}
					}
				}
				else
				{
					if (selectedPlot != null)
					{
						selectedPlot = null;
						Invalidate();
					}
				}
			}

			base.OnMouseMove(e);
		}

		private ChartData selectedPlot;
		public ChartData SelectedPlot { get { return selectedPlot; } }

		protected override void OnMouseUp(MouseEventArgs e)
		{
			using (Graphics g = this.CreateGraphics())
			{
				if (e.Button == MouseButtons.Middle)
				{
					FitGraphs();
				}
				else if (mouseAction == MouseIs.Panning)
				{
					this.Invalidate();
				}
				else if (mouseAction == MouseIs.XZooming)
				{
					int otherX = rubberLines.ClearVLines(g);

					// Equal positions leave the view unchanged.
					if (otherX > e.X)
					{
						SetBounds(GetX(e.X), GetX(otherX));
					}
					else if (e.X > otherX)
					{
						SetBounds(GetX(otherX), GetX(e.X));
					}
				}
				else if (mouseAction == MouseIs.DoingNothing)
				{
					if (selectedPlot != null)
					{
						if (e.Button == MouseButtons.Right)
						{
							if (MenuStrip != null)
							{
								bool preexists = false;
								// Item 2 is disabled when the selected plot is one of the first
								// three. MenuStrip needs at least three items.
								for (int i = 0; i < 3 && i < Data.Count; i++)
								{
									if (Data[i] == selectedPlot)
										preexists = true;
								}

								MenuStrip.Items[0].Text = "Signal " + selectedPlot.Name;
								MenuStrip.Items[2].Enabled = !preexists;
								MenuStrip.Show(this, e.Location);
							}
						}
					}
				}
			}

			// Every mouse-up ends whatever action was in progress.
			this.Cursor = Cursors.Default;
			mouseAction = MouseIs.DoingNothing;
			base.OnMouseUp(e);
		}
	}
}
