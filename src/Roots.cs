/*
 * Solves linear and quadratic equations, treating coefficients within ZERO_EPS of zero as zero.
 */
using UnityEngine;

public class Roots
{		
	public const float ZERO_EPS = 1E-06f;

	public Roots()
	{
		
	}
	
	public static float Linear( float a, float b )
	{
		if( Mathf.Abs( a ) > ZERO_EPS )
		{
			return -b / a;
		}
		return 0;
	}
	
	/// <summary>
	/// Writes the roots into x, which needs room for two, and returns how many there are; for
	/// example, 1, -3, 2 gives delta 1, x {1, 2} and returns 2.
	/// </summary>
	public static int Quadratic( float a, float b, float c, float[] x )
	{
		if( Mathf.Abs( a ) > ZERO_EPS )
		{
			float recipA = 0.5f / a;
			float delta  = b * b - 4 * a * c;	
			if( delta > 0 )
			{
				delta = Mathf.Sqrt( delta );
				x[0] = ( -b - delta ) * recipA;
				x[1] = ( -b + delta ) * recipA;
				return 2;
			}
			else if( delta < 0 )
			{
				return 0;
			}
			x[0] = -b * recipA;
		}
		else
		{
			x[0] = Roots.Linear( b, c );
		}
		return 1;
	}
}
