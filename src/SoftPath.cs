/*
 * Stores up to 200 control points with the running straight-line length up to each one, and maps a
 * distance along that polyline to a point on a Catmull-Rom curve through the points.
 * getNumSegmentPath finds the segment holding a distance and the fraction along it, then
 * getLocationInPath feeds that segment's four surrounding points to the spline.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

internal class SoftPath
{
	private PointF[] m_ControlPoints;

	/// <summary>
	/// Entry i is the cumulative length from point 0 to point i+1, so the last used entry is at
	/// m_count-2.
	/// </summary>
	private float[] m_distPoints;
	private float m_dist;
	private int m_count;

	private float distancePoints(
		PointF pt1,
		PointF pt2  )
	{
		PointF result = default(PointF);
		result.X = pt1.X - pt2.X;
		result.Y = pt1.Y - pt2.Y;
		return (float)Math.Sqrt( result.X * result.X + result.Y * result.Y );
	}

	private PointF interpolateCatmull_Rom
		(
			PointF pt1,
			PointF pt2,
			PointF pt3,
			PointF pt4,
			float u
		)
	{
		PointF pos = default(PointF);

		float u3 = u * u * u;
		float u2 = u * u;
		// These weights give pt2 exactly at u=0 and pt3 at u=1.
		double f1 = -.5 * u3 + u2 - .5 * u;
		double f2 = 1.5 * u3 - 2.5 * u2 + 1.0;
		double f3 = -1.5 * u3 + 2.0 * u2 + .5 * u;
		double f4 = .5 * u3 - .5 * u2;
		pos.X = (float)(pt1.X * f1 + pt2.X *f2 + pt3.X * f3 + pt4.X * f4);
		pos.Y = (float)(pt1.Y * f1 + pt2.Y * f2 + pt3.Y * f3 + pt4.Y * f4);
		return pos;
	}

	/// <summary>
	/// Finds the first segment whose end distance reaches dist and returns the fraction through it
	/// via pPosition. With points at x=0, 10 and 30 and a dist of 15, i stops at 1, the segment is
	/// 20 long and the fraction is (20-(30-15))/20 = 0.25.
	/// </summary>
	private unsafe int getNumSegmentPath(float dist,float *pPosition)
	{
		int i=0;
		while(i<m_count&&dist>m_distPoints[i])i++;
		float distSegment=distancePoints(m_ControlPoints[i+1],m_ControlPoints[i]);
		*pPosition=	(distSegment-(m_distPoints[i]-dist))/distSegment;
		return i;
	}

	public SoftPath()
	{
		m_ControlPoints=new PointF[200];
		m_distPoints=new float[200];
		m_count=0;
		m_dist=0;
	}

	public void addControlPoints(PointF controlPoint)
	{
		// Points past the 200th are dropped without notice.
		if(m_count<200)
		{
			m_ControlPoints[m_count]=controlPoint;
			if(m_count==1)
			{
				float dist=distancePoints(m_ControlPoints[0],controlPoint);
				m_distPoints[0]=dist;
			}
			else if(m_count>1)
			{
				float dist=distancePoints(m_ControlPoints[m_count-1],controlPoint);
				m_distPoints[m_count-1]=m_distPoints[m_count-2]+dist;
			}
			m_count++;
		}
	}

	public void removeControlsPoints()
	{
		// Only the count is reset, and old entries are overwritten as new points arrive.
		m_count=0;
		m_dist=0;
	}

	public unsafe PointF getLocationInPath(float dist)
	{
		float position;
		int segment=getNumSegmentPath(dist,&position);
		// The segment runs from point segment to point segment+1; the end points stand in for their missing neighbours.
		PointF _pt0=m_ControlPoints[Math.Max(segment-1,0)];
		PointF _pt1=m_ControlPoints[segment];
		PointF _pt2=m_ControlPoints[segment+1];
		PointF _pt3=m_ControlPoints[Math.Min(segment+2,m_count-1)];
		return interpolateCatmull_Rom(_pt0,_pt1,_pt2,_pt3,position);
	}

	[IndexerName("ControlPoints")]
	public PointF this[int index]
	{
		get
		{
			return m_ControlPoints[index];
		}
	}

	public float Lenght
	{
		get
		{
			// Needs at least two points, and it measures the straight-line polyline, not the
			// curve.
			return m_distPoints[m_count-2];
		}
	}

	public int CountPoints
	{
		get
		{
			return m_count;
		}
	}
}
