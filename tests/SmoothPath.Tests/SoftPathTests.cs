/*
 * Builds a SoftPath from straight legs of 30, 40 and 30 and checks the total length, then checks
 * that each leg's cumulative end distance lands exactly on its control point.
 */
using System.Drawing;
using Xunit;

public class SoftPathTests
{
	[Fact]
	public void WalkPassesEveryControlPointFromFirstToLast()
	{
		PointF[] points = { new PointF(10f, 10f), new PointF(40f, 10f), new PointF(40f, 50f), new PointF(10f, 50f) };
		SoftPath path = new SoftPath();
		foreach (PointF pt in points)
		{
			path.addControlPoints(pt);
		}
		Assert.Equal(100f, path.Lenght);
		float[] ends = { 0f, 30f, 70f, 100f };
		for (int i = 0; i < points.Length; i++)
		{
			Assert.Equal(points[i], path.getLocationInPath(ends[i]));
		}
	}
}
