namespace IAP
{
	public static class Utils
	{
		/// <summary>
		/// The number made of the digits in text, e.g. "1,200 Diamonds" gives 1200; none gives 0.
		/// </summary>
		public static int GetNumbricInString(string text)
		{
			long n = 0;
			if (!string.IsNullOrEmpty(text))
			{
				foreach (char c in text)
				{
					if (c >= '0' && c <= '9' && n < int.MaxValue)
					{
						n = n * 10 + (c - '0');
					}
				}
			}
			return n > int.MaxValue ? int.MaxValue : (int)n;
		}
	}
}
