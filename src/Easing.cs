/*
 * Easing curves in the usual form: t is elapsed time, b the start value, c the total change and d
 * the duration, so t going from 0 to d moves the result from about b to b + c.
 */
using UnityEngine;

public static class Easing
{
	public static class Cubic
	{
		public static float EaseIn (float t, float b, float c, float d)
		{
			// Example: t=1, d=2, b=0, c=10 gives t=0.5 and 10 * 0.125 = 1.25.
			t /= d;
			return c * t * t * t + b;
		}
		
		public static float EaseIn (float t, float b, float c, float d, bool noOverShoot)
		{
			float v = EaseIn (t, b, c, d);
			if (!noOverShoot)
			{
				return v;
			}
			// With noOverShoot, v is clamped into the range between b and c, whichever of the two
			// is larger.
			if (b < c)
			{
				v = Mathf.Min (Mathf.Max (v, b), c);
			}
			else
			{
				v = Mathf.Min (Mathf.Max (v, c), b);	
			}
			return v;
		}
		
		public static float EaseOut (float t, float b, float c, float d)
		{
			t /= d;
			t--;
			return c * (t * t * t + 1) + b;
		}
		
		public static float EaseInOut (float t, float b, float c, float d)
		{
			// Time is measured in half-durations: the first half uses the ease-in curve scaled by
			// c/2, and the second half uses the ease-out curve.
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t * t + b;
			}
			t -= 2;
			return c / 2 * (t * t * t + 2) + b;
		}
	}
	
	public static class Quadratic
	{
		public static float EaseIn (float t, float b, float c, float d)
		{
			t /= d;
			return c * t * t + b;
		}
		
		public static float EaseOut (float t, float b, float c, float d)
		{
			t /= d;
			t--;
			return - c * (t * t - 1) + b;
		}
		
		public static float EaseInOut (float t, float b, float c, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t + b;
			}
			t--;
			return - c / 2 * (t * (t - 2) - 1) + b;
		}
	}
	
	public static class Exponential
	{
		public static float EaseIn (float t, float b, float c, float d)
		{
			// At t = 0 this returns b + c / 1024, not exactly b.
			return c * Mathf.Pow (2, 10 * (t / d - 1)) + b;
		}
		
		public static float EaseOut (float t, float b, float c, float d)
		{
			return c * (- Mathf.Pow (2, -10 * t / d) + 1) + b;
		}
		
		public static float EaseOut (float t, float b, float c, float d, bool noOverShoot)
		{
			float v = EaseOut (t, b, c, d);
			if (!noOverShoot)
			{
				return v;
			}
			if (b < c)
			{
				v = Mathf.Min (Mathf.Max (v, b), c);
			}
			else
			{
				v = Mathf.Min (Mathf.Max (v, c), b);	
			}
			return v;
		}
		
		public static float EaseInOut (float t, float b, float c, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * Mathf.Pow (2, 10 * (t - 1)) + b;
			}
			t--;
			return c / 2 * (- Mathf.Pow (2, -10 * t) + 2) + b;
		}
	}
}
