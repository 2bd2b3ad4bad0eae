using System;
using System.Collections.Generic;

/// <summary>
/// Year, month and day lists of the join form's birthday selectors.
/// </summary>
public static class CalenderDB
{
	private const int FIRST_YEAR = 1940;

	public static List<string> GetYearList()
	{
		List<string> list = new List<string>();
		for (int year = FIRST_YEAR; year <= DateTime.Now.Year; ++year)
		{
			list.Add(year.ToString());
		}
		return list;
	}

	public static List<string> GetMonthList()
	{
		return Numbers(12);
	}

	/// <summary>
	/// The days of the month; without a year (0) February has 29.
	/// </summary>
	public static List<string> GetDateList(int year, int month)
	{
		return Numbers(DateTime.DaysInMonth((year > 0) ? year : 2000, month));
	}

	private static List<string> Numbers(int count)
	{
		List<string> list = new List<string>();
		for (int i = 1; i <= count; ++i)
		{
			list.Add(i.ToString("00"));
		}
		return list;
	}
}
