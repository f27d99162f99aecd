using System.Text;

public static class StringExtensions
{
	/// <summary>
	/// Shortens to.
	/// </summary>
	/// <returns>The string with '...' at the end.</returns>
	/// <param name="stringToShorten">String to be shortened.</param>
	/// <param name="shortenedLength">Shortened length.</param>
	public static string ShortenTo(this string stringToShorten, int shortenedLength)
	{
		// Requires shortenedLength of at least 3, because 3 is subtracted to make room for "...".
		if (shortenedLength >= stringToShorten.Length)
			return stringToShorten;

		return stringToShorten.Substring(0, shortenedLength - 3) + "...";
	}

	/// <summary>
	/// Fits the given string in to multiple lines adding a '-' if necessary to avoid splitting words.
	/// </summary>
	/// <returns>Modified string version that can fit in to multiple lines.</returns>
	/// <param name="stringToFit">Original string.</param>
	/// <param name="fitLength">Max length for each line.</param>
	/// <param name="checkForNewlines">If set to <c>true</c>. Will parse '\n' char as a new line.</param>
	public static string FitIn(this string stringToFit, int fitLength, bool checkForNewlines = false)
	{
		// Original string.
		StringBuilder sb = new StringBuilder(stringToFit);

		int start = 0;

		// Each pass moves start forward to a break point, until the text after start fits in
		// fitLength.
		while (sb.Length - start > fitLength)
		{
			// Prevent loop repetition.
			bool foundSpace = false;
			int spaceIndex = 0;

			// Firstly we check if the string is using any \n breaks. 
			if (checkForNewlines)
			{
				// Reads sb[fitLength + start], which must be a valid index; this holds because the
				// loop only runs while more than fitLength characters remain.
				for (int i = fitLength + start; i > start && !foundSpace; i--)
				{
					if (sb[i] == '\n')
					{
						foundSpace = true;
						spaceIndex = i;
					}
				}
			}

			// If we could not found any new line break, we try to find a space to split the string.
			for (int i = fitLength + start; i > start && !foundSpace; i--)
			{
				if (sb[i] == ' ')
				{
					foundSpace = true;

					// Replace the space with \n break.
					sb[i] = '\n';
					spaceIndex = i;
				}
			}

			// Since we found a space, we continue to our new starting position.
			if (foundSpace)
			{
				// The next line starts just after the break.
				start = spaceIndex + 1;
			}
			else
				// If we could not found any space in this word, split it abruptly.
			{
				// Insert '-' and \n at position.
				sb.Insert(start + fitLength - 1, "-\n");

				// Move the position past the inserted "-\n".
				start += fitLength + 1;
			}
		}

		// Return the edited string.
		return sb.ToString();
	}
}
