// Stand-in for the UnbiasedTime plugin: the machine's clock is taken as the true time.
using System;

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();

	public DateTime Now()
	{
		return DateTime.Now;
	}
}
