/*
 * Holds a board coordinate, column x and row y, for a grid whose odd columns sit half a row higher
 * than even ones. The ordering within a column, the six neighbour offsets and the adjacency test
 * all depend on the parity of x.
 */
using System;

using UnityEngine;


namespace Puzzle {
public class Point : IComparable<Point> {

	public int x { get; set; }
	public int y { get; set; }

	public Point(int x, int y) {
        this.x = x;
        this.y = y;
	}

	/// <summary>
	/// Columns order left to right; within a column, even columns sort by ascending y and odd
	/// columns by descending y, so a sorted list goes up one column and down the next. Example: in
	/// column 1, (1,3) comes before (1,0) since -3 &lt; 0.
	/// </summary>
	public int CompareTo(Point other) {
		if (other == null) return 1;
		if (this.x == other.x) {
	        var afterThisY  = this.y * (this.x % 2 == 0 ? 1 : -1);
	        var afterOtherY = other.y * (other.x % 2 == 0 ? 1 : -1);
			return afterThisY - afterOtherY;
		} else {
			return this.x - other.x;
		}
	}

	/// <summary>
	/// This overload is not an override of object.Equals, so == and default collection lookups
	/// still compare references.
	/// </summary>
	public bool Equals(Point p) {
		return p != null && x == p.x && p.y == y;
	}

    /// <summary>
    /// Odd columns get diagonal neighbours at the same row and one row up; even columns get them at
    /// the same row and one row down. The six offsets come in a different order for each parity.
    /// </summary>
    public Point[] RelativeAdjoinedPoints() {
        var dir = x % 2 == 1 ? 1 : -1;
        switch(dir) {
            case 1: return new[] {
               new Point(0,  1),
               new Point(0, -1),
               new Point(-1, 0),
               new Point(1,  0),
               new Point(-1, dir),
               new Point( 1, dir)
            };
            case -1: return new[] {
               new Point(0,  1),
               new Point(0, -1),
               new Point(-1, dir),
               new Point( 1, dir),
               new Point(-1,  0),
               new Point( 1,  0)
            };
            default: return null;
        }
	}

    public Point[] AdjoinedPoints() {

        var adjoins = new Point[6];
        var relative = RelativeAdjoinedPoints();
        for (var i = 0; i < 6; i++) {
            adjoins[i] = new Point(this.x + relative[i].x,
                                   this.y + relative[i].y);
        }
        return adjoins;
	}
	
	/// <summary>
	/// In the same column only dy of plus or minus 1 counts; in a neighbouring column dy 0 always
	/// counts, and the other diagonal row is -1 for even x and +1 for odd x, matching
	/// RelativeAdjoinedPoints.
	/// </summary>
	public bool Adjoined(Point target) {
        if ((this.x == target.x) && (this.y == target.y)) return false;

        var dx = target.x - this.x;
        var dy = target.y - this.y;

        if (Mathf.Abs(dx) > 1) return false;
        if (target.x == this.x && Mathf.Abs(dy) == 1) return true;
        if (dy == 0) return true;

        switch(this.x % 2) {
            case 0 : return dy == -1;
            case 1 : return dy ==  1;
        }
        return false;
	}

	public static  Point operator +(Point p1, Point p2) {
		return new Point(p1.x + p2.x, p1.y + p2.y);
	}
}
}
