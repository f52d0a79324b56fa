public static class CopyrightInfo
{
	private static string FirstReleaseYear(string program)
	{
		switch (program)
		{
			case "Java to Python Converter":
			case "C++ to Python Converter":
				return "2021";
			case "C# to Python Converter":
				return "2022";
			case "Instant C#":
			case "Instant VB":
				return "2003";
			case "C# to C++ Converter":
				return "2004";
			case "C++ to C# Converter":
			case "C++ to Java Converter":
				return "2006";
			case "Java to C++ Converter":
			case "Java to C# Converter":
			case "C# to Java Converter":
				return "2007";
			default:
				return "";
		}
	}

	private static string CurrentYear
	{
		get
		{
			return "2024";
		}
	}

	public static string CopyrightYearRange(string program)
	{
		// Equal years give a single year, so a first year of 2024 yields "2024" instead of "2024 -
		// 2024".
		if (FirstReleaseYear(program) == CurrentYear)
		{
			return CurrentYear;
		}

		// A program first released in 2006 gives "2006 - 2024".
		return FirstReleaseYear(program) + " - " + CurrentYear;
	}
}
