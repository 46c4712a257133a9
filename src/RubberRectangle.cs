namespace FlightDataLogger
{
	/// <summary>
	/// The zoom rectangle of a ChartControl. The chart creates it but has no rectangle zoom that
	/// draws it.
	/// </summary>
	public class RubberRectangle
	{
		public RubberRectangle(ChartControl chart)
		{
		}
	}
}
