/// <summary>
/// Crafting time constants and a helper that returns a shrinking share of a total time for each
/// further use.
/// </summary>
public class TimeDefined
{
	public const int SECOND_TO_REDUCE_CRAFTING = 60;
	
	/// <summary>
	/// count 0 gives 25%, 1 gives 20%, 2 gives 15%, and any other count, negatives included, gives
	/// 10%; for count 1 and totalTime 600 the result is 600 × 20 / 100 = 120. The cast to float
	/// avoids integer division.
	/// </summary>
	public static float GetReduceTime(int count, int totalTime)
	{
		var percent = 0;
		switch (count)
		{
		case 0:
			percent = 25;
			break;
		case 1:
			percent = 20;
			break;
		case 2:
			percent = 15;
			break;
		default:
			percent = 10;
			break;
		}

		return ((float) totalTime) * percent / 100.0f;
	}
}
