/*
 * Simplifies a polyline with the Douglas-Peucker method. The public overload always keeps the
 * first and last indexes. A private recursive overload finds the point farthest from the chord
 * between two kept indexes; if that point lies farther than the tolerance, it keeps it and
 * recurses on both halves. Kept indexes collect in one list passed by ref, which is sorted at the
 * end so the returned points keep their original order. PerpendicularDistance supplies each
 * distance by dividing twice the triangle area by the chord length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class DouglasPeucker
{
	public static void Main()
	{
	}


	public static IList<Vector2> DouglasPeuckerReduction(IList<Vector2> Points, Double Tolerance)
	{
		// With fewer than three points there is nothing to drop, so the same list instance is
		// returned as given, including null.
		if (Points == null || Points.Count < 3)
			return Points;

		Int32 firstPoint = 0;
		Int32 lastPoint = Points.Count - 1;
		List<Int32> pointIndexsToKeep = new List<Int32>();

		//Add the first and last index to the keepers
		pointIndexsToKeep.Add(firstPoint);
		pointIndexsToKeep.Add(lastPoint);

		//The first and the last point cannot be the same
		while (Points[firstPoint].Equals(Points[lastPoint]) && lastPoint > 0)
		{
			// Steps the end back while it equals the start so the chord has nonzero length, as in
			// a closed stroke that ends where it began; index Count - 1 is already in the keep
			// list and stays there.
			lastPoint--;
		}

		// All recursion levels add to this one list, so nothing is merged afterwards.
		DouglasPeuckerReduction(Points, firstPoint, lastPoint, Tolerance, ref pointIndexsToKeep);

		List<Vector2> returnPoints = new List<Vector2>();
		// Recursion adds indexes depth-first, so a list such as [0, 9, 5, 2] is sorted to [0, 2,
		// 5, 9] to restore stroke order.
		pointIndexsToKeep.Sort();
		foreach (Int32 index in pointIndexsToKeep)
		{
			returnPoints.Add(Points[index]);
		}

		return returnPoints;
	}

	private static void DouglasPeuckerReduction(IList<Vector2> points, Int32 firstPoint, Int32 lastPoint, Double tolerance, ref List<Int32> pointIndexsToKeep)
	{
		Double maxDistance = 0;
		Int32 indexFarthest = 0;

		// The range stops before lastPoint and includes firstPoint, whose distance to its own
		// chord end is zero.
		for (Int32 index = firstPoint; index < lastPoint; index++)
		{
			Double distance = PerpendicularDistance
				(points[firstPoint], points[lastPoint], points[index]);
			if (distance > maxDistance)
			{
				maxDistance = distance;
				indexFarthest = index;
			}
		}

		// When no point exceeds the tolerance, every point strictly between the two ends is
		// dropped.
		if (maxDistance > tolerance && indexFarthest != 0)
		{
			//Add the largest point that exceeds the tolerance
			pointIndexsToKeep.Add(indexFarthest);

			DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
			DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
		}
	}

	public static Double PerpendicularDistance(Vector2 Point1, Vector2 Point2, Vector2 Point)
	{
        //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
        //Base = v((x1-x2)²+(x1-x2)²)                               *Base of Triangle*
        //Area = .5*Base*H                                          *Solve for height
        //Height = Area/.5/Base

        double area = Math.Abs(.5 * (Point1.x * Point2.y + Point2.x * Point.y + Point.x * Point1.y - Point2.x * Point1.y - Point.x * Point2.y - Point1.x * Point.y));
        double bottom = Math.Sqrt(Math.Pow(Point1.x - Point2.x, 2) + Math.Pow(Point1.y - Point2.y, 2));
        // Height is twice the area over the base; for Point1 (0,0), Point2 (4,0) and Point (2,3)
        // the area is 6 and the base 4, giving 6 / 4 * 2 = 3.
        double height = area / bottom * 2;

        return height;
    }
}
