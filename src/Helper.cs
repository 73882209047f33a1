/*
 * Static helpers for time strings, percentages capped at 100, dot-grouped numbers and currency,
 * cent-to-coin conversion, centers of transform hierarchies, price fractions, rounding to
 * multiples and platform checks.
 */
using UnityEngine;

public class Helper
{
	public static string ToTime(float timeInSeconds)
	{
		// Casts to int before dividing, so 125.7 s gives "2:05".
		int min = (int)timeInSeconds / 60;
		int sec = (int)timeInSeconds % 60;
		return min.ToString() + ":" + ((sec >= 10) ? sec.ToString() : "0" + sec.ToString());
	}

	public static int ToPercent(int count, int max)
	{
		if (count == 0) return 0;
		// Integer division truncates, so 2 of 3 gives 66, and results above 100 are capped at 100.
		int result = (count * 100) / max;

		return (result <= 100) ? result : 100;
	}

	public static int ToPercent(float count, float max)
	{
		if (count == 0) return 0;

		int result = Mathf.RoundToInt((count * 100) / max);

		return (result <= 100) ? result : 100;
	}

	public static string ToMinutesTime(int timeInSeconds)
	{
		int min = timeInSeconds / 60;
		int sec = timeInSeconds % 60;

		// 65 gives "1:05" and 5 gives "0:05".
		return ((min > 0) ? min.ToString() : "0") + ":" + ((sec > 9) ? sec.ToString() : "0" + sec.ToString());
	}

	public static string ToHoursTime(int timeInSeconds)
	{
		int hours = timeInSeconds / 3600;
		if (hours == 0)
			return ToMinutesTime(timeInSeconds);

		timeInSeconds -= (hours * 3600);
		int min = timeInSeconds / 60;
		int sec = timeInSeconds % 60;

		return hours.ToString() + ":" + ((min >= 10) ? min.ToString() : "0" + min.ToString()) + ":" + ((sec >= 10) ? sec.ToString() : "0" + sec.ToString());
	}

	public static string ToHoursTimeIncludeZeros(int timeInSeconds)
	{
		int hours = timeInSeconds / 3600;
		if (hours == 0)
			return "00:" + ((timeInSeconds < 600) ? "0" : "") + ToMinutesTime(timeInSeconds);

		timeInSeconds -= (hours * 3600);
		int min = timeInSeconds / 60;
		int sec = timeInSeconds % 60;

		// 3725 gives "01:02:05".
		return ((hours >= 10) ? hours.ToString() : "0" + hours.ToString()) + ":" + ((min >= 10) ? min.ToString() : "0" + min.ToString()) + ":" + ((sec >= 10) ? sec.ToString() : "0" + sec.ToString());
	}

	public static string ToNumber(int number)
	{
		bool isPositive = number >= 0;
		string result = Mathf.Abs(number).ToString();
		int i = 3;
		while (i < result.Length)
		{
			// Counting from the right, i steps by 4 because each dot adds a character: "1234567"
			// becomes "1234.567" and then "1.234.567".
			result = result.Insert(result.Length - i, ".");
			i += 4;
		}
		return isPositive ? result : "-" + result;
	}

	public static string ToCash(int cash)
	{
		return (cash >= 0) ? "$" + ToNumber(cash) : "-$" + ToNumber(-cash);
	}

	public static string ToCoins(int cash)
	{
		// Integer division truncates, so 199 gives "1", while ToCoinsValCeil rounds 101 up to 2.
		return ToNumber(cash / 100);
	}

	public static int ToCoinsVal(int cash)
	{
		return cash / 100;
	}

	public static int ToCoinsValCeil(int cash)
	{
		return Mathf.CeilToInt(cash / 100f);
	}

	public static Vector3 GetCenter(GameObject group)
	{
		Vector3 sum = Vector3.zero;

		foreach (Transform children in group.transform)
		{
			sum += children.localPosition;
		}
		// Averages the direct children's local positions only.
		return sum / group.transform.childCount;
	}

	public static Vector3 GetGlobalCenter(GameObject group)
	{
		int count = 0;
		Vector3 sum = GetGlobalCenter(group.transform, ref count);
		// A group without children is itself a leaf, so its own world position comes back.
		return sum / count;
	}

	private static Vector3 GetGlobalCenter(Transform transform, ref int count)
	{
		// Only leaves are counted, each adding its world position. Intermediate transforms add
		// nothing of their own.
		if (transform.childCount <= 0)
		{
			++count;
			return transform.position;
		}
		else
		{
			Vector3 sum = Vector3.zero;
			foreach (Transform children in transform)
			{
				sum += GetGlobalCenter(children, ref count);
			}
			return sum;
		}
	}

	public static int GetReplaceCash(int price)
	{
	    // A tenth of the price for replacement and a fifth for repair, truncated: 99 gives 9 and
	    // 19.
	    return price/10;
	}

	public static int GetRepairCash(int price)
	{
	    return price/5;
	}

    public static void SetRandomSeed()
    {
        // The clock's tick count is truncated to int, keeping its low bits as the seed.
        Random.InitState((int)(System.DateTime.Now.Ticks));
    }

    public static int RoundMultipleInt(int value, int multiple)
    {
        // Truncates toward zero: 27 with 5 gives 25, and −27 gives −25.
        return (value / multiple) * multiple;
    }

    public static int RoundMultipleIntNoZero(int value, int multiple)
    {
        int result = (value / multiple) * multiple;
        // Any result of zero or less becomes one multiple: 3 with 5 gives 5.
        return (result > 0) ? result : multiple;
    }

    public static bool IsEditor()
    {
        return (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor);
    }

    public static bool IsDesktop()
    {
        return (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer);
    }

    public static bool IsWindowsPhone()
    {
        return (Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.WSAPlayerARM);
    }
}
